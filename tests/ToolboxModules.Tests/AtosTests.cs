/*
 * Tests Helper's interface-tag helpers and AtosManager's stored device choice only through their
 * results. A tag built from "USB" or a port name must parse back to the same interface type and
 * port. Empty or malformed tags give None, null or an empty string, never an exception. The
 * settings test changes a persisted value, so it saves that value first and writes it back in a
 * finally block, even if an assertion fails.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Module.Atos;
using Peldetix.Toolbox.Module.Atos.Common;
using Peldetix.Toolbox.Module.Atos.Properties;
using Xunit;

namespace ToolboxModules.Tests
{
    /// <summary>
    /// ATOS module (004): the interface tag a found device is stored with and read back from,
    /// and the stored choice of the active ATOS device group.
    /// </summary>
    public class AtosTests
    {
        [Fact]
        public void DeviceInterfaceTag_StoredBySearch_IsReadBackByTheGroupEditor()
        {
            // The device search stores "USB" or the port name in the tag; the member wrapper reads
            // the interface type and the port from it.
            var usb = Helper.GetDeviceInterfaceTag("USB");
            // A port name is wrapped in interface tags as it is. The parser reads the wrapped
            // "COM3" as Serial, and ParseInterfaceName gives back the bare name.
            var com = Helper.GetDeviceInterfaceTag("COM3");

            Assert.Equal("<interface>COM3</interface>", com);
            Assert.Equal(InterfaceType.USB, Helper.InterfaceTypeParser(usb));
            Assert.Equal(InterfaceType.Serial, Helper.InterfaceTypeParser(com));
            Assert.Equal("COM3", Helper.ParseInterfaceName(com));
        }

        /// <summary>
        /// The parser needs the tag: a bare "COM3" gives None. Inside the tag, "usb" matches in any
        /// case and wins over a COM name in the same text, as in "USB over COM5". An empty tag or
        /// unknown text such as "lpt1" gives None.
        /// </summary>
        [Theory]
        [InlineData(null, (int)InterfaceType.None)]
        [InlineData("", (int)InterfaceType.None)]
        [InlineData("COM3", (int)InterfaceType.None)]
        [InlineData("<interface></interface>", (int)InterfaceType.None)]
        [InlineData("<interface>lpt1</interface>", (int)InterfaceType.None)]
        [InlineData("<interface>usb</interface>", (int)InterfaceType.USB)]
        [InlineData("<interface>USB over COM5</interface>", (int)InterfaceType.USB)]
        [InlineData("<interface>com12</interface>", (int)InterfaceType.Serial)]
        public void InterfaceTypeParser_NeedsTheTag_AndPrefersUsb(string tag, int expected)
        {
            Assert.Equal((InterfaceType)expected, Helper.InterfaceTypeParser(tag));
        }

        [Fact]
        public void InterfaceTag_EmptyValues()
        {
            // Null and empty input build no tag. ParseInterfaceName gives null for null input, but
            // an empty string for text that has no tag.
            Assert.Null(Helper.GetDeviceInterfaceTag(null));
            Assert.Null(Helper.GetDeviceInterfaceTag(string.Empty));
            Assert.Null(Helper.ParseInterfaceName(null));
            Assert.Equal(string.Empty, Helper.ParseInterfaceName("COM3"));
        }

        [Fact]
        public void SetCurrentDevice_StoresTheGroupId_NullKeepsIt()
        {
            // Each check reads a new Settings instance, so it sees what was saved rather than one
            // object kept in memory.
            var before = new Settings().AtosDeviceSelectionId;
            try
            {
                AtosManager.Instance.SetCurrentDevice(new AtosDevice { Id = 7 });
                Assert.Equal(7, new Settings().AtosDeviceSelectionId);

                // A null device leaves the stored group id at 7 instead of clearing it.
                AtosManager.Instance.SetCurrentDevice(null);
                Assert.Equal(7, new Settings().AtosDeviceSelectionId);
            }
            finally
            {
                new Settings { AtosDeviceSelectionId = before }.Save();
            }
        }
    }
}
