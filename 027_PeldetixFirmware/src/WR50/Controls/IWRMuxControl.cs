/*
 * Defines the surface of a multiplexer channel control. Callers subscribe to its events and read
 * its two labels.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50.Controls
{
    /// <summary>
    /// Raised with the channel number and the three strings that describe the new settings.
    /// </summary>
    public delegate void dlgNewSettings(int Ch, string Bez, string RC, string ProfilString);

    public interface IWRMuxControl
    {
        void DeaktivateAll();
        void DrawAuxRadioButton(string ButA, string ButB, string ButC, string _CmdButA, string _CmdButB, string _CmdButC);
        event dlgNewSettings OnNewSettings;
        event EventHandler OnSetLabelPressed;
        void SetButtons(bool Test, bool SetLabelButton);
        void SetLabels(string[] Lbl);

        /// <summary>
        /// Holds an arbitrary caller object; the control only stores it.
        /// </summary>
        object Reference
        {
            get;
            set;
        }

        System.Windows.Forms.Label lblBez
        {
            get;
        }

        System.Windows.Forms.Label lblRelCd
        {
            get;
        }
    }
}
