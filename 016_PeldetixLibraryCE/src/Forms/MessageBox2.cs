/*
 * Offers a modal message dialog with one to three buttons through static methods, which all drive
 * one shared form, mbx, created when the class is first used. Show sets the title and text through
 * Update and chooses captions and visibility for the left, centre and right buttons from the
 * MessageBoxButtons value. It stores that value for the click handlers, positions the visible
 * buttons and blocks in ShowDialog. Each click handler turns its button into a DialogResult
 * according to the stored value. When a RedirectMessage handler is attached nothing is shown, and
 * while a dialog is open further Show calls return OK at once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using Peldetix.Library.CE.Res;


namespace Peldetix.Library.CE.Forms
{
    /// <summary>
    /// CF MessageBox with more than one  button! Hurra!
    /// </summary>
    public class MessageBox2 : System.Windows.Forms.Form
    {
        #region variables/properties
        /// <summary>
        /// Signature of RedirectMessage handlers, which receive the title and message that Show
        /// would have displayed.
        /// </summary>
        public delegate void delRedirectedMessage(string Title, string Message);
        /// <summary>
        /// Eventhandler for redirecting the messages. f.e. to a log window
        /// </summary>
        public static event delRedirectedMessage RedirectMessage;	// RedirectMessage Variable for other DLLs

        /// <summary>
        /// Returns the single shared form that every static method works on.
        /// </summary>
        static public MessageBox2 GetInstance
        {
            get 
            {
                return mbx;
            }
        }

        /// <summary>
        /// Created by the static initializer, so the form exists before any static member is used.
        /// Every call reuses it, including the DialogResult left by the previous dialog.
        /// </summary>
        static MessageBox2 mbx = new MessageBox2();
        
        /// <summary>
        /// Default captions from the library resources. Init replaces them, and Show copies them
        /// onto the buttons each time it runs.
        /// </summary>
        static string _TextBtnOk = LibCERes.MB_btnOK;
        static string _TextBtnCancel = LibCERes.MB_btnCancel;
        static string _TextBtnYes = LibCERes.MB_btnYes;
        static string _TextBtnNo = LibCERes.MB_btnNo;
        static string _TextBtnRetry = LibCERes.MB_btnRetry;
        static string _TextBtnIgnore = LibCERes.MB_btnIgnore;
        static string _TextBtnAbort = LibCERes.MB_btnAbort;

        /// <summary>
        /// Checkvariable for Is a MessageBox active? (only applicable for the MessageBoxes from this class!)
        /// </summary>
        public static bool isActive { private set; get; }

        /// <summary>
        /// MessageBox2 distance between the buttons
        /// </summary>
        private const int BtnDistance = 10;

        /// <summary>
        /// private Variable for getting the message from the outside.
        /// </summary>
        public static string ActualMessage {private set; get; }
        /// <summary>
        /// Init the Messagebox with different text.
        /// </summary>
        /// <param name="_btnOk"></param>
        /// <param name="_btnCancel"></param>
        /// <param name="_btnYes"></param>
        /// <param name="_btnNo"></param>
        /// <param name="_btnRetry"></param>
        /// <param name="_btnIgnore"></param>
        /// <param name="_btnAbort"></param>
        #endregion

        #region Public Methods
        public static void Init(string _btnOk, string _btnCancel, string _btnYes,
            string _btnNo, string _btnRetry, string _btnIgnore, string _btnAbort)
        {
            // Changes only the stored captions; buttons on an open dialog keep their text until
            // the next Show.
            _TextBtnOk = _btnOk;
            _TextBtnCancel = _btnCancel;
            _TextBtnYes = _btnYes;
            _TextBtnNo = _btnNo;
            _TextBtnRetry = _btnRetry;
            _TextBtnIgnore = _btnIgnore;
            _TextBtnAbort = _btnAbort;
        }

        /// <summary>
        /// Updates only the Message Section!
        /// </summary>
        /// <param name="Message">The new Message</param>
        public static void Update(string Message)
        {
            // ActualMessage keeps the text as passed in. The displayed copy has each two-character
            // backslash-r backslash-n sequence turned into a real line break. A message shorter
            // than 50 characters is prefixed with a line break, so "Done" appears below an empty
            // line. Because it works on the shared form, Update can change the text of a dialog
            // that is already open.
            ActualMessage = Message;
            Message = Message.Replace("\\r\\n", "\r\n");
            if (Message.Length < 50)
                mbx.textBox1.Text = "\r\n" + Message;
            else
                mbx.textBox1.Text = Message;

            mbx.textBox1.SelectionStart = 0;
        }

        /// <summary>
        /// Show the Messagetext and the buttons!
        /// </summary>
        /// <param name="Title">Window Title</param>
        /// <param name="Message">Information Message</param>
        /// <param name="msgBoxButtons">Show Buttons</param>
        /// <returns></returns>
        public static DialogResult Show(string Title, string Message, MessageBoxButtons msgBoxButtons)
        {
            // An attached handler replaces the dialog: the call returns OK without showing
            // anything, whatever buttons were requested.
            if (RedirectMessage != null)
            {
                RedirectMessage(Title, Message);
                return DialogResult.OK;
            }

            // Calls made while the shared form is showing are not queued; they return OK
            // immediately.
            if (isActive)
                return DialogResult.OK;

            // Stored in a static field so that the click handlers, which run later on the form,
            // know what result each button stands for.
            _msgBoxButtons = msgBoxButtons;

            mbx.Text = Title;
            Update(Message);


            switch (msgBoxButtons)
            {
                // Any value not listed falls back to a single centred OK button.
                case MessageBoxButtons.OK:
                default:
                    mbx.btnCenter.Text = _TextBtnOk;
                    btnLeftVisible = false; btnCenterVisible = true; btnRightVisible = false;
                    break;
                case MessageBoxButtons.OKCancel:
                    mbx.btnLeft.Text = _TextBtnOk;
                    mbx.btnRight.Text = _TextBtnCancel;
                    btnLeftVisible = true; btnCenterVisible = false; btnRightVisible = true;
                    break;
                case MessageBoxButtons.YesNo:
                    mbx.btnLeft.Text = _TextBtnYes;
                    mbx.btnRight.Text = _TextBtnNo;
                    btnLeftVisible = true; btnCenterVisible = false; btnRightVisible = true;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    mbx.btnLeft.Text = _TextBtnYes;
                    mbx.btnCenter.Text = _TextBtnNo;
                    mbx.btnRight.Text = _TextBtnCancel;
                    btnLeftVisible = true; btnCenterVisible = true; btnRightVisible = true;
                    break;
                case MessageBoxButtons.RetryCancel:
                    mbx.btnLeft.Text = _TextBtnRetry;
                    mbx.btnRight.Text = _TextBtnCancel;
                    btnLeftVisible = true; btnCenterVisible = false; btnRightVisible = true;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    mbx.btnLeft.Text = _TextBtnAbort;
                    mbx.btnCenter.Text = _TextBtnRetry;
                    mbx.btnRight.Text = _TextBtnIgnore;
                    btnLeftVisible = true; btnCenterVisible = true; btnRightVisible = true;
                    break;
            }

            mbx.btnLeft.Visible = btnLeftVisible;
            mbx.btnCenter.Visible = btnCenterVisible;
            mbx.btnRight.Visible = btnRightVisible;

            // Must come after the visibility flags are set, because setButtonPosition reads them
            // to choose the three-button or two-button layout.
            setButtonPosition();

            // isActive is true only while ShowDialog blocks. Afterwards DialogResult holds
            // whatever a click, a key or Cancel set before the form closed.
            isActive = true;
            mbx.ShowDialog();
            isActive = false;

            Cursor.Current = Cursors.Default;
            return mbx.DialogResult;
        }

        /// <summary>
        /// With the centre button visible, it is centred and the side buttons sit BtnDistance
        /// outside it. Otherwise the two side buttons are centred on the quarter and three-quarter
        /// marks. On a form 240 wide with 57-wide buttons, that puts the centre at 92, left at 25
        /// and right at 159, or, without a centre button, left at 32 and right at 152.
        /// </summary>
        private static void setButtonPosition()
        {
            if (btnCenterVisible)
            {
                mbx.btnCenter.Left = mbx.Width / 2 - mbx.btnCenter.Width / 2;
                mbx.btnLeft.Left = mbx.btnCenter.Left - mbx.btnLeft.Width - BtnDistance;
                mbx.btnRight.Left = mbx.btnCenter.Right + BtnDistance;
            }
            else
            {
                mbx.btnLeft.Left = (mbx.Width / 4) - (mbx.btnLeft.Width / 2);
                mbx.btnRight.Left = (mbx.Width / 4) * 3 - (mbx.btnRight.Width / 2);
            }
        }

        /// <summary>
        /// Show a OK information message
        /// </summary>
        /// <param name="Message">The message</param>
        /// <returns>OK!</returns>
        public static DialogResult Show(string Message)
        {
            return Show("", Message, MessageBoxButtons.OK);
        }

        /// <summary>
        /// OK-Meldung mit Titel.
        /// </summary>
        public static DialogResult Show(string Title, string Message)
        {
            return Show(Title, Message, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Set the Button Text
        /// </summary>
        /// <param name="left"></param>
        /// <param name="center"></param>
        /// <param name="right"></param>
        public static void SetButtonText(string left, string center, string right)
        {
            // A null or empty argument leaves that caption unchanged. Show overwrites the captions
            // of the buttons it uses, so for those buttons this only has an effect when called
            // after Show has set them up.
            if (!String.IsNullOrEmpty(left))
                mbx.btnLeft.Text = left;
            if (!String.IsNullOrEmpty(center))
                mbx.btnCenter.Text = center;
            if (!String.IsNullOrEmpty(right))
                mbx.btnRight.Text = right;
        }

        public static void Cancel()
        {
            // Can be called from another thread: such calls are marshalled with Invoke and
            // re-enter this method on the form's thread. There, setting DialogResult to Cancel
            // closes the modal dialog.
            if (mbx.InvokeRequired)
            {
                mbx.Invoke((Action)delegate { MessageBox2.Cancel(); });
            }
            else
            {
                mbx.DialogResult = DialogResult.Cancel;
            }
        }

        
        #endregion
        #region Private Methods

        static bool btnLeftVisible;
        static bool btnCenterVisible;
        static bool btnRightVisible;
        static MessageBoxButtons _msgBoxButtons;

        /// <summary>
        /// Maps the left button to OK, Abort, Retry or Yes, depending on the stored button set. For
        /// MessageBoxButtons.OK the left button is hidden, so no case is needed.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            switch (_msgBoxButtons)
            {
                case MessageBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.OK;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Abort;
                    break;
                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.Retry;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.Yes;
                    break;
                case MessageBoxButtons.YesNo:
                    this.DialogResult = DialogResult.Yes;
                    break;
            }
            this.Close();
        }

        /// <summary>
        /// Only the OK, AbortRetryIgnore and YesNoCancel sets show the centre button, and each has
        /// a case here.
        /// </summary>
        private void btnCenter_Click(object sender, EventArgs e)
        {
            switch (_msgBoxButtons)
            {
                case MessageBoxButtons.OK:
                    this.DialogResult = DialogResult.OK;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Retry;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.No;
                    break;
            }
            this.Close();
        }

        private void btnRight_Click(object sender, EventArgs e)
        {
            switch (_msgBoxButtons)
            {
                case MessageBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Ignore;
                    break;
                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;
                case MessageBoxButtons.YesNo:
                    this.DialogResult = DialogResult.No;
                    break;
            }
            this.Close();
        }

  
        public MessageBox2()
        {
            InitializeComponent();

            // Centres the form on a 320 by 240 area using its designer size.
            this.Location = new Point((320-this.Size.Width)/2, (240-this.Size.Height)/2);
            // The same key handler is attached to the form and to each button, because a focused
            // button receives the key events itself.
            KeyDown += new System.Windows.Forms.KeyEventHandler(btnCenter_KeyDown);
            btnCenter.KeyDown += new System.Windows.Forms.KeyEventHandler(btnCenter_KeyDown);
            btnLeft.KeyDown += new System.Windows.Forms.KeyEventHandler(btnCenter_KeyDown);
            btnRight.KeyDown += new System.Windows.Forms.KeyEventHandler(btnCenter_KeyDown);
            btnCenter.Focus();
        }

        /// <summary>
        /// Keys apply regardless of which buttons are shown: Escape gives Cancel, Enter OK, Y Yes
        /// and N No. Setting DialogResult closes the modal form, so pressing Y on an OK-only dialog
        /// returns Yes.
        /// </summary>
        void btnCenter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
            if (e.KeyCode == Keys.Enter)
                DialogResult = DialogResult.OK;
            if (e.KeyCode == Keys.Y)
                DialogResult = DialogResult.Yes;
            if (e.KeyCode == Keys.N)
                DialogResult = DialogResult.No;
        }



        
        
        

        /// <summary>
        /// Releases the designer components container, then lets the base class dispose the form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Vom Windows Form Designer generierter Code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnCenter;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLeft = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnCenter = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnLeft
            // 
            this.btnLeft.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnLeft.Location = new System.Drawing.Point(5, 64);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(57, 25);
            this.btnLeft.TabIndex = 0;
            this.btnLeft.Text = "Ok";
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btnRight
            // 
            this.btnRight.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnRight.Location = new System.Drawing.Point(176, 64);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(57, 25);
            this.btnRight.TabIndex = 1;
            this.btnRight.Text = "Cancel";
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // textBox1
            // 
            this.textBox1.AcceptsReturn = true;
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(0, 3);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(235, 51);
            this.textBox1.TabIndex = 5;
            this.textBox1.TabStop = false;
            this.textBox1.Text = "Z1\r\nZ2\r\nZ3";
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnCenter
            // 
            this.btnCenter.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnCenter.Location = new System.Drawing.Point(90, 64);
            this.btnCenter.Name = "btnCenter";
            this.btnCenter.Size = new System.Drawing.Size(57, 25);
            this.btnCenter.TabIndex = 6;
            this.btnCenter.Text = "Ok";
            this.btnCenter.Click += new System.EventHandler(this.btnCenter_Click);
            // 
            // MessageBox2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 95);
            this.ControlBox = false;
            this.Controls.Add(this.btnCenter);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnLeft);
            this.Name = "MessageBox2";
            this.Text = "Message Box";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
