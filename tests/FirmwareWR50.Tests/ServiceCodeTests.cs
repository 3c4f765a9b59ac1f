using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware.WR50;
using Peldetix.Library.CE.Settings;
using Config = Peldetix.Firmware.WR50.Config;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>Service codes: Setup > Service mode asks for a code on the numeric keypad (ServiceCode.ShowDialog).</summary>
    public class ServiceCodeTests
    {
        /// <summary>
        /// Code 3100 typed on the keypad (3, 1, 0, 0, #) and confirmed sets the instrument type WR100 with simulation;
        /// 3050 sets it back to WR50-12 (the setting the tests start with).
        /// </summary>
        [Fact]
        public void Keypad_3100_SetsWR100Simulation_3050_Back()
        {
            App.Main.ToString();
            Config cfg = Config.GetInstance;
            DialogResult r = DialogResult.None;
            var shown = App.Answering(() => r = ServiceCode.ShowDialog(), "3", "1", "0", "0", "#", "OK");
            Assert.Equal(DialogResult.OK, r);
            Assert.Contains("[" + Peldetix.Firmware.WR50.MainRes2.Status_PleaseConfirm + "]", shown);
            Assert.Equal((int)Config.WRTypes.WR100, cfg._WRType.Value);
            Assert.True(cfg.Simulation.Value);

            App.Answering(() => r = ServiceCode.ShowDialog(), "3", "0", "5", "0", "#", "OK");
            Assert.Equal((int)Config.WRTypes.WR50_12, cfg._WRType.Value);
            Assert.Equal(Config.WRTypes.WR50_12, cfg.Type);
        }

        /// <summary>A code that is in no table does nothing (ShowDialog answers No).</summary>
        [Fact]
        public void UnknownCode_DoesNothing()
        {
            App.Main.ToString();
            Assert.Null(ServiceCodeBase.Scan("4242", ServiceCode.GetAllServiceCodes()));
            DialogResult r = DialogResult.None;
            App.Answering(() => r = ServiceCode.ShowDialog(), "4", "2", "4", "2", "#");
            Assert.Equal(DialogResult.No, r);
        }

        /// <summary>Code 3000 creates demo transformer 1 with a measurement in the archive.</summary>
        [Fact]
        public void Code3000_CreatesDemoTransformer()
        {
            App.Main.ToString();
            ServiceCodeItem item = ServiceCodeBase.Scan("3000", ServiceCode.GetAllServiceCodes());
            Assert.Equal("Create Demo Data 1", item.Desc);
            App.Ui(() => item.Execute());
            var fast = Peldetix.Firmware.WR.Profil.DataAdapters.DataAdapterDeviceFast.GetInstance;
            Assert.Contains(fast.GetProfiles(), p => p.Name == "Demo 1");
        }

        /// <summary>Code 2011 asks for confirmation and sets the CSV separator; Cancel keeps the old one.</summary>
        [Fact]
        public void Code2011_CsvSeparatorAfterConfirmation()
        {
            App.Main.ToString();
            Config cfg = Config.GetInstance;
            string old = cfg.CSVSep.Value;
            ServiceCodeItem item = ServiceCodeBase.Scan("2011", ServiceCode.GetAllServiceCodes());
            try
            {
                App.Answering(() => item.Execute(), "Cancel");
                Assert.Equal(old, cfg.CSVSep.Value);
                App.Answering(() => item.Execute(), "OK");
                Assert.Equal(",", cfg.CSVSep.Value);
            }
            finally { cfg.CSVSep.Value = old; }
        }
    }
}
