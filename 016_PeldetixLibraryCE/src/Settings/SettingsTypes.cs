using System;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Settings
{
    /// <summary>
    /// Wird ausgelöst, wenn sich der Wert einer Einstellung ändert.
    /// </summary>
    public delegate void delOnChange(Cfg sender);

    /// <summary>
    /// Wird bei jeder Zuweisung an eine Einstellung aufgerufen (auch ohne Änderung).
    /// </summary>
    public delegate void delUpdate();

    /// <summary>
    /// Aktion eines Service-Codes ohne Parameter.
    /// </summary>
    public delegate DialogResult dlgExec();

    /// <summary>
    /// Aktion eines Service-Codes mit Parametern (ServiceCodeItem.Objs).
    /// </summary>
    public delegate DialogResult dlgExecP(params object[] p);

    /// <summary>
    /// Berechtigungsstufe eines Service-Codes, von der höchsten (Secret) zur niedrigsten (Public).
    /// ServiceCodeBase.GetInfo listet eine Stufe und alle Stufen mit grösserem Wert.
    /// </summary>
    public enum SCLevel
    {
        Secret = 0,
        Factory,
        System,
        Service,
        Superuser,
        User,
        Level1,
        Base,
        Low,
        VeryLow,
        Minimal,
        Operator,
        Public
    }
}
