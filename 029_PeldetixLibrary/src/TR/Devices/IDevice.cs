using System;
using Peldetix.DataAdapter;

namespace Peldetix.Library.TR.Devices
{
    /// <summary>
    /// Daten oder Funktionen der 4 TR Devices (MK3, Win7, Alu, DOOM)
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Name gesamt
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// Kurzname, mit Günstigen Zeichen für den Dateinamen
        /// </summary>
        string DeviceNameShort { get; }

        /// <summary>
        /// Das Logo für den ersten Ausdruck in den PDFs. 
        /// </summary>
        byte[] PrintLogo { get; }

        /// <summary>
        /// FW Update 
        /// </summary>
        string[] FirmwareUpdateSerachPattern { get; }

        /// <summary>
        /// HESE Update
        /// </summary>
        string H8UpdateSearchPattern { get; }

        /// <summary>
        /// Running Total kann nur bei Device aktiv sein die die Winding Detection 
        /// unterstützen
        /// </summary>
        bool EnableWindingDetection { get; }

        /// <summary>
        /// Device DLL-Version
        /// </summary>
        Version DriverVersion { get; }

        /// <summary>
        /// Strom immer als mA
        /// </summary>
        /// <param name="Current"></param>
        /// <returns></returns>
        string FormatCurrent(float Current);

        /// <summary>
        /// Nennspannung 250V 100V 40V wie bprg gerundet
        /// Muss compatibel sein zu RoundNomVoltage
        /// </summary>
        /// <param name="Voltage"></param>
        /// <returns></returns>
        string FormatNomVoltage(float Voltage);

        /// <summary>
        /// Rundet die Nenn Spannung wie bprg von 39.9 250.3 100.1 usw  
        /// Muss kompatibel sein mit RoundNomVoltage
        /// </summary>
        /// <param name="Voltage"></param>
        /// <returns></returns>
        float RoundNomVoltage(float Voltage);

        /// <summary>
        /// Wird verwendet für Anzegie einer Spannung
        /// </summary>
        /// <param name="Voltage"></param>
        /// <returns></returns>
        string FormatVoltage(float Voltage);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TurnRatio"></param>
        /// <returns></returns>
        string FormatTurnRatio(float TurnRatio, DataAdapter.ProfilTypes.VoltageType volt);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TurnRatio"></param>
        /// <returns></returns>
        string FormatVoltageRatio(float VoltageRatio, DataAdapter.ProfilTypes.VoltageType volt);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TurnRatio"></param>
        /// <returns></returns>
        string FormatDeviation(float Deviation);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Angle"></param>
        /// <returns></returns>
        string FormatAngle(float Angle);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TurnRatio"></param>
        /// <param name="Angle"></param>
        /// <param name="LimitResultABC"></param>
        /// <returns></returns>
        string CheckPhasesABC(float fa, float fb, float fc, float LimitResultABC, DataAdapter.ProfilTypes.VoltageType vol);
    }
}
