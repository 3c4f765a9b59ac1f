/*
 * Debug window that drives multiplexer settings by hand through an embedded WRMuxControl. The
 * constructor configures the control, subscribes to its new-settings event and highlights the
 * button that matches WrMux_A's last configuration. Each selection is shown in the labels, written
 * to the chosen WRMUX's RelaisConfig and awaited. The subscription is removed on closing.
 */
namespace Peldetix.Firmware.WR50.Settings
{
    using System.Windows.Forms;

    using Peldetix.Firmware.WR.Drivers.Prt;
    using Peldetix.Firmware.WR50.Controls;
    using Peldetix.Firmware.WR50.Measurement;

    using Peldetix.Library.CE.SerialPort.WR;
    using Peldetix.Library.CE.Resources;
    using Peldetix.Library.CE.Forms;

    public partial class DebugWRMux2 : ExtendedForm
    {
        #region --- data members ---

        private SerialPortWRMUXProvider Prov;

        #endregion

        #region --- Constructor ---

        public DebugWRMux2( )
        {
            InitializeComponent();
            WRMuxCtr.SetButtons( true, false );
            WRMuxCtr.DrawControl( WRMuxControl4.RelaisCmdColors, SetWRMuxLabels2.Terminals_ANSI_1 );
            WRMuxCtr.OnNewSettings += new dlgNewSettings( CheckedChange );

            WRMuxCtr.DrawAuxRadioButton( "TR A:B", "TR A:C", "Bypass", "T2", "T3", "T0" );
            WRMuxCtr.lblBez.Text = "";
            WRMuxCtr.lblRelCd.Text = "";

            // The cast uses as, so Prov is null when the printer port's provider is another type.
            Prov = Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;

            WRMuxCtr.Reference = 0;
            WRMuxCtr.FindActiveButton( WRMUX.WrMux_A.LastRelConfig );
        }

        #endregion

        #region --- Events ---

        protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
        {
            // Delegate equality compares target and method, so this new delegate detaches the one
            // added in the constructor.
            WRMuxCtr.OnNewSettings -= new dlgNewSettings( CheckedChange );
            base.OnClosing( e );
        }

        /// <summary>
        /// Handler for NewSettings of PushButton
        /// </summary>
        /// <param name="Ch"></param>
        /// <param name="Bez"></param>
        /// <param name="RC"></param>
        /// <param name="ProfilString"></param>
        private void CheckedChange( int Ch, string Bez, string RC, string ProfilString )
        {
            int Cross = Ch;

            // A negative channel leaves the labels and hardware untouched.
            if ( Cross >= 0 )
            {
                WRMuxControl WrMux = WRMuxCtr;
                // Ch indexes ActiveWRMuxs directly, and a null entry only updates the labels.
                WRMUX Mux = Peldetix.Firmware.WR50.Measurement.SetWRMuxABC3.ActiveWRMuxs[Cross];

                WrMux.lblBez.Text = Bez;
                WrMux.lblRelCd.Text = RC;

                if ( Mux != null )
                {
                    Mux.RelaisConfig = RC;

                    if ( Mux.WaitUntilFinish() == false )
                    {
                        // On failure only the designation label changes; the relay-code label
                        // keeps RC.
                        WrMux.lblBez.Text = "Fail";
                    }
                }
            }
        }

        #endregion
    }
}
