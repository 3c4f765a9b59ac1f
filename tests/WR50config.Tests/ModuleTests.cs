using System.Linq;
using Peldetix.Library.SerialDriver;
using Peldetix.Stubs.WR50ModuleBus;
using WR50.config;
using Xunit;

namespace WR50config.Tests
{
    /// <summary>The module objects on 047's port seam.</summary>
    public class ModuleTests
    {
        [Fact]
        public void PCU_Control_sends_the_pending_setpoints_once_then_the_mode()
        {
            ModuleBus bus = ModuleBus.WR50();
            var frames = new System.Collections.Generic.List<string>();
            bus.Logged += frames.Add;
            ClModulePCU pcu = new ClModulePCU(new FakePort(bus), GALDAVIK_Module.ModPCU);
            pcu.InitPCU();
            // Umax 55 is clamped to 50; the current goes out in the low range (M2).
            Assert.Equal(new[] { "PCU #", "PCU v1", "PCU M050", "PCU M25", "PCU M3100" }, frames);
            // The Off mode InitPCU records after its Control goes out with the next one, once.
            pcu.Control();
            pcu.Control();
            Assert.Equal(new[] { "PCU 0" }, frames.Skip(5).ToArray());
            pcu.RangeHigh = true;
            pcu.SetMode = ClModulePCU.ePCUMode.WR50_kOhm_On;
            pcu.Control();
            Assert.Equal(new[] { "PCU M050", "PCU M15", "PCU M3100", "PCU 2On" }, frames.Skip(6).ToArray());
        }

        [Fact]
        public void Wait4NewData_ends_on_data_ready_or_after_four_unanswered_queries()
        {
            ModuleBus bus = ModuleBus.WR50();
            var frames = new System.Collections.Generic.List<string>();
            bus.Logged += frames.Add;
            FakePort port = new FakePort(bus);
            ClModuleUU uu = new ClModuleUU(port, GALDAVIK_Module.ModUUb);
            uu.Wait4NewData();
            Assert.Equal(new[] { "UUb [ready]" }, frames);
            Assert.Equal(1, port.Writes);
            // Without the module no reply comes: each timeout counts 50 up to 200.
            bus.Modules.Remove(1);
            uu.Wait4NewData();
            Assert.Equal(5, port.Writes);
        }
    }
}
