/*
 * Handles the host command "M", which starts a measurement on the device from parameters sent over
 * the host link. Execute refuses to start while the device's major state is Error. Otherwise it
 * parses the parameter text into the driver-wide MeasParameter object, which HostDrv shares across
 * commands. It then passes that object to one of three starters chosen by measurement type and
 * sets the command flags that follow a started measurement.
 */
using System.Windows.Forms;


using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    class HostCMD_Measure : HostCMD
    {
        internal HostCMD_Measure()
            : base("M", "Measure", true,
            new HOption[] 
            { 
                new HOption("U", true),
            }, Main.GetInstance())
        {
        }

        /// <summary>
        /// The reply is written through resp: "*3 Emerg" when the device is in error, and "*0 ok"
        /// otherwise, even when the measurement type matches no case below.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            Main DevMain = Main.GetInstance();
            IDeviceControl DC = DevMain.DC;
            MeasureParameterH measparam = HostDrv.MeasParameter;

            // This early return comes before ParseParameter, so a refused command leaves the
            // shared parameter object as the previous command set it.
            if (DC.ActState.Major.Actual == Status.Error)
            {
                resp = "*3 Emerg";
                return;
            }

            CMDResultType = eResultType.Values;
            // prm is parsed into HostDrv.MeasParameter itself, so the values persist after this
            // command and later commands see them.
            measparam.ParseParameter(prm);
            CMDFullResults = false;

            CMDStartShowResults = true;
            System.Text.StringBuilder param = new System.Text.StringBuilder();

            param.AppendFormat("Host() M{0} ", Option.strOption);

            param.Append(measparam.ComposeParameter());

            switch (measparam.MeasureType.Value)
            {
                case eMeasureType.U:
                case eMeasureType.I:
                    {
                        frmMeasurementLive.GetInstance().Remote(new Winding(measparam.Outputs.High, measparam.Outputs.Low), measparam);

                        break;
                    }
                case eMeasureType.Ik:
                case eMeasureType.Ikmt:
                case eMeasureType.Ud:
                case eMeasureType.UZ5:
                    {
                        DeviceControlDev.GetInstance().StartMeasure(measparam);
                        break;
                    }

                case eMeasureType.Ical:
                    {
                        DeviceControlDev.GetInstance().StartCalibration(true);
                        break;
                    }
            }
            // These flags are set only after a starter has been called, on every path that reaches
            // this point.
            CMDStart = true;
            CMDStartOKSent = false;

            resp = "*0 ok";
        }
    }
}
