/*
 * Lets the user choose an interference suppression level (stored as index 0 to 2) and a 50 or 60
 * Hz line frequency. Each change is saved to the Config singleton and queued to DeviceControlDev:
 * the line frequency as an async command, and the matching filter and suppression setting as new
 * parameters. The warning text is shown or hidden to match the stored level and line frequency.
 * Static helpers read the stored level so other code can build a measurement mode with matching
 * filter and timing values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Settings
{
    public partial class uctlTestModeInterferenceSuppressionSelector : UserControl
    {
     
        /// <summary>
        /// ToString returns ShortName, which is what the combo boxes display; Tag carries the
        /// value, an int level or a double frequency in Hz.
        /// </summary>
        public class Item 
        {
            public string ShortName;
            public string Title;
            public string Image;
            public object Tag;
            public Item(string shortname, string title, string image, object tag) 
            {
                ShortName = shortname;
                Title = title;
                Image = image;
                Tag = tag;
            }

            public override string ToString()
            {
 	            return ShortName;
            }
        }

        /// <summary>
        /// Tags 0, 1 and 2 equal the combo box positions, and the position is what gets stored in
        /// InterferenceSuppresion, so the add order must keep this sequence.
        /// </summary>
        public static Item IFSNormal = new Item("No", "No", "", 0);
        public static Item IFSMedium = new Item("Medium", "Medium", "", 1);
        public static Item IFSHigh = new Item("High", "High", "", 2);
        
        public static Item LineFreq50 = new Item("50Hz", "50Hz", "", 50.0);
        public static Item LineFreq60 = new Item("60Hz", "60Hz", "", 60.0);

        /// <summary>
        /// Returns a new array on each call, so changing the array does not affect later callers;
        /// the Items themselves are shared.
        /// </summary>
        public static Item[] AllIFSModes
        {
            get { return new Item[]{ IFSNormal, IFSMedium, IFSHigh }; }
        }

        public string ImagePath;      

        public uctlTestModeInterferenceSuppressionSelector()
        {
            InitializeComponent();            
            
            ImagePath = Path.Combine(Firmware.BaseBoards.ActualBoard.GetBoard.PathFirmware, "Resources");
   
            cbxInterferenceSup.Items.Add(IFSNormal);
            cbxInterferenceSup.Items.Add(IFSMedium);
            cbxInterferenceSup.Items.Add(IFSHigh);
            // The stored level is used directly as the combo index, so it must be 0 to 2, or the
            // ComboBox throws ArgumentOutOfRangeException.
            cbxInterferenceSup.SelectedIndex = Config.GetInstance.InterferenceSuppresion.Value;

            // The handler is attached only after the initial selection, so setting that selection
            // does not save the config or queue device commands.
            cbxInterferenceSup.SelectedIndexChanged += cbxInterferenceSup_SelectedIndexChanged;
           
            cbxLineFreq.Items.Add(LineFreq50);
            cbxLineFreq.Items.Add(LineFreq60);

            // Any stored value other than 50 selects the 60 Hz entry.
            if(Config.GetInstance.LineFreq.Value == 50)
                cbxLineFreq.SelectedIndex = 0;      
            else 
                cbxLineFreq.SelectedIndex = 1;

            cbxLineFreq.SelectedIndexChanged += cbxLineFreq_SelectedIndexChanged;

            ShowIFSWarningText();
        }

        void cbxInterferenceSup_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateConfig();
        }

        void cbxLineFreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            Item it = cbxLineFreq.SelectedItem as Item;
            if(it != null)
            {
                double lineFreq = Convert.ToDouble(it.Tag.ToString());

                Config.GetInstance.LineFreq.Value = (float) lineFreq;
                DeviceControlDev.GetInstance().AsyncCommand.Enqueue(new CapoIFSLineFreq(lineFreq).Cmd);

                Config.GetInstance.Save();
            }            

            // Runs after LineFreq is stored, so the filter and suppression setting are queued
            // again and the warning text reflects the new frequency.
            UpdateConfig();
        }

        private void lbxVals_SelectedIndexChanged(object sender, EventArgs e) 
        {
            ReloadValues(); 
        }        

        ~uctlTestModeInterferenceSuppressionSelector()
        {}

        /// <summary>
        /// Replaces the suppression entries and the title; the stored level still picks the
        /// selection, so the new list must be ordered to match it.
        /// </summary>
        public void LoadData(Item[] List, int Selection, string Label)
        {
            lblTitel.Text = Label;
   
            cbxInterferenceSup.Items.Clear();
            foreach (Item i in List)
                cbxInterferenceSup.Items.Add(i);

            cbxInterferenceSup.SelectedIndex = Config.GetInstance.InterferenceSuppresion.Value;
            
        }

        public void ReloadValues()
        {
            if(SelectedItem == null) { return; }

            ControlsRefresh();
        }
        public void RefreshPanelColors()
        {
        }

        public void UpdateConfig()
        {
            // The level must be written before the two Enqueue calls below, because
            // GetOptimalFilter and GetOptimalIFS read it back from Config.
            Config.GetInstance.InterferenceSuppresion.Value = cbxInterferenceSup.SelectedIndex;
            Config.GetInstance.Save();

            DeviceControlDev dd = DeviceControlDev.GetInstance();
            dd.NewParameter.Enqueue(GetOptimalFilter());
            dd.NewParameter.Enqueue(GetOptimalIFS());

            ShowIFSWarningText();
        }

        private void ShowIFSWarningText()
        {
            // Level 0 hides the warning; levels 1 and 2 show the text that fits the line
            // frequency; any other value leaves the box as it is.
            switch( Config.GetInstance.InterferenceSuppresion.Value)
            {
                case 0:
                    txbInfo.Visible = false;                    
                    break;
                case 1:
                case 2:
                    if (Config.GetInstance.LineFreq.Value == 50)
                        txbInfo.Text = "To achieve optimal suppression of interference, 10,25,50Hz must be avoided as test frequency";
                    else
                        txbInfo.Text = "To achieve optimal suppression of interference, 10,15,20,30,60Hz must be avoided as test frequency";
                    txbInfo.Visible = true;
                    break;
                default:
                    break;
            }            
        }

        /// <summary>
        /// Backing delegate for OnSelect, raised by btnOk_Click after the config has been updated.
        /// </summary>
        private event EventHandler cp;
        public event EventHandler OnSelect
        {
            add { cp += value; }
            remove { cp -= value; }
        }        

        public Item SelectedItem
        {
            get
            {                
                return null;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return 0;
            }
            set
            {
                // Ignores the assigned value and takes the same path as the OK button: update the
                // config, then raise OnSelect.
                btnOk_Click(null, null);
            }
        }

        private void ControlsRefresh() 
        {        
            
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            UpdateConfig();

            if (cp != null)
            {
                cp(this, EventArgs.Empty);
            }
        }

        public static CapoIFS GetOptimalIFS()
        {            
            int ifs = Config.GetInstance.InterferenceSuppresion.Value;
            // The device parameter carries the raw stored level.
            return new CapoIFS(ifs, "IFS");

        }

        public static CapoTPFilter GetOptimalFilter()
        {
            // Values outside 0 to 2 fall back to the level 0 filter.
            switch (Config.GetInstance.InterferenceSuppresion.Value)
            {
                case 0:
                    return CapoTPFilter.TP2_0Hz5;
                case 1:
                    return CapoTPFilter.TP2_05_auto;
                case 2:
                    return CapoTPFilter.TP4_08_auto;
                default:
                    return CapoTPFilter.TP2_0Hz5;
            }
        }
        public static int GetAverageTime()
        {
            // Level 0 gives 4000, and levels 1 and 2 give 8000; any other value gives 4000.
            switch (Config.GetInstance.InterferenceSuppresion.Value)
            {
                case 0:
                    return 4000;
                case 1:
                    return 8000;
                case 2:
                    return 8000;
                default:
                    return 4000;
            }
        }

        public static CapoMeasureMode.eAvgTime GetMainAverageTime()
        {
            // Every case returns f40ms, so the result does not depend on the level.
            switch (Config.GetInstance.InterferenceSuppresion.Value)
            {
                case 0: return CapoMeasureMode.eAvgTime.f40ms;
                case 1: return CapoMeasureMode.eAvgTime.f40ms;
                case 2: return CapoMeasureMode.eAvgTime.f40ms;
                default: return CapoMeasureMode.eAvgTime.f40ms;
            }
        }

        public static int GetMeasureTime()
        {
            // Only level 2 doubles the time to 8000.
            switch (Config.GetInstance.InterferenceSuppresion.Value)
            {
                case 0: return 4000;
                case 1: return 4000;
                case 2: return 8000;
                default: return 4000;
            }
        }

        public static CapoMeasureMode GetMeasureMode(CapoMeasureMode.eMeasMode mode)
        {
            // RampUp always uses 15000 in place of GetMeasureTime. For example, at level 1 in a
            // non-RampUp mode the result gets measure time 4000, average time 8000, f40ms and
            // TP2_05_auto.
            return new CapoMeasureMode(mode, mode == CapoMeasureMode.eMeasMode.RampUp ? 15000 : GetMeasureTime() , GetAverageTime(),GetMainAverageTime(), GetOptimalFilter());
        }
    }
}
