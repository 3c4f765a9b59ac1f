using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Answers the modal windows (message boxes, dialogs) a UI action opens: each one is recorded
/// with its text and closed with the given result, so the action runs on.
/// </summary>
sealed class ModalWindows : IDisposable
{
    readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
    readonly HashSet<Form> known = new HashSet<Form>();
    readonly Func<Form, DialogResult> answer;

    /// <summary>
    /// Each window is handed to the action, which works it (fills fields, clicks) and closes it.
    /// </summary>
    public ModalWindows(Action<Form> work)
        : this(f => { work(f); return f.DialogResult; })
    {
    }

    public ModalWindows(Func<Form, DialogResult> answer)
    {
        this.answer = answer;
        foreach (Form f in Application.OpenForms) known.Add(f);
        timer.Tick += delegate
        {
            foreach (Form f in new List<Form>(Forms()))
            {
                if (known.Contains(f) || !f.Visible || !f.Modal)
                    continue;
                known.Add(f);
                Seen.Add(f);
                Texts.Add(f.Text + ": " + AllText(f));
                // Worked from the window's message loop, not from this tick, so a window the work
                // opens in turn is answered by the next ticks.
                Form form = f;
                form.BeginInvoke((MethodInvoker)delegate
                {
                    // A failing answer is kept for Dispose and closes the window, so the action
                    // does not wait on it for ever.
                    DialogResult result;
                    try
                    {
                        result = this.answer(form);
                    }
                    catch (Exception ex)
                    {
                        Errors.Add(ex);
                        result = DialogResult.Cancel;
                    }
                    if (form.Modal && form.Visible)
                        form.DialogResult = result == DialogResult.None ? DialogResult.Cancel : result;
                });
            }
        };
        timer.Start();
    }

    public ModalWindows(DialogResult result)
        : this(f => result)
    {
    }

    public List<Form> Seen { get; } = new List<Form>();

    public List<string> Texts { get; } = new List<string>();

    public List<Exception> Errors { get; } = new List<Exception>();

    static IEnumerable<Form> Forms()
    {
        foreach (Form f in Application.OpenForms) yield return f;
    }

    public static string AllText(Control c)
    {
        string text = c.Text;
        foreach (Control child in c.Controls) text += " | " + AllText(child);
        return text;
    }

    public void Dispose()
    {
        timer.Stop();
        timer.Dispose();
        if (Errors.Count > 0)
            throw new AggregateException("A modal window's answer failed", Errors);
    }
}

static class Ui
{
    public static T Field<T>(object owner, string name)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null)
                return (T)f.GetValue(owner);
        }
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    public static object Call(object owner, string name, params object[] args)
    {
        MethodInfo m = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        try
        {
            return m.Invoke(owner, args);
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    /// <summary>Lets the form's queued events (Load, timers, invokes) run.</summary>
    public static void Pump(int milliseconds = 200)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }
}
