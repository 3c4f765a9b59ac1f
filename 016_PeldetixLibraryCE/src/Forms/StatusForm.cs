/*
 * Non-modal status window that shows a title, a message and an optional abort button, sizing and
 * centring itself on the screen. Show sets the content and displays or hides the form; UpdateShow
 * replaces only the message. Pressing abort raises AbortPressed and sets Status to Abort, which
 * callers poll while working.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Peldetix.Library.CE;

namespace Peldetix.Library.CE.Forms
{
	/// <summary>
	/// Zusammenfassung für StatusForm.
	/// </summary>
	public class StatusForm : Form
	{
		#region private members

		public enum DialogStatus { Normal, Abort, Cancel = Abort, Break = Abort };

		private DialogStatus _status = DialogStatus.Normal;

		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Button btnAbort;
		private bool _AbortAllowed = false;

		private const int _StandardHeight = 95;
		private const int _BarHeight = 24;
		/// <summary>
		/// Static, so the text passed to the string constructor or to Init applies to every
		/// StatusForm created afterwards.
		/// </summary>
		private static string _TextBtnAbort = Res.LibCERes.MB_btnAbort;


		public DialogStatus Status { get { return _status; } }
		public bool HideForm = false;

		#endregion

		public StatusForm(string TextAbortButton) : this()
		{
			_TextBtnAbort = TextAbortButton;
		}

		public StatusForm(bool Hide) : this()
		{
			this.HideForm = Hide;
		}

		public StatusForm()
		{
			InitializeComponent();
		}

		[Obsolete("nicht mehr verwenden")]
		public static void Init(string _btnAbort)
		{
			_TextBtnAbort = _btnAbort;
		}

		#region Size

		/// <summary>
		/// With abort the full 95 pixels; without it, 24 for an empty message or 95 minus the
		/// button height, e.g. 70 for a 25-pixel button.
		/// </summary>
		private void SetHeight()
		{
			if (_AbortAllowed)
			{
				Height = _StandardHeight;
			}
			else
			{
				if (lblMsg.Text.Length < 1)
				{
					Height = _BarHeight;
				}
				else
				{
					Height = _StandardHeight - btnAbort.Height;
				}

			}

		}

		private void SetWidth()
		{
			Size s = MeasureString(Text, this.Font);
			Size sl = MeasureString(lblMsg.Text, lblMsg.Font);
			//Width auf größere Breite von Titel und label setzen
			Width = (s.Width > sl.Width) ? s.Width : sl.Width;
			// Adds a 30-pixel margin to the wider of title and message, with 200 as the minimum
			// width.
			Width += 30;

			if (Width < 200)
			{
				Width = 200;
			}

			Left = (WinCE.ScreenWidth / 2) - (Width / 2);
			// Vertical centring uses the fixed 95 height, not the current one.
			Top = (WinCE.ScreenHeight / 2) - (95 / 2);

			btnAbort.Left = (Width / 2) - (btnAbort.Width / 2);
		}

		public static Size MeasureString(string Text, Font Font)
		{
			// A 1x1 bitmap only supplies a Graphics object for measuring; sizes are rounded to
			// whole pixels.
			Bitmap bmp = new Bitmap(1, 1);
			Graphics g = Graphics.FromImage(bmp);

			SizeF s = g.MeasureString(Text, Font);
			Size r = new Size(Convert.ToInt32(s.Width), Convert.ToInt32(s.Height));
			g.Dispose();
			g = null;
			return r;
		}

		#endregion

		#region Zugriffsmethoden

		public void Show(string title, string msg, bool AllowAbort)
		{
			_AbortAllowed = AllowAbort;

			this.Text = title;
			lblMsg.Text = msg;
			btnAbort.Visible = AllowAbort;
			btnAbort.Text = _TextBtnAbort;

			//Größe korrigieren
			SetWidth();
			SetHeight();

			// and show form
			if (HideForm)
			{
				Hide();
			}
			else
			{
				Show();
			}
			// Update repaints at once so the form appears even while the caller keeps the UI
			// thread busy.
			Update();
		}

		public void UpdateShow(string msg)
		{
			lblMsg.Text = msg;

			//Größe korrigieren
			SetHeight();
			SetWidth();
			Update();
		}

		[Obsolete()]
		public void Update(string s)
		{
			UpdateShow(s);
		}

		#endregion

		#region Events

		public EventHandler AbortPressed = null;

		/// <summary>
		/// Nothing shown resets Status, so after one press it stays Abort for the life of the form.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			if (AbortPressed != null)
			{
				AbortPressed(sender, e);
			}

			// Abort in der ProcessingForm abfangen
			_status = DialogStatus.Abort;
		}

		#endregion

		#region Vom Windows Form-Designer generierter Code

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMsg = new System.Windows.Forms.Label();
			this.btnAbort = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblMsg.Location = new System.Drawing.Point(0, 12);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(166, 21);
			this.lblMsg.Text = "label1";
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAbort.Location = new System.Drawing.Point(48, 37);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new System.Drawing.Size(72, 25);
			this.btnAbort.TabIndex = 0;
			this.btnAbort.Text = "Abort";
			this.btnAbort.Click += new System.EventHandler(this.button1_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(166, 70);
			this.ControlBox = false;
			this.Controls.Add(this.lblMsg);
			this.Controls.Add(this.btnAbort);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StatusForm";
			this.Text = "Status";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		#endregion

		#endregion
	}
}
