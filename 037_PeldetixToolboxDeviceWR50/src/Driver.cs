using System;
using System.IO.Ports;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Communication;

namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// Treiber zur serviellen Kommunikation mit der Geräteanwendung
    /// </summary>
    public partial class Driver : DriverBase
    {
        #region Messmodi

        /// <summary>
        /// SetMode sends these as "S", "C" and "I".
        /// </summary>
        public enum Modes { Single, Continue, Interval }

        #endregion

        #region Testmanagement

        // Statusdarstellung 
        private DeviceStatus _deviceStatusSimulation;

        // Messbereich
        private float _fRangeSimulation = 5;

        // Ausgeführte Messungen in der Testsimulation
        private int _nDBCountSimulation = 3;

        #endregion


        #region Konstructor

        public Driver()
        {

        }
        
        #endregion


        #region Konfigurationen Serial/ USB

        /// <summary>
        /// Abstrakte Methode zur Konfiguration der Serial-Schnittstelle
        /// </summary>
        /// <param name="port"> Serial-Schnittstelle mit benötiger Parametrierung</param>
        protected override void ConfigureSerialPort(Library.Communication.Serial port)
        {
            // 38400 baud, 8 data bits, one stop bit, no parity and no handshake; the device side
            // must use the same settings.
            port.SetPortSettings(38400, 8, StopBits.One, Parity.None, Handshake.None);
        }

        /// <summary>
        /// Abstrakte Methode zur Konfiguration der USB-Schnittstelle
        /// </summary>
        /// <param name="firmwareAssembly">Windows CE Programmname + ";" + Desktop-Programmname</param>
        /// <param name="tcpPort">TCPIP Portnummer</param>
        /// <param name="timeoutSecons">TCPIP Verbindungstimeout in Sekunden</param>
        protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
        {
            // Two paths joined by ';': the device program first, then the desktop program, as the
            // parameter comment states.
            firmwareAssembly = @"Program Files\Peldetix.Firmware.WR50\Peldetix.Firmware.WR50.exe;FFSDISK\WR50_FIRMWARE\Peldetix.Firmware.WR50.exe";
            tcpPort = 695;
            timeoutSecons = 10;          
        }

        #endregion


        #region Kommunikationsprüfung
        /// <summary>
        /// Führt die Kommunikationsprüfung durch  
        /// </summary>
        /// <returns>True=Gerät gefunden, False=Gerät nicht gefunden</returns>
        public override bool CheckConnectivity()
        {
            // The version query serves as the probe; any error in the answer is reported as
            // "device not found".
            ExecutionData answer = Execute("?siver", true);
            return (!answer.HasErrors);
        }
        #endregion


        #region Versionsinformationen

        /// <summary>
        /// Liefert die Software-Version des Geräts als Text
        /// </summary>
        /// <returns>Gerätebezeichnung und Version</returns>
        public string GetVersion()
        {
            if (!Simulation)
            {
                // The version answer is used by position: [0] device name, [1] version, [2] serial
                // number.
                string[] versionInfo = GetVersionInfo();
                if (versionInfo.Length > 0)
                {
                    return String.Format("{0} v{1}", versionInfo[0], versionInfo[1]);
                }
                return String.Empty;
            }
            else
            {
                return @"WR50-2 v1.0.0.0 [Simulation]";
            }
        }


        /// <summary>
        /// Liefert die Software-Version des Geräts
        /// </summary>
        /// <returns>Version</returns>
        public Version GetShortVersion()
        {
            if (!Simulation)
            {
                string[] versionInfo = GetVersionInfo();
                if (versionInfo.Length > 0)
                {
                    // The Version constructor throws unless the text has the form
                    // major.minor[.build[.revision]].
                    return new Version(versionInfo[1]);
                }
                // An empty answer gives version 0.0.
                return new Version();
            }
            else
            {
                return new Version(1, 0, 0, 0);
            }
        }


        /// <summary>
        /// Liefert die Seriennummer des Geräts
        /// </summary>
        /// <returns>Seriennummer</returns>
        public string GetSerialNumber()
        {
            if (!Simulation)
            {
                string[] versionInfo = GetVersionInfo();
                if (versionInfo.Length > 0)
                {
                    return versionInfo[2];
                }
                return String.Empty;
            }
            else
            {
                return @"100206";
            }
        }

        #endregion


        #region Commands (Message)

        /// <summary>
        /// Zeigt auf dem Gerät eine Meldung an
        /// </summary>
        /// <param name="mode">Art der Meldung</param>
        public void MsgBox(int mode)
        {
            if (!Simulation)
            {
                Execute("msgbox {0}", mode);
            }
        }


        /// <summary>
        /// aktiviert den Messmodus und startet Monitormessung
        /// </summary>
        public void CommandStart()
        {
            // Command
            if (!Simulation)
            {
                Execute(@"cstart");
            }
            // The simulated status changes even on a real device, but GetStatus reads it only in
            // simulation.
            _deviceStatusSimulation = DeviceStatus.On;
        }


        /// <summary>
        /// Speicherung des aktuellen Messwerts
        /// </summary>
        public void CommandStore()
        {
            // Command
            if (!Simulation)
            {
                Execute(@"cstore");
            }
        }


        /// <summary>
        /// Stoppt die Messung
        /// </summary>
        public void CommandStop()
        {
            // Command
            if (!Simulation)
            {
                Execute(@"cstop");
            }
            // Same as in CommandStart: the simulated status is set in both modes but only read in
            // simulation.
            _deviceStatusSimulation = DeviceStatus.Off;
        }


        /// <summary>Diese Funktion legt den Bereich vor der Messung fest</summary>
        /// <param name="range">Strombereich in A</param>
        /// <example>Range(5)</example>
        public void SetRange(float range)
        {
            // Funktion
            if (!Simulation)
            {
                Execute(String.Format("setir {0}", range));
            }
            else
            {
                // Stored so that GetRange and the simulated GetValues reflect the set range.
                _fRangeSimulation = range;
            }
        }


        /// <summary>Diese Funktion liefert den eingestellten Bereich</summary>
        /// <example>double range = GetRange()</example>
        public float GetRange()
        {
            if (!Simulation)
            {
                return Execute(@"?setir").AnswerAsFloat;
            }
            else
            {
                return _fRangeSimulation;
            }
        }


        /// <summary>
        /// Liefert den aktuellen Status des Geräts
        /// </summary>
        /// <returns></returns>
        public DeviceStatus GetStatus()
        {
            if (!Simulation)
            {
                int result = Execute(@"?gres0").AnswerAsInt;
                try
                {
                    return (DeviceStatus)result;
                }
                catch { return DeviceStatus.Unknown; }
            }
            else
            {
                return _deviceStatusSimulation;
            }
        }

        /// <summary>
        /// Liefert den aktuellen Status des Geräts als Text
        /// </summary>
        /// <returns></returns>
        public string GetStatusText()
        {
            // The text is the DeviceStatus member name, for example "On".
            return GetStatus().ToString();
        }


        /// <summary>
        /// Konfigurieren des Automatic-Stop für den Monitormodus
        /// </summary>
        /// <param name="AutoStopEnable"></param>
        /// <param name="AutoStopTime"></param>
        /// <param name="AutoStopR"></param>
        public void SetModeSettingsAutoStop(bool AutoStopEnable, float AutoStopTime, float AutoStopR)
        {
            if (!Simulation)
            {
                // The bool is written as "True" or "False". Example: (true, 30, 2) sends "SETMODE
                // Q,True,30,2".
                string cmd = String.Format(System.Globalization.CultureInfo.InvariantCulture, "SETMODE Q,{0},{1},{2}", AutoStopEnable, AutoStopTime, AutoStopR);
                Execute(cmd);
            }
        }


        /// <summary>
        /// Konfiguration des Fokusierungsmodus für den Monitormodus
        /// </summary>
        /// <param name="QualityEnable"></param>
        /// <param name="QualityTime"></param>
        /// <param name="QualityR"></param>
        public void SetModeSettingsQuality(bool QualityEnable, float QualityTime, float QualityR)
        {
            // Sends exactly the same "SETMODE Q" command that SetModeSettingsAutoStop sends.
            SetModeSettingsAutoStop(QualityEnable, QualityTime, QualityR);
        }


        /// <summary>
        /// Konfigurieren der Intervall-Messung
        /// </summary>
        /// <param name="IntervalCount"></param>
        /// <param name="IntervalTime"></param>
        public void SetModeSettingsInterval(int IntervalCount, int IntervalTime)
        {
            if (!Simulation)
            {
                // Example: (5, 60) sends "SETMODE T,5,60".
                string cmd = String.Format("SETMODE T,{0},{1}", IntervalCount, IntervalTime);
                Execute(cmd);
            }
        }

        /// <summary>
        /// Setzen des Messmodus 
        /// </summary>
        /// <param name="Mode">Messmodus <see cref="Modes"/></param>
        public void SetMode(Modes Mode)
        {
            if (!Simulation)
            {
                string cmd = "SETMODE ";

                // A Modes value not listed sends a bare "SETMODE ".
                switch (Mode)
                {
                    case Modes.Single:
                        cmd += "S";
                        break;
                    case Modes.Continue:
                        cmd += "C";
                        break;
                    case Modes.Interval:
                        cmd += "I";
                        break;
                }
                Execute(cmd);
            }
        }


        /// <summary>
        /// Zusammenfassung in Methode für Anwender
        /// !!! PARAMETER WERDEN NUR VERWENDUNG, WENN DAZUGEHÖRIGER MODUS IST
        /// </summary>
        /// <param name="Mode"> Messmodus <see cref="Modes"/></param>
        /// <param name="AutoStopEnable">True wenn autoStop-Mode im Monitormodus aktiv ist</param>
        /// <param name="AutoStopTime">Aktive Zeit für autoStop-Modus im Monitormodus</param>
        /// <param name="AutoStopR">rho-Wert für autoStop-Modus im Monitormodus</param>
        /// <param name="IntervalCount">Anzahl Intervalle im Intervaldmodus</param>
        /// <param name="IntervalTime">Wartezeit bis nächster Messung im Intervaldmodus</param>
        public void SetMode(Modes Mode, bool AutoStopEnable, float AutoStopTime, float AutoStopR, int IntervalCount, int IntervalTime)
        {
            if (!Simulation)
            {
                // The mode is sent first, then the auto-stop and interval settings. All three
                // commands are sent whatever mode is chosen.
                SetMode(Mode);
                SetModeSettingsAutoStop(AutoStopEnable, AutoStopTime, AutoStopR);
                SetModeSettingsInterval(IntervalCount, IntervalTime);
            }
        }


        /// <summary>
        /// Konfigurieren Temperaturkorrektur
        /// </summary>
        /// <param name="active">True=Aktiv, False=Inaktiv</param>
        /// <param name="material">Materialart</param>
        /// <param name="corrCoefficient">Temperaturkoeffizient als Zahl "0.00"-"9.99" (nur valide und benötigt wenn Materialart=userDefined</param>
        /// <param name="referenceTemp">Referenztemperatur "0"-"50"</param>
        /// <param name="t1">True=T1 für Temperaturkorrektur berücksichtigen</param>
        /// <param name="t2">True=T2 für Temperaturkorrektur berücksichtigen</param>
        /// <param name="t3">True=T3 für Temperaturkorrektur berücksichtigen</param>
        /// <param name="tExt">True=Ext. Temperaturwert für Temperaturkorrektur berücksichtigen</param>
        /// <param name="extTemp">Ext. Temperaturwert "-99.9"-"999.9"</param>
        public void SetTempCorrection(bool active, TempCorrectionMaterial material, float corrCoefficient, float referenceTemp, bool t1, bool t2, bool t3, bool tExt, float extTemp)
        {
            if (!Simulation)
            {
                // Parameter "active" und "material" zu "Prfstring" zusammenbauen
                string prfString = @"n";
                // When inactive, "n" replaces the material, and the coefficient is sent only for
                // UserDefined.
                if (active == true)
                {
                    switch (material)
                    {
                        case TempCorrectionMaterial.Aluminium:
                            prfString = @"a";
                            break;
                        case TempCorrectionMaterial.Copper:
                            prfString = @"c";
                            break;
                        case TempCorrectionMaterial.UserDefined:
                            // The coefficient is formatted with the invariant culture.
                            prfString = corrCoefficient.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            break;
                    }
                }

                // Example: active, Copper, reference 20, T1 selected and external 25 gives "settc
                // c, 20, T1, 25".
                string cmd = String.Format(System.Globalization.CultureInfo.InvariantCulture, "settc {0}, {1}", prfString, referenceTemp);

                // wenn Temperatursensoren berücksichtigt werden sollen
                if (t1 == true)
                    cmd += @", T1";
                if (t2 == true)
                    cmd += @", T2";
                if (t3 == true)
                    cmd += @", T3";
                // The external temperature is added only when tExt is set; otherwise the command
                // ends after the sensors.
                if (tExt == true)
                    cmd += String.Format(System.Globalization.CultureInfo.InvariantCulture, @", {0}", extTemp);

                Execute(cmd);
            }
        }

        
        /// <summary>Liefert die aktuellen Konfigurationseinstellungen für die Temperaturkorrekturmessungen</summary>
        /// <returns>TempCorrection Struktur mit Eigenschaftswerten</returns>
        public TempCorrection GetTempCorrection()
        {
            if (!Simulation)
            {
                // Answer layout: [0] material or coefficient, [1] reference temperature, then
                // sensor tokens.
                string[] answerArray = Execute("?settc").AnswerAsStringArray;

                // Any parse failure or short answer returns a default TempCorrection: inactive,
                // all flags false, all numbers zero.
                try
                {
                    // Temperaturkorrekturkoeffizient
                    bool bActive;
                    TempCorrectionMaterial material;
                    float fCorrCoefficient;

                    // "No" means inactive, and "Al" or "Cu" mean the fixed materials. Any other
                    // text is parsed as a user coefficient; text that is not numeric throws into
                    // the catch.
                    switch (answerArray[0])
                    {
                        // wenn TCF nicht korrigiert
                        case @"No":
                            bActive = false;
                            material = TempCorrectionMaterial.UserDefined;
                            fCorrCoefficient = 0;
                            break;

                        // wenn mit fixem Aluminium korrigiert
                        case @"Al":
                            bActive = true;
                            material = TempCorrectionMaterial.Aluminium;
                            fCorrCoefficient = 0;
                            break;

                        // wenn mit fixem Kupfer korrigiert
                        case @"Cu":
                            bActive = true;
                            material = TempCorrectionMaterial.Copper;
                            fCorrCoefficient = 0;
                            break;

                        // wenn mit kundendefinierten Wert korrigiert
                        default:
                            bActive = true;
                            material = TempCorrectionMaterial.UserDefined;
                            fCorrCoefficient = ToFloat(answerArray[0]);
                            break;
                    }


                    // Referenztemperatur
                    float fReferenceTemp = ToFloat(answerArray[1]);

                    // Temperatursensoren
                    bool t1 = false;
                    bool t2 = false;
                    bool t3 = false;

                    // Es gibt zwei Möglichkeiten:
                    // a) Ext. Temperatur -> nummerischer Wert
                    // b) T1, T2, T3 -> todesch
                    bool tExt = false;
                    float tValue = 0;

                    // From index 2 on, "T1" to "T3" set the sensor flags, and any other token is
                    // read as the external temperature. An external value of exactly 0 is stored
                    // but leaves tExt false.
                    for (int nIndex = 2; nIndex < answerArray.Length; nIndex++)
                    {
                        // T1?
                        if (answerArray[nIndex] == @"T1")
                            t1 = true;

                        // T2?
                        else if (answerArray[nIndex] == @"T2")
                            t2 = true;

                        // T3?
                        else if (answerArray[nIndex] == @"T3")
                            t3 = true;

                        // kein Todesch -> nummerischer Wert
                        else
                        {
                            tValue = ToFloat(answerArray[nIndex]);

                            if (tValue != 0)
                            {
                                tExt = true;
                            }
                        }
                    }


                    return new TempCorrection(bActive, material, fCorrCoefficient, fReferenceTemp, t1, t2, t3, tExt, tValue);
                }
                catch { return new TempCorrection(); }
            }
            else
            {
                // Simulation always reports an inactive correction with zero values.
                return new TempCorrection(false, TempCorrectionMaterial.UserDefined, 0, 0, false, false, false, false, 0);
            }
        }

        #endregion

        #region Database Commands
        /// <summary>
        /// Liefert die Anzahl der gespeicherten Messreihen
        /// </summary>
        /// <returns>Anzahl der gespeicherten Messreihen</returns>
        public int GetMeasurementCount()
        {
            if (!Simulation)
            {
                return Execute(@"db count").AnswerAsInt;
            }
            else
            {
                return _nDBCountSimulation;
            }
        }


        /// <summary>
        /// Lesen der Messung im Kommastring-Format wie folgt
        /// <para>Liest die Messung ein und übergibt das Ergebnis im Kommastring-Format</para>
        /// <para>im Format: <br/>
        ///     "Yyyy-MM-dd HH:mm:ss","12345",144.00 Ohm","1,9.2006 09:21:53","168.7"<br/>
        ///     "Yyyy-MM-dd HH:mm:ss"                   = Datum<br/>
        ///     12345                                   = Seriennummer<br />
        ///     "144.00 Ohm"                            = Messbereich<br />
        ///     1,9.2006 09:21:53                       = Mess.-Datum<br />
        ///     "168,7"                                 = Mess.-Wert<br /></para>
        /// </summary>
        /// <param name="index">Index der gespeicherte Messwerte-Reihe</param>
        /// <returns>Kommastring im beschriebenen Format</returns>
        public Measurement GetMeasurement(int index)
        {
            // Ω becomes "Ohm" and μ becomes "u" before parsing; for example "11,04Ω" becomes
            // "11,04Ohm".
            string temp = GetMeasurementData(index).Replace("Ω", "Ohm").Replace('μ', 'u');
            return new Measurement(temp);
        }


        /// <summary>
        /// Liest die Messungen im Kommastring-Format <see cref="GetMeasurement"/>- im das MeasurementSet konvertiert wie folgt
        /// <para>Liest die Messungen ein und konvertiert die Werte im das MeasuremenSet</para>        
        /// </summary>
        /// <returns>Reihe von Messwerten als MeasurementSets</returns>
        /// <example>string strMeasurements
        /// MeasurementSet mSets = GetAllMeasurements()</example>
        public MeasurementSet GetAllMeasurements()
        {
            MeasurementSet mSets = new MeasurementSet();
            // The count is read once, and records are fetched by index from 0 to count-1, one "db
            // get" per record. In simulation the count is 3 while each record's data is empty.
            int nCount = GetMeasurementCount();
            for (int i = 0; i < nCount; i++)
            {
                mSets.Measurements.Add(GetMeasurement(i));
            }
            return mSets;
        }


        /// <summary>
        /// Löschen einer Messwert-Reihe in der Datenbank
        /// </summary>
        /// <param name="index">Index der gespeicherte Messwerte-Reihe</param>
        public void DeleteMeasurement(int index)
        {
            if (!Simulation)
            {
                // The index is sent unchanged in "db del".
                Execute(String.Format("db del {0}", index));
            }
        }


        /// <summary>
        /// Löscht alle Messreihen
        /// </summary>
        public void DeleteAllMeasurements()
        {
            if (!Simulation)
            {
                Execute(@"db delall");
            }
        }
        #endregion

        /// <summary>
        /// Reboot Device
        /// </summary>
        public void Reboot()
        {
            // Uses a delay of 2000 by default.
            Reboot(2000);
        }
        /// <summary>
        /// Reboot Device
        /// </summary>
        public void Reboot(int delay)
        {
            if (!Simulation)
            {
                Execute(String.Format("reboot {0}", delay));            
            }
        }

        internal void UnzipFirmwareUpdate()
        {
            if (!Simulation)
            {
                Execute(@"unzipfu");
            }
        }

        internal bool IsCF20Platform()
        {
            if (!Simulation)
            {
                // Exact string comparison: only an answer of "2.0" counts. Simulation always
                // reports true.
                return Execute(@"getcfplatform").Answer == @"2.0";
            }
            return true;
        }

        /// <summary>
        /// Liefert die Versionsinformationen des Geräts
        /// </summary>
        /// <returns>Liste der Versionsangaben</returns>
        private string[] GetVersionInfo()
        {
            return Execute(@"?siver").AnswerAsStringArray;
        }

        /// <summary>
        /// Liefert die Rohdaten einer gespeicherten Messreihe
        /// </summary>
        /// <param name="index">Index der gespeicherte Messwerte-Reihe</param>
        /// <returns>Rohdaten der Messreihe</returns>
        public string GetMeasurementData(int index)
        {
            if (!Simulation)
            {
                return Execute(String.Format("db get {0}", index)).Answer;
            }
            // Simulation holds no stored data and returns an empty string for every index.
            return String.Empty;
        }
    }
}
