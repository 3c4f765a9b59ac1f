using System;

namespace Peldetix.Library.CE.DeviceControl
{
    /// <summary>
    /// Übergang zwischen zwei Zuständen (alter Zustand, neuer Zustand; null = verlassen).
    /// </summary>
    public delegate void delTransitions(StateItem OldState, StateItem NewState);

    /// <summary>
    /// Aktion eines Zustands (StateItem.Exec).
    /// </summary>
    public delegate void delAction();

    /// <summary>
    /// Nachrichtensystem der Gerätesteuerung: Fehlercodes mit Kategorie und Text, gefiltert nach
    /// ReportLevel und an alle Abonnenten von MessageHandler weitergereicht.
    /// Die Geräte-Bibliotheken leiten ihre eigenen Codes davon ab (CT1Message, CAPOMessage).
    /// </summary>
    public class DCMessage
    {
        public delegate void delMessageHandler(Data message);

        /// <summary>
        /// Kategorien in hierarchischer Ordnung: ein ReportLevel lässt alle Kategorien bis
        /// einschliesslich seines Wertes durch.
        /// </summary>
        public enum eMessageCat : int
        {
            /// <summary>Daten vom Gerät (Messwerte, Ergebnisse).</summary>
            Data = 0,
            /// <summary>Ereignisse, die im laufenden Zyklus nicht behoben werden können.</summary>
            Exception = 1,
            /// <summary>Fehler, die das Messergebnis beeinflussen.</summary>
            Error = 2,
            /// <summary>Warnungen.</summary>
            Warning = 3,
            /// <summary>Zustandsmeldungen des Geräts.</summary>
            Status = 4,
            /// <summary>Informationen.</summary>
            Info = 5,
            /// <summary>Systemdiagnose (z. B. Kommunikation auf unterster Ebene).</summary>
            Debug = 6,
            /// <summary>Höchster Wert; als ReportLevel lässt er alles durch.</summary>
            All = 7,
        }

        /// <summary>
        /// Ein Fehler- bzw. Nachrichtencode mit Kategorie und Text.
        /// </summary>
        public class ErrorCode
        {
            private static int Cnt = 0;
            public string Text;
            public int Code = 0;
            public eMessageCat Cat;

            /// <summary>
            /// Explizite Nummer (Exceptions ab 100, Daten ab 1000).
            /// </summary>
            public ErrorCode(int cd, eMessageCat cat, string txt)
            {
                this.Text = txt;
                this.Code = cd;
                this.Cat = cat;
            }

            /// <summary>
            /// Nummer aus einem gemeinsamen Zähler in der Reihenfolge der Initialisierung.
            /// </summary>
            public ErrorCode(eMessageCat cat, string txt)
            {
                this.Text = txt;
                this.Code = Cnt;
                this.Cat = cat;
                Cnt++;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// An alle Abonnenten weitergereichte Nachricht.
        /// </summary>
        public struct Data
        {
            public eMessageCat Kat;
            public StateGroup State;
            public ErrorCode ErrorCode;
            public string Message;
            public Object[] Obj;
            public DateTime Time;

            public override string ToString()
            {
                return string.Format("{0}|{1}|{2}", ToCatName(this.Kat), this.ErrorCode.Text, this.Message);
            }
        }

        // Allgemeine Codes
        public static readonly ErrorCode Info = new ErrorCode(eMessageCat.Info, "");
        public static readonly ErrorCode InfoSys = new ErrorCode(eMessageCat.Debug, "");
        public static readonly ErrorCode InfoCalibData = new ErrorCode(eMessageCat.Info, "Calibration data");
        public static readonly ErrorCode Warning = new ErrorCode(eMessageCat.Warning, "");
        public static readonly ErrorCode Error = new ErrorCode(eMessageCat.Error, "");
        public static readonly ErrorCode ErrRespNotOk = new ErrorCode(eMessageCat.Error, "NotOk");
        public static readonly ErrorCode ErrRange = new ErrorCode(eMessageCat.Error, "Range");
        public static readonly ErrorCode ErrLogic = new ErrorCode(eMessageCat.Error, "Logic");
        public static readonly ErrorCode ErrEmergencyPressed = new ErrorCode(eMessageCat.Error, "Emergency Pressed");

        // Exceptions
        public static readonly ErrorCode Exception = new ErrorCode(100, eMessageCat.Exception, "");
        public static readonly ErrorCode ExcEmergencyPressed = new ErrorCode(102, eMessageCat.Exception, "Emergency Pressed");
        public static readonly ErrorCode ExcOvercurrent = new ErrorCode(103, eMessageCat.Exception, "Overcurrent");
        public static readonly ErrorCode ExcCommLost = new ErrorCode(104, eMessageCat.Exception, "Comm Lost");
        public static readonly ErrorCode ExcNoCalib = new ErrorCode(105, eMessageCat.Exception, "Calibration failed");
        public static readonly ErrorCode ExcCheckTrafoSetup = new ErrorCode(106, eMessageCat.Exception, "Check Trafo Setup");
        public static readonly ErrorCode ExcFATAL = new ErrorCode(107, eMessageCat.Exception, "FATAL");
        /// <summary>
        /// Vom Gerät gemeldeter Fehler; die Firmware zeigt ihn mit den Warnungen an.
        /// </summary>
        public static readonly ErrorCode ExcError = new ErrorCode(108, eMessageCat.Warning, "Error");

        // Daten
        public static readonly ErrorCode DataMissingConnection = new ErrorCode(1002, eMessageCat.Data, "Missing Connection");
        public static readonly ErrorCode DataLastResult = new ErrorCode(1003, eMessageCat.Data, "Last Result");
        public static readonly ErrorCode DataSafetySwitchPressed = new ErrorCode(1004, eMessageCat.Info, "Safety Switch Pressed");
        public static readonly ErrorCode DataKeyOn = new ErrorCode(1005, eMessageCat.Info, "Key On");

        /// <summary>
        /// Alle Kategorien bis einschliesslich ReportLevel werden weitergereicht.
        /// </summary>
        public eMessageCat ReportLevel = eMessageCat.All;

        private delMessageHandler EventDownStream;

        public event delMessageHandler MessageHandler
        {
            add { lock (this) { EventDownStream += value; } }
            remove { lock (this) { EventDownStream -= value; } }
        }

        public DCMessage()
        {
        }

        /// <summary>
        /// Kurzname einer Kategorie für Listen (z. B. "Error").
        /// </summary>
        public static string ToCatName(eMessageCat cat)
        {
            return cat.ToString();
        }

        /// <summary>
        /// Baut die Nachricht und reicht sie weiter. Texte mit {0} oder {1} werden formatiert,
        /// sonst werden die Parameter mit Komma angehängt.
        /// </summary>
        public void SendMessage(ErrorCode Err, eMessageCat cat, StateGroup state, params Object[] p)
        {
            delMessageHandler handler = EventDownStream;
            if (handler == null)
                return;

            if (cat <= this.ReportLevel)
            {
                Data msg = new Data();
                msg.State = state;
                msg.ErrorCode = Err;
                msg.Kat = cat;
                msg.Obj = p;
                msg.Time = DateTime.Now;

                string text = Err.Text ?? string.Empty;
                if (text.Contains("{0}") || text.Contains("{1}"))
                {
                    msg.Message = string.Format(text, p);
                }
                else
                {
                    string s = text;
                    try
                    {
                        foreach (Object o in p)
                            s += "," + o.ToString();
                    }
                    catch { }
                    msg.Message = s.TrimStart(new char[] { ',' });
                }
                handler(msg);
            }
        }
    }
}
