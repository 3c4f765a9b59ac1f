using System;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Settings;

/// <summary>
/// The settings the controls read (Config._config): a firmware sets them at start; the tests use
/// this minimal firmware configuration that is never loaded or saved.
/// </summary>
public class TestConfig : Config
{
    public static TestConfig Use()
    {
        var c = new TestConfig();
        _config = c;
        return c;
    }

    protected override string CONFIG_FILE { get { return "controls-test.cfg"; } }
    protected override string CONFIG_GROUP { get { return "TEST"; } }
    public override string GetLogFileName { get { return "controls-test.log"; } }
    public override string SerialNumber { get { return "000-001"; } }
    public override int iSerialNumber { get { return 1; } }
    public override Version GetApplicationVersion { get { return new Version(1, 0); } }
    public override bool IsEvalBoard { get { return false; } }
    public override LanguageDefinition[] GetAvailableLanguages() { return new LanguageDefinition[0]; }
    protected override void LoadConfiguration() { }
    protected override void SafeConfiguration() { }
    public override void ResetValuesApp() { }
    protected override void MakesVersionUpdates() { }
}

public static class Ui
{
    /// <summary>A click as the user makes it: the control's own OnClick raises its Click event.</summary>
    public static void Click(Control c)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
    }

    public static void Pump(Func<bool> cond, int ms = 5000)
    {
        int t = Environment.TickCount;
        while (!cond())
        {
            if (Environment.TickCount - t > ms) throw new TimeoutException();
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }
}
