using System;
using Peldetix.Library.CT1.MeasurementData;
using System.Drawing;
using Peldetix.Library.CT1.Devices;
using Peldetix.Device.Driver.CTxx.Format;

namespace Peldetix.Device.Driver.CTxx.Format
{
    /// <summary>
    /// Extracts a double from a result object of type T for formatting.
    /// </summary>
    public delegate double delGetValue<T>(T res);
}

namespace Peldetix.Library.CT1.Devices
{
    /// <summary>
    /// Device-specific naming, logo, firmware search patterns and number formatting for displaying
    /// results.
    /// </summary>
    public interface IDevice
    {
        string DeviceName { get; }
        string DeviceNameShort { get; }

        byte[] PrintLogo { get; }

        string[] FirmwareUpdateSerachPattern { get; }
        string RX210UpdateSearchPatternMain { get; }

        Version DriverVersion { get; }

        string FormatCurrent(double Current);
        string FormatCurrent(string FormatMask, double Current);
        string FormatNomVoltage(float Voltage);
        /// <summary>
        /// Rounds a nominal voltage to the step the device uses; FormatNomVoltage formats such a
        /// value.
        /// </summary>
        float RoundNomVoltage(float Voltage);
        string FormatVoltage(double Voltage);
        string FormatVoltage(string FormatMask, double Voltage);
        Color QualtityColor(float Q);
        string FormatRatio(double Ratio);

        FormatCT.Ux<DeviceControl.GotResultEventArgs> FormatUx { get; }
        FormatCT.Ux_V<DeviceControl.GotResultEventArgs> FormatUx_V { get; }
        FormatCT.Ix<DeviceControl.GotResultEventArgs> FormatIx { get; }
        FormatCT.Ix_A<DeviceControl.GotResultEventArgs> FormatIx_A { get; }
        FormatCT.Uh<DeviceControl.GotResultEventArgs> FormatUh { get; }
        FormatCT.Rx<DeviceControl.GotResultEventArgs> FormatRx { get; }
        FormatCT.TR<DeviceControl.GotResultEventArgs> FormatTR { get; }
        FormatCT.Proz<double> FormatProz { get; }
        FormatCT.KP_Ux<DeviceControl.GotResultEventArgs> FormatKPUx { get; }
        FormatCT.KP_Ix<DeviceControl.GotResultEventArgs> FormatKPIx { get; }
        FormatCT.Angle_Deg<DeviceControl.GotResultEventArgs> FormatAngle { get; }

        FormatCT.Angle_Deg<double> FormatAngle_dbl { get; }
        FormatCT.CosB_1<double> FormatCosB_dbl { get; }
        

    }


    /// <summary>
    /// whats is measured
    /// </summary>
    public enum eMeasureType
    {
        unkn,

        /// <summary>
        /// The classical kneepoint measurement.
        /// </summary>
        KP,

        KPTR,


        /// <summary>
        /// A classical turnsratio measurement.
        /// </summary>
        TR,



        /// <summary>
        /// A turnsratio measurement with continuous Ux/Ix values being displayed on screen.
        /// </summary>
        TRM,

        /// <summary>
        /// A turnsratio measurement in Pro mode with continuous Ux/Ix values being displayed on screen.
        /// </summary>
        TRPM,

        /// <summary>
        /// Excitation measurement only
        /// </summary>
        EXCI,

        /// <summary>
        /// A full calibration. This is only used by CT1/CT2.
        /// </summary>
        CAL,

        /// <summary>
        /// excitation + turnsratio
        /// </summary>
        CALFULL,



        TR_Uh,

        /// <summary>
        /// A turnsratio measurement in a configuration with three professional units.
        /// </summary>
        TR_3M,

        /// <summary>
        /// A degaussing measurement.
        /// </summary>
        MDeTr,
        MDeEx,
        MDeExTr,

        /// <summary>
        /// An anhysteretic degaussing measurement.
        /// </summary>
        ADeEx,
        ADeExTr,

        MDeTrNoSt,

        // Messarten der Firmware (Host-Befehl M, Meldungen der Grenzwerte)
        U,
        I,
        Ik,
        Ikmt,
        Ud,
        UZ5,
        Ical,
        SDI,
        PMAR,
        PMAS,
        PM85,
        Excitation,
        Ratio,
        Imp_CurrentLimit,
        Degauss_VoltageLimit,
        Degauss_CurrentLimit,
        Exci_VoltLimit_Flux,
        Exci_Phase_Voltage_Limit,
        Exci_CurrentLimit,
        Exci_VoltageLimit,
    }




    /// <summary>
    /// The attribute text is the label shown for each mode.
    /// </summary>
    public enum eMeasuremode
    {
        /// <summary>
        /// A measurement with a "single shot" (Single).
        /// </summary>
        [GenDispayValue("Single Shot")]
        Single,
        /// <summary>
        /// A measurement with continuous measurements (Cont).
        /// </summary>
        [GenDispayValue("Continuous")]
        Cont
    }
}
