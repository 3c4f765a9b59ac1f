/*
 * Shows a small, fixed-size, topmost dialog that reads a value from the device through the WR50
 * helpers and displays it in a disabled text box labelled Version. When the form loads,
 * SetupGetLDU sends command byte 'L' with the payload "v1\r" and then waits for the reply. The
 * text box is filled only when that reply ends with the terminator response. The Exit button
 * closes the form, and the button property setters keep each Click handler attached to whichever
 * button instance is currently assigned.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WR50.config;

[DesignerGenerated()]
internal class FrmSetupLDU : System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components;

    [System.Diagnostics.DebuggerNonUserCode()]
    public FrmSetupLDU()
    {
        // The Load handler is subscribed before InitializeComponent, so the device query runs only
        // once the form is shown and its controls exist.
        Load += Form5_Load;
        InitializeComponent();
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool Disposing)
    {
        // components is assigned nowhere in this class, so the null check skips disposal when
        // nothing was ever assigned.
        if (Disposing && components is not null)
        {
            components.Dispose();
        }

        base.Dispose(Disposing);
    }

    [System.Runtime.CompilerServices.AccessedThroughProperty("Command3")]
    private System.Windows.Forms.Button _Command3;

    public virtual Button Command3
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Command3;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [System.Diagnostics.DebuggerNonUserCode()]
        set
        {
            // Detaching from the old button before storing the new one keeps Command3_Click wired
            // to exactly one button, so reassigning the property never leaves a handler on a
            // replaced control.
            EventHandler handler = Command3_Click;
            if (_Command3 is not null)
            {
                _Command3.Click -= handler;
            }

            _Command3 = value;
            if (_Command3 is not null)
            {
                _Command3.Click += handler;
            }
        }
    }

    [System.Runtime.CompilerServices.AccessedThroughProperty("Text1")]
    private System.Windows.Forms.TextBox _Text1;

    public virtual TextBox Text1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Text1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [System.Diagnostics.DebuggerNonUserCode()]
        set
        {
            _Text1 = value;
        }
    }

    [System.Runtime.CompilerServices.AccessedThroughProperty("Command1")]
    private System.Windows.Forms.Button _Command1;

    public virtual Button Command1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Command1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [System.Diagnostics.DebuggerNonUserCode()]
        set
        {
            // Same rewiring as Command3: the handler moves from the old button to the new one, or
            // is dropped when the property is set to null.
            EventHandler handler = Command1_Click;
            if (_Command1 is not null)
            {
                _Command1.Click -= handler;
            }

            _Command1 = value;
            if (_Command1 is not null)
            {
                _Command1.Click += handler;
            }
        }
    }

    [System.Runtime.CompilerServices.AccessedThroughProperty("_Label1_0")]
    private System.Windows.Forms.Label __Label1_0;

    public virtual Label _Label1_0
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_0;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [System.Diagnostics.DebuggerNonUserCode()]
        set
        {
            __Label1_0 = value;
        }
    }

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        Command3 = new System.Windows.Forms.Button();
        Text1 = new System.Windows.Forms.TextBox();
        Command1 = new System.Windows.Forms.Button();
        _Label1_0 = new System.Windows.Forms.Label();
        SuspendLayout();
        Command3.Location = new System.Drawing.Point(63, 32);
        Command3.Name = "Command3";
        Command3.Size = new System.Drawing.Size(41, 25);
        Command3.TabIndex = 3;
        Command3.Text = "Ask";
        Text1.AcceptsReturn = true;
        Text1.Enabled = false;
        Text1.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Regular);
        Text1.Location = new System.Drawing.Point(63, 8);
        Text1.MaxLength = 0;
        Text1.Name = "Text1";
        Text1.Size = new System.Drawing.Size(98, 19);
        Text1.TabIndex = 2;
        Text1.Text = "Text1";
        Command1.Location = new System.Drawing.Point(120, 32);
        Command1.Name = "Command1";
        Command1.Size = new System.Drawing.Size(41, 25);
        Command1.TabIndex = 0;
        Command1.Text = "Exit";
        _Label1_0.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Regular);
        _Label1_0.Location = new System.Drawing.Point(3, 12);
        _Label1_0.Name = "_Label1_0";
        _Label1_0.Size = new System.Drawing.Size(58, 17);
        _Label1_0.Text = "Version";
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        ClientSize = new System.Drawing.Size(171, 69);
        Controls.Add(Command3);
        Controls.Add(Text1);
        Controls.Add(Command1);
        Controls.Add(_Label1_0);
        Location = new System.Drawing.Point(100, 50);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmSetupLDU";
        Text = "Setup LDU";
        TopMost = true;
        ResumeLayout(false);
    }

    private void Command1_Click(object eventSender, EventArgs eventArgs)
    {
        Close();
    }

    public void SetupGetLDU()
    {
        string recDat = "";
        // Clearing first means a failed read leaves the box empty rather than showing an earlier
        // value or the designer text "Text1".
        Text1.Text = "";

        // 'L' converts to byte 76, the command code passed to SendCmd along with a payload that
        // ends in a carriage return.
        byte cmd = Convert.ToByte('L');
        var tx_data = "v1\r";
        bool event_flag = true;
        WR50.SendCmd(ref cmd, ref tx_data, ref event_flag);

        // event_flag is passed by ref, so it is reset to true before the read in case SendCmd
        // changed it.
        event_flag = true;
        WR50.GALDAVIK_Responds galdavik_resp = WR50.RecData(ref recDat, ref event_flag);
        // Only a terminator response counts as a complete reply; any other result leaves the box
        // cleared.
        if (galdavik_resp == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            Text1.Text = recDat;
        }

    }

    public void SetupSetLDU()
    {
        byte xbeep = 0;
        WR50.GALDAVIK_Responds galdavik_resp = default;
        Form1 argfrm = My.MyProject.Forms.Form1;
        xbeep = 0;
        // xbeep records whether galdavik_resp differs from GALDAVIK_Ok, and the Beep call below
        // acts on it.
        if (galdavik_resp != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
        {
            xbeep = 1;
        }

        if (xbeep != 0)
            Interaction.Beep();
        argfrm = null;
    }

    private void Command2_Click()
    {
        // Setting first and reading afterwards makes the text box show the device value as it
        // stands after the set.
        SetupSetLDU();
        SetupGetLDU();
    }

    private void Form5_Load(object eventSender, EventArgs eventArgs)
    {
        SetupGetLDU();
    }

    private void Command3_Click(object sender, EventArgs e)
    {
    }
}
