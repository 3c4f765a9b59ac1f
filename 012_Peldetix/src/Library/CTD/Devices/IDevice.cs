using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.SerialDriver;
using System;

namespace Peldetix.Library.CTD.Devices
{
    /// <summary>
    /// changed:2012-06-26
    /// add CapoSerialNumber 
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Describes one instrument model: names, firmware search patterns, allowed voltages, modes
        /// and frequencies, and the result formatters.
        /// </summary>
        string DeviceName { get; }
        string DeviceNameShort { get; }

        byte[] PrintLogo { get; }
        string DeviceNamePrinter { get; }


        string[] FirmwareUpdateSerachPattern { get; }
        string RX210UpdateSearchPatternMain { get; }
        string RX210UpdateSearchPatternOOC { get; }
        Version DriverVersion { get; }

        CapoTestVoltageBase[] GetAllTestvoltages { get; }
        CapoTestVoltageBase GetDefaultTestvoltage { get; }
        float CAPO_Umax { get; }

        /// <summary>
        /// /return testmodes
        /// </summary>
        CapoTestSetup[] GetAllTestModes { get; }

        /// <summary>
        /// /return testmodes, max fn=500
        /// </summary>
        CapoTestSetup[] GetAllTestModesF { get; }

        CapoTestSetup GetDefaultTestmode { get; }

        /// <summary>
        /// Gets all defined frequencies for this device
        /// </summary>
        CapoFrequency[] GetAllTestFreqs { get; }
        CapoFrequency GetDefaultTestFreq { get; }

        /// <summary>
        /// Maps a requested voltage onto the device's nominal voltage.
        /// </summary>
        float RoundNomVoltage(float Voltage);

        /// <summary>
        /// Gives the display color for a measurement quality value Q.
        /// </summary>
        System.Drawing.Color QualtityColor(float Q);

        /// <summary>
        /// changed:2012-05-23
        /// </summary>
        bool MoreResolution { get; set; }
        int MoreAverage { get; set; }
        bool ShowTanPercent { get; set; }

        /// <summary>
        /// changed:2012-09-26 very ugly Solution, we should solve the Probl with i
        ///   i= [Cx: -j*[1/pF], Lx_ -j*[1/pF]
        ///   Ix: -j*[mA/kV]
        ///   Rs -j*Rsk
        /// </summary>
        FormatCapo.Cx<GotResultEventArgs> FormatCx { get; }
        FormatCapo.Lx<GotResultEventArgs> FormatLx { get; }// computes all Ls:  Ls= 1/[omega^2*CX]     omega=2pi*f
		
        FormatCapo.Tand<GotResultEventArgs> FormatTand { get; }
        /// <summary>
        /// unfortunetly we only have the key Tand and the same result format (same column)
        /// but for key TandPercent we only format TandProzent.
        /// </summary>
        FormatCapo.TandPercent<GotResultEventArgs> FormatTandPercent { get; }
        /// <summary>
        /// Shares the Tand format type but is a separate property from FormatTand.
        /// </summary>
        FormatCapo.Tand<GotResultEventArgs> FormatTand_TandPercent { get; }

        FormatCapo.PF<GotResultEventArgs> FormatPF { get; }
        FormatCapo.Pwr<GotResultEventArgs> FormatPwr { get; }
        FormatCapo.Qind<GotResultEventArgs> FormatQind { get; }
        FormatCapo.I_NX<GotResultEventArgs> FormatInx { get; }
        FormatCapo.I_NX<GotResultEventArgs> FormatIx { get; }   // [mA]
        FormatCapo.Freq<GotResultEventArgs> FormatFreq { get; }
        /// <summary>
        /// FormatFreq, or with MoreFreqResolution the frequency with up to three decimals.
        /// </summary>
        FormatCapo.Freq<GotResultEventArgs> FormatFreq_ { get; }
        bool MoreFreqResolution { get; set; }
        FormatCapo.I_T<GotResultEventArgs> FormatIt { get; }

        FormatCapo.Temp<GotResultEventArgs> FormatTemp { get; }

        FormatCapo.MeasQ<GotResultEventArgs> FormatMQual { get; }
        FormatCapo.Volt<GotResultEventArgs> FormatVolt { get; }
        FormatCapo.Ratio<GotResultEventArgs> FormatRatio { get; }
        FormatCapo.Ratio<GotResultEventArgs> FormatRatioRe { get; }
        FormatCapo.Ratio<GotResultEventArgs> FormatRatioIm { get; }
        FormatCapo.RelTime<GotResultEventArgs> FormatTime { get; }

        FormatCapo.Pwr_10k<GotResultEventArgs> FormatPwr10kV { get; }
        FormatCapo.Rs<GotResultEventArgs> FormatRs { get; }
        /// <summary>
        /// like RS but with -j instead of +j
        /// </summary>
        FormatCapo.Rs<GotResultEventArgs> FormatRp { get; }
        FormatCapo.Cx<GotResultEventArgs> FormatCxi { get; }
        FormatCapo.CorrectionFactor<GotResultEventArgs> FormatCorrFactor { get; }

        // get String from Result Row
        String FormatCxLx_auto(Peldetix.DataAdapter.TrafoProfilStructure.CAPOResultRow row);
        String FormatTandQ_auto(Peldetix.DataAdapter.TrafoProfilStructure.CAPOResultRow row);
        String FormatPFQ_auto(Peldetix.DataAdapter.TrafoProfilStructure.CAPOResultRow row);
        
        /// <summary>
        /// Numeric counterpart of FormatCxLx_auto for the same result row.
        /// </summary>
        double CxLx_auto(Peldetix.DataAdapter.TrafoProfilStructure.CAPOResultRow row);
    }
}
