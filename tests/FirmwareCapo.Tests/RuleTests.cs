using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Firmware.Capo;
using Peldetix.Library.CTD.Devices;
using Xunit;

namespace FirmwareCapo.Tests
{
    /// <summary>The rules Start builds its measurement sequence by.</summary>
    public class RuleTests
    {
        /// <summary>
        /// A test mode sequence (e.g. HL HV: three setups with their captions) with a voltage sweep measures every
        /// setup at every voltage, the sequence's caption on each; the sweep kind is "U sweep" of a sequence.
        /// </summary>
        [Fact]
        public void SequenceWithVoltageSweep_EverySetupAtEveryVoltage()
        {
            App.Main.ToString();
            CapoTestSetupGrp grp = new CapoTestSetupGrp("HL HV", "", CapoSweepMode.eCapoSweepMode.Trafo, new List<Combi>
            {
                new Combi(Capo25.Mode_GSTg_B, "CH+CHL"), new Combi(Capo25.Mode_GSTgAB, "CH"), new Combi(Capo25.Mode_UST_A_, "CHL")
            });
            CapoTestVoltageBase volt = new Capo25.CapoTestVoltage(new int[] { 500, 1000 });
            CapoFrequency freq = new CapoFrequency(50000);

            var list = Main.BuildParameters(grp, volt, freq, "ignored", CapoMeasureMode.SingleNormal);

            Assert.Equal(6, list.Count);
            Assert.Equal(new[] { "CH+CHL", "CH+CHL", "CH", "CH", "CHL", "CHL" }, list.Select(p => p.Caption.Caption).ToArray());
            Assert.Equal(new[] { 500, 1000, 500, 1000, 500, 1000 }, list.Select(p => p.Amp.Utest_V).ToArray());
            Assert.All(list, p => Assert.Same(freq, p.Freq));
            Assert.Equal(CapoSweepMode.eCapoSweepMode.multi_usweep, Main.SweepMode(grp, volt, freq));
        }

        /// <summary>A single setup without sweep is one measurement with the caption of the caption button.</summary>
        [Fact]
        public void SingleSetup_OneMeasurementWithOwnCaption()
        {
            App.Main.ToString();
            CapoTestVoltageBase volt = new Capo25.CapoTestVoltage(2000);
            CapoFrequency freq = new CapoFrequency(new float[] { 50f, 60f });
            var list = Main.BuildParameters(Capo25.Mode_UST_AB, volt, freq, "Bushing A", CapoMeasureMode.SingleNormal);
            Assert.Equal(2, list.Count);
            Assert.All(list, p => Assert.Equal("Bushing A", p.Caption.Caption));
            Assert.Equal(new[] { 50000, 60000 }, list.Select(p => p.Freq.As_mHz()).ToArray());
            Assert.Equal(CapoSweepMode.eCapoSweepMode.fsweep, Main.SweepMode(Capo25.Mode_UST_AB, volt, freq));
            Assert.Equal(CapoSweepMode.eCapoSweepMode.single, Main.SweepMode(Capo25.Mode_UST_AB, volt, new CapoFrequency(50000)));
        }
    }
}
