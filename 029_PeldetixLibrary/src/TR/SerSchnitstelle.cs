using System;
using System.IO.Ports;
using Peldetix.DataAdapter;
using System.Windows.Forms;

namespace Peldetix.Library.TR
{
    /// <summary>
    /// Life cycle of one test step; the two Finished values carry the pass or fail result.
    /// </summary>
    public enum ExecState { No, Go, Processing, Finished_Ok, Finished_Fail, StartRqst = Go, Finished = Finished_Ok }

    /// <summary>
    /// 
    /// </summary>
    public delegate void GotResultEventHandler(object sender, GotResultEventArgs e);

    /// <summary>
    /// Oberklasse für die Steuerung der Geräte 
    /// </summary>
    public interface IDeviceControl
    {
        //##################################################################################
        //##    Interface Funktionen für Device
        //##################################################################################
        // 2019-02-20 Simulation und DeviceAbstr wird zusammengelegt Interface wird direkt im WF übergeben

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Phase"></param>
        /// <param name="Voltage"></param>
        /// <param name="WSPrim"></param>
        /// <param name="WSSec"></param>
        /// <param name="Kennzahl"></param>
        /// <param name="Std"></param>
        void StartPh(char Phase, ProfilTypes.VoltageType Voltage, ProfilTypes.strWinding WSPrim, ProfilTypes.strWinding WSSec, ProfilTypes.VectorGroups Kennzahl, DataAdapter.DataAdapter.Standards Std);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Voltage"></param>
        /// <param name="RC"></param>
        /// <param name="Std"></param>
        void StartPh(ProfilTypes.VoltageType Voltage, RelaisCombination RC, DataAdapter.DataAdapter.Standards Std);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Voltage"></param>
        void StartCMMR(ProfilTypes.VoltageType Voltage);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Voltage"></param>
        void StartACOfs(ProfilTypes.VoltageType Voltage);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="N"></param>
        void StartTestRelais(int N);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="N"></param>
        void StartTestParameter(int N);

        /// <summary>
        /// 
        /// </summary>
        void Stop();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="LogPath"></param>
        /// <param name="LogDirectory"></param>
        void StartLogging(string LogPath, string LogDirectory,string LogDirectoryRoot);

        /// <summary>
        /// 
        /// </summary>
        void StopLogging();


        /// <summary>
        /// Wert um Geräte Tapanzeige anzusteuren
        /// </summary>
        float TapOutput { set; }

        /// <summary>
        /// Wert um Geräte Tapanzeige 1 sek anzusteuren
        /// </summary>
        bool TapOutput_1s { set; }

        /// <summary>
        /// Anzeige ob Eingangsrelais acitv war
        /// </summary>
        bool TapInput { get; set; }


        /// <summary>
        /// Wenn wir bei einem OLD / AH604+ Tap anzeigen, können wir wahlweise mit dem Motorrelais
        /// oder mit dem Temperaturrelais testen. (ansteuerung zusätzlich zum Displayrelais)
        /// Wird im Produktionstest verwendet. 
        /// </summary>
        bool UseTCRelaisAsWarning { get; set; }


        /// <summary>
        /// Abfrage oder setzten der der DeviceKonfiguration
        /// ??? Warum brauchen wir das ?
        /// </summary>
        DeviceConfig Config { set; }


        /// <summary>
        /// DeviceParameter des Devices
        /// </summary>
        DeviceParameter Device { get; }


        /// <summary>
        /// 
        /// </summary>
        Status.eMajorState State { get; }

        /// <summary>
        /// 
        /// </summary>
        Status cActState { get; }


        /// <summary>
        /// Nachrichten für Device
        /// </summary>
        TRMessage MsgHandler { get; }

        /// <summary>
        /// 
        /// </summary>
        event EventHandler MeasureEnded;


        /// <summary>
        /// 
        /// </summary>
        event EventHandler MeasureStarted;


        /// <summary>
        /// 
        /// </summary>
        event DeviceControlDev.NotificationDelegate Notification;

        /// <summary>
        /// Wenn Continious auf true ist, wird versucht die Device_FW im Kontinius Modus
        /// zu betreiben. Werte werden im Dauertakt generiert
        /// </summary>
        bool Continious { get; set; }

        /// <summary>
        /// ExtraFilter an 
        /// Win7 DeviceProcess
        /// </summary>
        bool ExtraRatioFilter { get; set; }

        /// <summary>
        /// 
        /// </summary>
        bool AvgInversRatio { get; set; }

        /// <summary>
        /// 
        /// </summary>
        event GotResultEventHandler GotResult;
    }

    /// <summary>
    /// 
    /// </summary>
    public enum eGains
    {
        /// <summary>
        /// Values are not in gain order: Gain05 is 7 and sits after Gain512; GainX returns Gain05
        /// for 250 V, Gain1 for 100 V and Gain8 otherwise.
        /// </summary>
        Gain1 = 1,
        Gain8 = 2,
        Gain64 = 3,
        Gain512 = 4,
        Gain05 = 7,
    }
}
