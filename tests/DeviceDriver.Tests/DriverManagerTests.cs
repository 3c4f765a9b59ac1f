/*
 * Checks the composed driver manager shared through Modules.Manager. It must hold exactly five
 * module keys and find modules by key and by name regardless of case. It must also select a module
 * by product string and by USB product id, returning null for strings or ids that no module
 * claims.
 */
using System.Linq;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.CAPO;
using Xunit;

namespace DeviceDriver.Tests
{
    public class DriverManagerTests
    {
        [Fact]
        public void Compose_finds_the_five_modules_and_each_lookup_picks_the_right_one()
        {
            DriverManager manager = Modules.Manager;

            Assert.True(manager.IsComposed);
            Assert.Equal(new[] { "capo", "ctxx", "trmk2", "trmk3", "wrxx" }, manager.Collection.Select(m => m.Metadata.Key).OrderBy(k => k));
            Assert.Equal("WRxx", manager.GetModule("WRXX").Metadata.Name);
            Assert.Equal("capo", manager.GetModuleByName("Capo").Metadata.Key);
            Assert.IsAssignableFrom<ICapoAdapter>(manager.GetModule("capo").Value.DeviceControlDriver);

            Assert.Equal("trmk2", manager.GetModuleByProductString("TRSpy 2.10").Metadata.Key);
            // A leading space and a serial number after the comma do not stop the match.
            Assert.Equal("trmk3", manager.GetModuleByProductString(" TR-Mark III,4711").Metadata.Key);
            Assert.Equal("wrxx", manager.GetModuleByProductString("WR100,12233").Metadata.Key);
            Assert.Equal("capo", manager.GetModuleByProductString("CAPO25,12345").Metadata.Key);
            Assert.Equal("ctxx", manager.GetModuleByProductString("CTT1,12345").Metadata.Key);
            // A product string no module claims gives null rather than an exception.
            Assert.Null(manager.GetModuleByProductString("TR-Mark II"));

            // Product ids 1447 to 1450 map in order to four modules, and 1451 maps to none.
            Assert.Equal(new[] { "trmk3", "wrxx", "capo", "ctxx" }, new[] { 1447, 1448, 1449, 1450 }.Select(p => manager.GetModuleByUsbProductId(p).Metadata.Key));
            Assert.Null(manager.GetModuleByUsbProductId(1451));
        }
    }
}
