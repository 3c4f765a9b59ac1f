/*
 * Shows a modal numeric keypad popup and returns what the user typed as text. One shared form
 * instance is built on first use. The static Input overloads load its text box with the starting
 * text, show it, read the box back and check the value as an integer or a float, then against a
 * sign rule or an inclusive range. After each error message the dialog is shown again, until the
 * value passes or the dialog result is Cancel. Keypad presses reach the keyboard handler, which
 * handles Enter, delete and the sign toggle itself; a carriage return typed in the text box or on
 * the form also confirms.
 */
using System;
using System.Collections.Generic;
using Resco.Controls.Keyboard;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Controls.SIPTR
{
    public class NumericInput : Peldetix.Library.CE.Forms.PopUpForm
    {

        #region Designer Fields

        /// <summary>
        /// Keypad docked at the bottom of the form; its only layout is built in InitializeComponent
        /// and its key-up event drives editing of textBox1.
        /// </summary>
        private Resco.Controls.Keyboard.CustomKeyboard customKeyboard1;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor1;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor2;
        private Resco.Controls.Keyboard.KeyDescriptor KD9;
        private Resco.Controls.Keyboard.KeyDescriptor KDC;
        private Resco.Controls.Keyboard.KeyDescriptor KD4;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor3;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor4;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor5;
        private Resco.Controls.Keyboard.KeyDescriptor KD2;
        private Resco.Controls.Keyboard.KeyDescriptor KD3;
        private Resco.Controls.Keyboard.KeyDescriptor KDDot;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor6;
        private Resco.Controls.Keyboard.KeyDescriptor KDEnter;
        /// <summary>
        /// Holds the value being edited; Input seeds it with the caller's text and reads the result
        /// back from it after every ShowDialog.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor33;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor34;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor35;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor36;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor37;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor38;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor39;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor40;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor41;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor42;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor43;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor44;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor45;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor7;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor8;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor9;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor10;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor11;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor12;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor13;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor14;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor15;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor16;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor17;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor18;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor19;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor20;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor21;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor22;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor23;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor24;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor25;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor26;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor27;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor28;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor29;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor30;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor31;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor32;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor61;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor62;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor63;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor64;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor65;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor66;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor67;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor68;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor69;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor70;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor71;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor72;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor73;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor74;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor75;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor46;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor47;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor48;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor49;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor50;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor51;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor52;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor53;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor54;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor55;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor56;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor57;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor58;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor59;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor60;
        /// <summary>
        /// keyDescriptor76 through keyDescriptor90 are the fifteen keys placed in the keyboard's
        /// layout, so changes meant to show on screen belong on these descriptors.
        /// </summary>
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor76;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor77;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor78;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor79;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor80;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor81;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor82;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor83;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor84;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor85;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor86;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor87;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor88;
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor89;
        /// <summary>
        /// The +/- key, keyed by the text "ChS"; Input shrinks its bounds to an empty rectangle to
        /// hide it when only positive values are allowed.
        /// </summary>
        private Resco.Controls.Keyboard.KeyDescriptor keyDescriptor90;
        #endregion



        /// <summary>
        /// Only defers to the base class; the controls are disposed through the form's normal
        /// control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 212x198 form with the text box on top and a 212x167 keypad below. The layout
        /// sets digits through Keys/KeyText, while C, ".", Enter and ChS read their value from the
        /// layout, so the handler tells them apart by KeyText.
        /// </summary>
        private void InitializeComponent()
        {
            Resco.Controls.Keyboard.Layout layout2 = new Resco.Controls.Keyboard.Layout();
            this.keyDescriptor61 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor62 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor63 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor64 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor65 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor66 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor67 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor68 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor69 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor70 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor71 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor72 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor73 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor74 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor75 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor33 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor34 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor35 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor36 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor37 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor38 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor39 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor40 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor41 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor42 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor43 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor44 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor45 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor1 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor2 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KD9 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KDC = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KD4 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor3 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor4 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor5 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KD2 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KD3 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KDDot = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor6 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.KDEnter = new Resco.Controls.Keyboard.KeyDescriptor();
            this.customKeyboard1 = new Resco.Controls.Keyboard.CustomKeyboard();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.keyDescriptor7 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor8 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor9 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor10 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor11 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor12 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor13 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor14 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor15 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor16 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor17 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor18 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor19 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor20 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor21 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor22 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor23 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor24 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor25 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor26 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor27 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor28 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor29 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor30 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor31 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor32 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor46 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor47 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor48 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor49 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor50 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor51 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor52 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor53 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor54 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor55 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor56 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor57 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor58 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor59 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor60 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor76 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor77 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor78 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor79 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor80 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor81 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor82 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor83 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor84 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor85 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor86 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor87 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor88 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor89 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.keyDescriptor90 = new Resco.Controls.Keyboard.KeyDescriptor();
            this.SuspendLayout();
            // 
            // keyDescriptor61
            // 
            this.keyDescriptor61.Bounds = new System.Drawing.Rectangle(0, 0, 50, 40);
            this.keyDescriptor61.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor61.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor61.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor61.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor61.KeyText = "D7";
            this.keyDescriptor61.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor61.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor61.Text = "7";
            this.keyDescriptor61.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor62
            // 
            this.keyDescriptor62.Bounds = new System.Drawing.Rectangle(52, 0, 50, 40);
            this.keyDescriptor62.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor62.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor62.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor62.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor62.KeyText = "D8";
            this.keyDescriptor62.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor62.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor62.Text = "8";
            this.keyDescriptor62.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor63
            // 
            this.keyDescriptor63.Bounds = new System.Drawing.Rectangle(104, 0, 50, 40);
            this.keyDescriptor63.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor63.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor63.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor63.Keys = System.Windows.Forms.Keys.D9;
            this.keyDescriptor63.KeyText = "D9";
            this.keyDescriptor63.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor63.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor63.Text = "9";
            this.keyDescriptor63.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor64
            // 
            this.keyDescriptor64.BorderColor = System.Drawing.Color.Brown;
            this.keyDescriptor64.Bounds = new System.Drawing.Rectangle(157, 0, 52, 83);
            this.keyDescriptor64.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor64.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor64.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor64.KeyText = "C";
            this.keyDescriptor64.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor64.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor64.Text = "C";
            this.keyDescriptor64.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor65
            // 
            this.keyDescriptor65.Bounds = new System.Drawing.Rectangle(0, 42, 50, 40);
            this.keyDescriptor65.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor65.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor65.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor65.Keys = System.Windows.Forms.Keys.D4;
            this.keyDescriptor65.KeyText = "D4";
            this.keyDescriptor65.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor65.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor65.Text = "4";
            this.keyDescriptor65.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor66
            // 
            this.keyDescriptor66.Bounds = new System.Drawing.Rectangle(52, 42, 50, 40);
            this.keyDescriptor66.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor66.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor66.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor66.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor66.KeyText = "D5";
            this.keyDescriptor66.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor66.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor66.Text = "5";
            this.keyDescriptor66.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor67
            // 
            this.keyDescriptor67.Bounds = new System.Drawing.Rectangle(104, 42, 50, 40);
            this.keyDescriptor67.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor67.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor67.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor67.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor67.KeyText = "D6";
            this.keyDescriptor67.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor67.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor67.Text = "6";
            this.keyDescriptor67.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor68
            // 
            this.keyDescriptor68.Bounds = new System.Drawing.Rectangle(0, 84, 50, 40);
            this.keyDescriptor68.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor68.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor68.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor68.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor68.KeyText = "D1";
            this.keyDescriptor68.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor68.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor68.Text = "1";
            this.keyDescriptor68.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor69
            // 
            this.keyDescriptor69.Bounds = new System.Drawing.Rectangle(52, 84, 50, 40);
            this.keyDescriptor69.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor69.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor69.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor69.Keys = System.Windows.Forms.Keys.D2;
            this.keyDescriptor69.KeyText = "D2";
            this.keyDescriptor69.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor69.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor69.Text = "2";
            this.keyDescriptor69.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor70
            // 
            this.keyDescriptor70.Bounds = new System.Drawing.Rectangle(104, 84, 50, 40);
            this.keyDescriptor70.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor70.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor70.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor70.Keys = System.Windows.Forms.Keys.D3;
            this.keyDescriptor70.KeyText = "D3";
            this.keyDescriptor70.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor70.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor70.Text = "3";
            this.keyDescriptor70.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor71
            // 
            this.keyDescriptor71.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor71.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor71.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor71.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor71.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor71.KeyText = ".";
            this.keyDescriptor71.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor71.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor71.Text = ".";
            this.keyDescriptor71.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor72
            // 
            this.keyDescriptor72.Bounds = new System.Drawing.Rectangle(0, 126, 50, 35);
            this.keyDescriptor72.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor72.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor72.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor72.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor72.KeyText = "D0";
            this.keyDescriptor72.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor72.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor72.Text = "0";
            this.keyDescriptor72.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor73
            // 
            this.keyDescriptor73.BorderColor = System.Drawing.Color.Green;
            this.keyDescriptor73.Bounds = new System.Drawing.Rectangle(156, 85, 53, 78);
            this.keyDescriptor73.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor73.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor73.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor73.KeyText = "Enter";
            this.keyDescriptor73.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor73.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor73.Text = "Enter";
            this.keyDescriptor73.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor74
            // 
            this.keyDescriptor74.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor74.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor74.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor74.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor74.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor74.KeyText = ".";
            this.keyDescriptor74.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor74.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor74.Text = ".";
            this.keyDescriptor74.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor75
            // 
            this.keyDescriptor75.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor75.Bounds = new System.Drawing.Rectangle(53, 126, 50, 35);
            this.keyDescriptor75.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor75.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor75.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor75.KeyText = "ChS";
            this.keyDescriptor75.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor75.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor75.Text = "+/-";
            this.keyDescriptor75.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor33
            // 
            this.keyDescriptor33.Bounds = new System.Drawing.Rectangle(0, 0, 50, 40);
            this.keyDescriptor33.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor33.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor33.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor33.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor33.KeyText = "D7";
            this.keyDescriptor33.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor33.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor33.Text = "7";
            this.keyDescriptor33.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor34
            // 
            this.keyDescriptor34.Bounds = new System.Drawing.Rectangle(52, 0, 50, 40);
            this.keyDescriptor34.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor34.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor34.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor34.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor34.KeyText = "D8";
            this.keyDescriptor34.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor34.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor34.Text = "8";
            this.keyDescriptor34.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor35
            // 
            this.keyDescriptor35.Bounds = new System.Drawing.Rectangle(104, 0, 50, 40);
            this.keyDescriptor35.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor35.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor35.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor35.Keys = System.Windows.Forms.Keys.D9;
            this.keyDescriptor35.KeyText = "D9";
            this.keyDescriptor35.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor35.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor35.Text = "9";
            this.keyDescriptor35.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor36
            // 
            this.keyDescriptor36.BorderColor = System.Drawing.Color.Brown;
            this.keyDescriptor36.Bounds = new System.Drawing.Rectangle(157, 0, 52, 83);
            this.keyDescriptor36.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor36.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor36.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor36.KeyText = "C";
            this.keyDescriptor36.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor36.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor36.Text = "C";
            this.keyDescriptor36.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor37
            // 
            this.keyDescriptor37.Bounds = new System.Drawing.Rectangle(0, 42, 50, 40);
            this.keyDescriptor37.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor37.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor37.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor37.Keys = System.Windows.Forms.Keys.D4;
            this.keyDescriptor37.KeyText = "D4";
            this.keyDescriptor37.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor37.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor37.Text = "4";
            this.keyDescriptor37.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor38
            // 
            this.keyDescriptor38.Bounds = new System.Drawing.Rectangle(52, 42, 50, 40);
            this.keyDescriptor38.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor38.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor38.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor38.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor38.KeyText = "D5";
            this.keyDescriptor38.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor38.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor38.Text = "5";
            this.keyDescriptor38.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor39
            // 
            this.keyDescriptor39.Bounds = new System.Drawing.Rectangle(104, 42, 50, 40);
            this.keyDescriptor39.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor39.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor39.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor39.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor39.KeyText = "D6";
            this.keyDescriptor39.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor39.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor39.Text = "6";
            this.keyDescriptor39.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor40
            // 
            this.keyDescriptor40.Bounds = new System.Drawing.Rectangle(0, 84, 50, 40);
            this.keyDescriptor40.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor40.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor40.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor40.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor40.KeyText = "D1";
            this.keyDescriptor40.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor40.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor40.Text = "1";
            this.keyDescriptor40.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor41
            // 
            this.keyDescriptor41.Bounds = new System.Drawing.Rectangle(52, 84, 50, 40);
            this.keyDescriptor41.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor41.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor41.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor41.Keys = System.Windows.Forms.Keys.D2;
            this.keyDescriptor41.KeyText = "D2";
            this.keyDescriptor41.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor41.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor41.Text = "2";
            this.keyDescriptor41.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor42
            // 
            this.keyDescriptor42.Bounds = new System.Drawing.Rectangle(104, 84, 50, 40);
            this.keyDescriptor42.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor42.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor42.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor42.Keys = System.Windows.Forms.Keys.D3;
            this.keyDescriptor42.KeyText = "D3";
            this.keyDescriptor42.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor42.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor42.Text = "3";
            this.keyDescriptor42.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor43
            // 
            this.keyDescriptor43.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor43.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor43.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor43.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor43.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor43.KeyText = ".";
            this.keyDescriptor43.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor43.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor43.Text = ".";
            this.keyDescriptor43.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor44
            // 
            this.keyDescriptor44.Bounds = new System.Drawing.Rectangle(0, 126, 102, 35);
            this.keyDescriptor44.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor44.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor44.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor44.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor44.KeyText = "D0";
            this.keyDescriptor44.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor44.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor44.Text = "0";
            this.keyDescriptor44.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor45
            // 
            this.keyDescriptor45.BorderColor = System.Drawing.Color.Green;
            this.keyDescriptor45.Bounds = new System.Drawing.Rectangle(156, 85, 53, 78);
            this.keyDescriptor45.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor45.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor45.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor45.KeyText = "Enter";
            this.keyDescriptor45.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor45.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor45.Text = "Enter";
            this.keyDescriptor45.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor1
            // 
            this.keyDescriptor1.Bounds = new System.Drawing.Rectangle(0, 0, 58, 48);
            this.keyDescriptor1.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor1.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor1.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor1.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor1.KeyText = "D7";
            this.keyDescriptor1.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor1.Name = "KD7";
            this.keyDescriptor1.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor1.Text = "7";
            this.keyDescriptor1.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor2
            // 
            this.keyDescriptor2.Bounds = new System.Drawing.Rectangle(60, 0, 58, 48);
            this.keyDescriptor2.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor2.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor2.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor2.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor2.KeyText = "D8";
            this.keyDescriptor2.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor2.Name = "KD8";
            this.keyDescriptor2.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor2.Text = "8";
            this.keyDescriptor2.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KD9
            // 
            this.KD9.Bounds = new System.Drawing.Rectangle(120, 0, 58, 48);
            this.KD9.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.KD9.ForeColor = System.Drawing.Color.White;
            this.KD9.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KD9.Keys = System.Windows.Forms.Keys.D9;
            this.KD9.KeyText = "D9";
            this.KD9.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.KD9.SelectedForeColor = System.Drawing.Color.White;
            this.KD9.Text = "9";
            this.KD9.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KDC
            // 
            this.KDC.BorderColor = System.Drawing.Color.Brown;
            this.KDC.Bounds = new System.Drawing.Rectangle(180, 0, 60, 98);
            this.KDC.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.KDC.ForeColor = System.Drawing.Color.White;
            this.KDC.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KDC.KeyText = "C";
            this.KDC.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.KDC.SelectedForeColor = System.Drawing.Color.White;
            this.KDC.Text = "C";
            this.KDC.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KD4
            // 
            this.KD4.Bounds = new System.Drawing.Rectangle(0, 50, 58, 48);
            this.KD4.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.KD4.ForeColor = System.Drawing.Color.White;
            this.KD4.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KD4.Keys = System.Windows.Forms.Keys.D4;
            this.KD4.KeyText = "D4";
            this.KD4.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.KD4.SelectedForeColor = System.Drawing.Color.White;
            this.KD4.Text = "4";
            this.KD4.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor3
            // 
            this.keyDescriptor3.Bounds = new System.Drawing.Rectangle(60, 50, 58, 48);
            this.keyDescriptor3.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor3.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor3.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor3.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor3.KeyText = "D5";
            this.keyDescriptor3.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor3.Name = "KD5";
            this.keyDescriptor3.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor3.Text = "5";
            this.keyDescriptor3.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor4
            // 
            this.keyDescriptor4.Bounds = new System.Drawing.Rectangle(120, 50, 58, 48);
            this.keyDescriptor4.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor4.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor4.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor4.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor4.KeyText = "D6";
            this.keyDescriptor4.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor4.Name = "KD6";
            this.keyDescriptor4.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor4.Text = "6";
            this.keyDescriptor4.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor5
            // 
            this.keyDescriptor5.Bounds = new System.Drawing.Rectangle(0, 100, 58, 48);
            this.keyDescriptor5.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor5.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor5.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor5.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor5.KeyText = "D1";
            this.keyDescriptor5.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor5.Name = "KD1";
            this.keyDescriptor5.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor5.Text = "1";
            this.keyDescriptor5.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KD2
            // 
            this.KD2.Bounds = new System.Drawing.Rectangle(60, 100, 58, 48);
            this.KD2.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.KD2.ForeColor = System.Drawing.Color.White;
            this.KD2.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KD2.Keys = System.Windows.Forms.Keys.D2;
            this.KD2.KeyText = "D2";
            this.KD2.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.KD2.SelectedForeColor = System.Drawing.Color.White;
            this.KD2.Text = "2";
            this.KD2.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KD3
            // 
            this.KD3.Bounds = new System.Drawing.Rectangle(120, 100, 58, 48);
            this.KD3.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.KD3.ForeColor = System.Drawing.Color.White;
            this.KD3.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KD3.Keys = System.Windows.Forms.Keys.D3;
            this.KD3.KeyText = "D3";
            this.KD3.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.KD3.SelectedForeColor = System.Drawing.Color.White;
            this.KD3.Text = "3";
            this.KD3.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KDDot
            // 
            this.KDDot.BorderColor = System.Drawing.Color.DimGray;
            this.KDDot.Bounds = new System.Drawing.Rectangle(120, 150, 58, 50);
            this.KDDot.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.KDDot.ForeColor = System.Drawing.Color.White;
            this.KDDot.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KDDot.KeyText = ".";
            this.KDDot.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.KDDot.SelectedForeColor = System.Drawing.Color.White;
            this.KDDot.Text = ".";
            this.KDDot.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor6
            // 
            this.keyDescriptor6.Bounds = new System.Drawing.Rectangle(0, 150, 118, 50);
            this.keyDescriptor6.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor6.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor6.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor6.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor6.KeyText = "D0";
            this.keyDescriptor6.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor6.Name = "KD0";
            this.keyDescriptor6.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor6.Text = "0";
            this.keyDescriptor6.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // KDEnter
            // 
            this.KDEnter.BorderColor = System.Drawing.Color.Green;
            this.KDEnter.Bounds = new System.Drawing.Rectangle(180, 100, 60, 100);
            this.KDEnter.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.KDEnter.ForeColor = System.Drawing.Color.White;
            this.KDEnter.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.KDEnter.KeyText = "Enter";
            this.KDEnter.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.KDEnter.SelectedForeColor = System.Drawing.Color.White;
            this.KDEnter.Text = "Enter";
            this.KDEnter.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // customKeyboard1
            // 
            this.customKeyboard1.BackColor = System.Drawing.Color.Silver;
            this.customKeyboard1.Dock = System.Windows.Forms.DockStyle.Bottom;
            layout2.Height = 167;
            layout2.KeyDescriptors.Add(this.keyDescriptor76);
            layout2.KeyDescriptors.Add(this.keyDescriptor77);
            layout2.KeyDescriptors.Add(this.keyDescriptor78);
            layout2.KeyDescriptors.Add(this.keyDescriptor79);
            layout2.KeyDescriptors.Add(this.keyDescriptor80);
            layout2.KeyDescriptors.Add(this.keyDescriptor81);
            layout2.KeyDescriptors.Add(this.keyDescriptor82);
            layout2.KeyDescriptors.Add(this.keyDescriptor83);
            layout2.KeyDescriptors.Add(this.keyDescriptor84);
            layout2.KeyDescriptors.Add(this.keyDescriptor85);
            layout2.KeyDescriptors.Add(this.keyDescriptor86);
            layout2.KeyDescriptors.Add(this.keyDescriptor87);
            layout2.KeyDescriptors.Add(this.keyDescriptor88);
            layout2.KeyDescriptors.Add(this.keyDescriptor89);
            layout2.KeyDescriptors.Add(this.keyDescriptor90);
            layout2.Name = "Layout1";
            layout2.UseSkin = Resco.Controls.Keyboard.SkinType.NoBorder;
            layout2.Width = 212;
            this.customKeyboard1.KeyboardLayouts.Add(layout2);
            this.customKeyboard1.Location = new System.Drawing.Point(0, 31);
            this.customKeyboard1.Name = "customKeyboard1";
            this.customKeyboard1.Size = new System.Drawing.Size(212, 167);
            this.customKeyboard1.TabIndex = 1;
            this.customKeyboard1.TabStop = false;
            this.customKeyboard1.KeyboardKeyUp += new Resco.Controls.Keyboard.KeyPressedEventHandler(this.customKeyboard1_KeyboardKeyUp);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(209, 23);
            this.textBox1.TabIndex = 2;
            // 
            // keyDescriptor7
            // 
            this.keyDescriptor7.Bounds = new System.Drawing.Rectangle(0, 0, 58, 48);
            this.keyDescriptor7.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor7.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor7.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor7.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor7.KeyText = "D7";
            this.keyDescriptor7.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor7.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor7.Text = "7";
            this.keyDescriptor7.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor8
            // 
            this.keyDescriptor8.Bounds = new System.Drawing.Rectangle(60, 0, 58, 48);
            this.keyDescriptor8.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor8.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor8.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor8.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor8.KeyText = "D8";
            this.keyDescriptor8.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor8.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor8.Text = "8";
            this.keyDescriptor8.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor9
            // 
            this.keyDescriptor9.Bounds = new System.Drawing.Rectangle(120, 0, 58, 48);
            this.keyDescriptor9.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor9.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor9.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor9.Keys = System.Windows.Forms.Keys.D9;
            this.keyDescriptor9.KeyText = "D9";
            this.keyDescriptor9.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor9.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor9.Text = "9";
            this.keyDescriptor9.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor10
            // 
            this.keyDescriptor10.BorderColor = System.Drawing.Color.Brown;
            this.keyDescriptor10.Bounds = new System.Drawing.Rectangle(180, 0, 60, 98);
            this.keyDescriptor10.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor10.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor10.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor10.KeyText = "C";
            this.keyDescriptor10.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor10.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor10.Text = "C";
            this.keyDescriptor10.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor11
            // 
            this.keyDescriptor11.Bounds = new System.Drawing.Rectangle(0, 50, 58, 48);
            this.keyDescriptor11.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor11.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor11.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor11.Keys = System.Windows.Forms.Keys.D4;
            this.keyDescriptor11.KeyText = "D4";
            this.keyDescriptor11.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor11.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor11.Text = "4";
            this.keyDescriptor11.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor12
            // 
            this.keyDescriptor12.Bounds = new System.Drawing.Rectangle(60, 50, 58, 48);
            this.keyDescriptor12.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor12.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor12.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor12.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor12.KeyText = "D5";
            this.keyDescriptor12.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor12.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor12.Text = "5";
            this.keyDescriptor12.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor13
            // 
            this.keyDescriptor13.Bounds = new System.Drawing.Rectangle(120, 50, 58, 48);
            this.keyDescriptor13.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor13.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor13.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor13.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor13.KeyText = "D6";
            this.keyDescriptor13.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor13.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor13.Text = "6";
            this.keyDescriptor13.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor14
            // 
            this.keyDescriptor14.Bounds = new System.Drawing.Rectangle(0, 100, 58, 48);
            this.keyDescriptor14.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor14.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor14.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor14.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor14.KeyText = "D1";
            this.keyDescriptor14.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor14.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor14.Text = "1";
            this.keyDescriptor14.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor15
            // 
            this.keyDescriptor15.Bounds = new System.Drawing.Rectangle(60, 100, 58, 48);
            this.keyDescriptor15.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor15.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor15.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor15.Keys = System.Windows.Forms.Keys.D2;
            this.keyDescriptor15.KeyText = "D2";
            this.keyDescriptor15.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor15.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor15.Text = "2";
            this.keyDescriptor15.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor16
            // 
            this.keyDescriptor16.Bounds = new System.Drawing.Rectangle(120, 100, 58, 48);
            this.keyDescriptor16.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor16.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor16.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor16.Keys = System.Windows.Forms.Keys.D3;
            this.keyDescriptor16.KeyText = "D3";
            this.keyDescriptor16.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor16.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor16.Text = "3";
            this.keyDescriptor16.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor17
            // 
            this.keyDescriptor17.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor17.Bounds = new System.Drawing.Rectangle(120, 150, 58, 50);
            this.keyDescriptor17.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor17.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor17.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor17.KeyText = ".";
            this.keyDescriptor17.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor17.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor17.Text = ".";
            this.keyDescriptor17.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor18
            // 
            this.keyDescriptor18.Bounds = new System.Drawing.Rectangle(0, 150, 118, 50);
            this.keyDescriptor18.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor18.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor18.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor18.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor18.KeyText = "D0";
            this.keyDescriptor18.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor18.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor18.Text = "0";
            this.keyDescriptor18.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor19
            // 
            this.keyDescriptor19.BorderColor = System.Drawing.Color.Green;
            this.keyDescriptor19.Bounds = new System.Drawing.Rectangle(180, 100, 60, 100);
            this.keyDescriptor19.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor19.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor19.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor19.KeyText = "Enter";
            this.keyDescriptor19.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor19.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor19.Text = "Enter";
            this.keyDescriptor19.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor20
            // 
            this.keyDescriptor20.Bounds = new System.Drawing.Rectangle(0, 0, 50, 40);
            this.keyDescriptor20.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor20.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor20.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor20.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor20.KeyText = "D7";
            this.keyDescriptor20.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor20.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor20.Text = "7";
            this.keyDescriptor20.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor21
            // 
            this.keyDescriptor21.Bounds = new System.Drawing.Rectangle(52, 0, 50, 40);
            this.keyDescriptor21.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor21.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor21.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor21.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor21.KeyText = "D8";
            this.keyDescriptor21.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor21.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor21.Text = "8";
            this.keyDescriptor21.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor22
            // 
            this.keyDescriptor22.Bounds = new System.Drawing.Rectangle(120, 0, 58, 48);
            this.keyDescriptor22.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor22.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor22.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor22.Keys = System.Windows.Forms.Keys.D9;
            this.keyDescriptor22.KeyText = "D9";
            this.keyDescriptor22.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor22.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor22.Text = "9";
            this.keyDescriptor22.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor23
            // 
            this.keyDescriptor23.BorderColor = System.Drawing.Color.Brown;
            this.keyDescriptor23.Bounds = new System.Drawing.Rectangle(180, 0, 60, 98);
            this.keyDescriptor23.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor23.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor23.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor23.KeyText = "C";
            this.keyDescriptor23.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor23.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor23.Text = "C";
            this.keyDescriptor23.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor24
            // 
            this.keyDescriptor24.Bounds = new System.Drawing.Rectangle(0, 50, 58, 48);
            this.keyDescriptor24.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor24.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor24.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor24.Keys = System.Windows.Forms.Keys.D4;
            this.keyDescriptor24.KeyText = "D4";
            this.keyDescriptor24.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor24.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor24.Text = "4";
            this.keyDescriptor24.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor25
            // 
            this.keyDescriptor25.Bounds = new System.Drawing.Rectangle(60, 50, 58, 48);
            this.keyDescriptor25.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor25.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor25.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor25.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor25.KeyText = "D5";
            this.keyDescriptor25.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor25.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor25.Text = "5";
            this.keyDescriptor25.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor26
            // 
            this.keyDescriptor26.Bounds = new System.Drawing.Rectangle(120, 50, 58, 48);
            this.keyDescriptor26.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor26.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor26.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor26.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor26.KeyText = "D6";
            this.keyDescriptor26.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor26.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor26.Text = "6";
            this.keyDescriptor26.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor27
            // 
            this.keyDescriptor27.Bounds = new System.Drawing.Rectangle(0, 100, 58, 48);
            this.keyDescriptor27.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor27.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor27.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor27.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor27.KeyText = "D1";
            this.keyDescriptor27.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor27.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor27.Text = "1";
            this.keyDescriptor27.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor28
            // 
            this.keyDescriptor28.Bounds = new System.Drawing.Rectangle(60, 100, 58, 48);
            this.keyDescriptor28.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor28.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor28.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor28.Keys = System.Windows.Forms.Keys.D2;
            this.keyDescriptor28.KeyText = "D2";
            this.keyDescriptor28.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor28.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor28.Text = "2";
            this.keyDescriptor28.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor29
            // 
            this.keyDescriptor29.Bounds = new System.Drawing.Rectangle(120, 100, 58, 48);
            this.keyDescriptor29.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor29.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor29.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor29.Keys = System.Windows.Forms.Keys.D3;
            this.keyDescriptor29.KeyText = "D3";
            this.keyDescriptor29.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor29.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor29.Text = "3";
            this.keyDescriptor29.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor30
            // 
            this.keyDescriptor30.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor30.Bounds = new System.Drawing.Rectangle(120, 150, 58, 50);
            this.keyDescriptor30.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor30.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor30.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor30.KeyText = ".";
            this.keyDescriptor30.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor30.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor30.Text = ".";
            this.keyDescriptor30.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor31
            // 
            this.keyDescriptor31.Bounds = new System.Drawing.Rectangle(0, 150, 118, 50);
            this.keyDescriptor31.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor31.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor31.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor31.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor31.KeyText = "D0";
            this.keyDescriptor31.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor31.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor31.Text = "0";
            this.keyDescriptor31.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor32
            // 
            this.keyDescriptor32.BorderColor = System.Drawing.Color.Green;
            this.keyDescriptor32.Bounds = new System.Drawing.Rectangle(180, 100, 60, 100);
            this.keyDescriptor32.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor32.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor32.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor32.KeyText = "Enter";
            this.keyDescriptor32.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor32.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor32.Text = "Enter";
            this.keyDescriptor32.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor46
            // 
            this.keyDescriptor46.Bounds = new System.Drawing.Rectangle(0, 0, 50, 40);
            this.keyDescriptor46.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor46.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor46.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor46.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor46.KeyText = "D7";
            this.keyDescriptor46.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor46.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor46.Text = "7";
            this.keyDescriptor46.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor47
            // 
            this.keyDescriptor47.Bounds = new System.Drawing.Rectangle(52, 0, 50, 40);
            this.keyDescriptor47.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor47.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor47.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor47.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor47.KeyText = "D8";
            this.keyDescriptor47.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor47.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor47.Text = "8";
            this.keyDescriptor47.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor48
            // 
            this.keyDescriptor48.Bounds = new System.Drawing.Rectangle(104, 0, 50, 40);
            this.keyDescriptor48.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor48.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor48.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor48.Keys = System.Windows.Forms.Keys.D9;
            this.keyDescriptor48.KeyText = "D9";
            this.keyDescriptor48.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor48.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor48.Text = "9";
            this.keyDescriptor48.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor49
            // 
            this.keyDescriptor49.BorderColor = System.Drawing.Color.Brown;
            this.keyDescriptor49.Bounds = new System.Drawing.Rectangle(157, 0, 52, 83);
            this.keyDescriptor49.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor49.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor49.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor49.KeyText = "C";
            this.keyDescriptor49.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor49.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor49.Text = "C";
            this.keyDescriptor49.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor50
            // 
            this.keyDescriptor50.Bounds = new System.Drawing.Rectangle(0, 42, 50, 40);
            this.keyDescriptor50.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor50.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor50.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor50.Keys = System.Windows.Forms.Keys.D4;
            this.keyDescriptor50.KeyText = "D4";
            this.keyDescriptor50.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor50.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor50.Text = "4";
            this.keyDescriptor50.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor51
            // 
            this.keyDescriptor51.Bounds = new System.Drawing.Rectangle(52, 42, 50, 40);
            this.keyDescriptor51.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor51.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor51.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor51.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor51.KeyText = "D5";
            this.keyDescriptor51.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor51.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor51.Text = "5";
            this.keyDescriptor51.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor52
            // 
            this.keyDescriptor52.Bounds = new System.Drawing.Rectangle(104, 42, 50, 40);
            this.keyDescriptor52.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor52.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor52.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor52.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor52.KeyText = "D6";
            this.keyDescriptor52.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor52.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor52.Text = "6";
            this.keyDescriptor52.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor53
            // 
            this.keyDescriptor53.Bounds = new System.Drawing.Rectangle(0, 84, 50, 40);
            this.keyDescriptor53.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor53.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor53.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor53.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor53.KeyText = "D1";
            this.keyDescriptor53.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor53.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor53.Text = "1";
            this.keyDescriptor53.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor54
            // 
            this.keyDescriptor54.Bounds = new System.Drawing.Rectangle(52, 84, 50, 40);
            this.keyDescriptor54.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor54.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor54.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor54.Keys = System.Windows.Forms.Keys.D2;
            this.keyDescriptor54.KeyText = "D2";
            this.keyDescriptor54.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor54.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor54.Text = "2";
            this.keyDescriptor54.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor55
            // 
            this.keyDescriptor55.Bounds = new System.Drawing.Rectangle(104, 84, 50, 40);
            this.keyDescriptor55.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor55.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor55.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor55.Keys = System.Windows.Forms.Keys.D3;
            this.keyDescriptor55.KeyText = "D3";
            this.keyDescriptor55.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor55.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor55.Text = "3";
            this.keyDescriptor55.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor56
            // 
            this.keyDescriptor56.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor56.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor56.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor56.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor56.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor56.KeyText = ".";
            this.keyDescriptor56.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor56.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor56.Text = ".";
            this.keyDescriptor56.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor57
            // 
            this.keyDescriptor57.Bounds = new System.Drawing.Rectangle(0, 126, 50, 35);
            this.keyDescriptor57.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor57.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor57.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor57.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor57.KeyText = "D0";
            this.keyDescriptor57.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor57.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor57.Text = "0";
            this.keyDescriptor57.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor58
            // 
            this.keyDescriptor58.BorderColor = System.Drawing.Color.Green;
            this.keyDescriptor58.Bounds = new System.Drawing.Rectangle(156, 85, 53, 78);
            this.keyDescriptor58.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor58.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor58.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor58.KeyText = "Enter";
            this.keyDescriptor58.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor58.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor58.Text = "Enter";
            this.keyDescriptor58.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor59
            // 
            this.keyDescriptor59.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor59.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor59.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor59.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor59.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor59.KeyText = ".";
            this.keyDescriptor59.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor59.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor59.Text = ".";
            this.keyDescriptor59.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor60
            // 
            this.keyDescriptor60.Bounds = new System.Drawing.Rectangle(53, 126, 48, 36);
            this.keyDescriptor60.Font = new System.Drawing.Font("Tahoma", 10F);
            this.keyDescriptor60.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor60.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor60.Name = "KeyDescriptor15";
            this.keyDescriptor60.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor76
            // 
            this.keyDescriptor76.Bounds = new System.Drawing.Rectangle(0, 0, 50, 40);
            this.keyDescriptor76.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor76.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor76.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor76.Keys = System.Windows.Forms.Keys.D7;
            this.keyDescriptor76.KeyText = "D7";
            this.keyDescriptor76.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor76.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor76.Text = "7";
            this.keyDescriptor76.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor77
            // 
            this.keyDescriptor77.Bounds = new System.Drawing.Rectangle(52, 0, 50, 40);
            this.keyDescriptor77.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor77.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor77.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor77.Keys = System.Windows.Forms.Keys.D8;
            this.keyDescriptor77.KeyText = "D8";
            this.keyDescriptor77.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor77.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor77.Text = "8";
            this.keyDescriptor77.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor78
            // 
            this.keyDescriptor78.Bounds = new System.Drawing.Rectangle(104, 0, 50, 40);
            this.keyDescriptor78.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor78.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor78.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor78.Keys = System.Windows.Forms.Keys.D9;
            this.keyDescriptor78.KeyText = "D9";
            this.keyDescriptor78.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor78.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor78.Text = "9";
            this.keyDescriptor78.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor79
            // 
            this.keyDescriptor79.BorderColor = System.Drawing.Color.Brown;
            this.keyDescriptor79.Bounds = new System.Drawing.Rectangle(157, 0, 52, 83);
            this.keyDescriptor79.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor79.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor79.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightCoral, System.Drawing.Color.Brown, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor79.KeyText = "C";
            this.keyDescriptor79.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor79.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor79.Text = "C";
            this.keyDescriptor79.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor80
            // 
            this.keyDescriptor80.Bounds = new System.Drawing.Rectangle(0, 42, 50, 40);
            this.keyDescriptor80.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor80.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor80.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor80.Keys = System.Windows.Forms.Keys.D4;
            this.keyDescriptor80.KeyText = "D4";
            this.keyDescriptor80.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor80.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor80.Text = "4";
            this.keyDescriptor80.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor81
            // 
            this.keyDescriptor81.Bounds = new System.Drawing.Rectangle(52, 42, 50, 40);
            this.keyDescriptor81.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor81.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor81.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor81.Keys = System.Windows.Forms.Keys.D5;
            this.keyDescriptor81.KeyText = "D5";
            this.keyDescriptor81.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor81.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor81.Text = "5";
            this.keyDescriptor81.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor82
            // 
            this.keyDescriptor82.Bounds = new System.Drawing.Rectangle(104, 42, 50, 40);
            this.keyDescriptor82.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor82.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor82.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor82.Keys = System.Windows.Forms.Keys.D6;
            this.keyDescriptor82.KeyText = "D6";
            this.keyDescriptor82.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor82.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor82.Text = "6";
            this.keyDescriptor82.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor83
            // 
            this.keyDescriptor83.Bounds = new System.Drawing.Rectangle(0, 84, 50, 40);
            this.keyDescriptor83.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor83.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor83.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor83.Keys = System.Windows.Forms.Keys.D1;
            this.keyDescriptor83.KeyText = "D1";
            this.keyDescriptor83.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor83.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor83.Text = "1";
            this.keyDescriptor83.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor84
            // 
            this.keyDescriptor84.Bounds = new System.Drawing.Rectangle(52, 84, 50, 40);
            this.keyDescriptor84.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor84.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor84.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor84.Keys = System.Windows.Forms.Keys.D2;
            this.keyDescriptor84.KeyText = "D2";
            this.keyDescriptor84.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor84.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor84.Text = "2";
            this.keyDescriptor84.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor85
            // 
            this.keyDescriptor85.Bounds = new System.Drawing.Rectangle(104, 84, 50, 40);
            this.keyDescriptor85.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor85.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor85.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor85.Keys = System.Windows.Forms.Keys.D3;
            this.keyDescriptor85.KeyText = "D3";
            this.keyDescriptor85.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor85.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor85.Text = "3";
            this.keyDescriptor85.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor86
            // 
            this.keyDescriptor86.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor86.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor86.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor86.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor86.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor86.KeyText = ".";
            this.keyDescriptor86.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor86.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor86.Text = ".";
            this.keyDescriptor86.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor87
            // 
            this.keyDescriptor87.Bounds = new System.Drawing.Rectangle(0, 126, 50, 35);
            this.keyDescriptor87.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor87.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor87.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gray, System.Drawing.Color.Black, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor87.Keys = System.Windows.Forms.Keys.D0;
            this.keyDescriptor87.KeyText = "D0";
            this.keyDescriptor87.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor87.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor87.Text = "0";
            this.keyDescriptor87.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor88
            // 
            this.keyDescriptor88.BorderColor = System.Drawing.Color.Green;
            this.keyDescriptor88.Bounds = new System.Drawing.Rectangle(156, 85, 53, 78);
            this.keyDescriptor88.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor88.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor88.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.DarkGreen, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor88.KeyText = "Enter";
            this.keyDescriptor88.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor88.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor88.Text = "Enter";
            this.keyDescriptor88.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor89
            // 
            this.keyDescriptor89.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor89.Bounds = new System.Drawing.Rectangle(105, 126, 48, 36);
            this.keyDescriptor89.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor89.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor89.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor89.KeyText = ".";
            this.keyDescriptor89.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor89.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor89.Text = ".";
            this.keyDescriptor89.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // keyDescriptor90
            // 
            this.keyDescriptor90.BorderColor = System.Drawing.Color.DimGray;
            this.keyDescriptor90.Bounds = new System.Drawing.Rectangle(53, 126, 50, 35);
            this.keyDescriptor90.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor90.ForeColor = System.Drawing.Color.White;
            this.keyDescriptor90.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.Gainsboro, System.Drawing.Color.DimGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor90.KeyText = "ChS";
            this.keyDescriptor90.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyboardLayout;
            this.keyDescriptor90.Name = "KPosNeg";
            this.keyDescriptor90.SelectedForeColor = System.Drawing.Color.White;
            this.keyDescriptor90.Text = "+/-";
            this.keyDescriptor90.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
            // 
            // NumericInput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(212, 198);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.customKeyboard1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NumericInput";
            this.StartPosition = Peldetix.Library.CE.Forms.PopUpForm.eStartPosition.CenterScreen;
            this.Text = "Numeric Input";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #region Constuctor
        /// <summary>
        /// Private so that instances come only from CreateInstance or Input, which keep one shared
        /// form in _this.
        /// </summary>
        private NumericInput()
        {
            InitializeComponent();

            // When a base board is active, every key's gradient start and end color is passed
            // through its SetNewColor, so the keys follow that board's color scheme.
            Peldetix.Library.CE.BaseBoards.IBaseBoard abaseBoard = Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard;

            if (abaseBoard != null)
            {
                foreach (Layout kl in customKeyboard1.KeyboardLayouts)
                {

                    foreach (KeyDescriptor k in kl.KeyDescriptors)
                    {
                        k.GradientBackColor.StartColor = abaseBoard.SetNewColor(k.GradientBackColor.StartColor);
                        k.GradientBackColor.EndColor = abaseBoard.SetNewColor(k.GradientBackColor.EndColor);
                    }

                }


            }



            // Saves the designer bounds of the +/- key before any call can hide it, so Input can
            // put the key back on later calls.
            BoundsKeyNegPos = this.keyDescriptor90.Bounds;
            // Hooked to both the text box and the form so that Enter from a hardware keyboard
            // confirms the dialog whichever of the two has focus.
            textBox1.KeyPress += new KeyPressEventHandler(this.Event_KeyPress);
            this.KeyPress += new KeyPressEventHandler(this.Event_KeyPress);


        }
        #endregion

        private void Event_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is carriage return; setting DialogResult on a form shown with
            // ShowDialog ends the modal loop with OK.
            if (e.KeyChar == System.Convert.ToChar(13))
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Creates the shared form on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static NumericInput CreateInstance()
        {
            if (_this == null)
            {
                _this = new NumericInput();
            }
            return _this;
        }


        /// <summary>
        /// Calls the next overload with ForceInteger false and PosNeg mode, so the range check runs
        /// with limits float.MinValue to float.MaxValue.
        /// </summary>
        public static string Input(string title, string text)
        {
        return Input(title, text, false, SipEnums.eNegPos.PosNeg);
        }

        /// <summary>
        /// Uses PosNeg mode because the limits are only checked in that mode; under Pos or Neg the
        /// full overload ignores them.
        /// </summary>
        public static string Input(string title, string text, float LowerLimit, float UpperLimit)
        {
            return Input(title, text, false, SipEnums.eNegPos.PosNeg, LowerLimit, UpperLimit);
        }

        public static string Input(string title, string text, bool ForceInteger, SipEnums.eNegPos PosNeg)
        {
            return Input(title, text, ForceInteger, PosNeg, float.MinValue, float.MaxValue);
        }

        public static string Input(string title, string text, bool ForceInteger, SipEnums.eNegPos PosNeg, float LowerLimit, float UpperLimit)
        {
            return Input(title, text, ForceInteger, PosNeg, LowerLimit, UpperLimit, false);
        }

        /// <summary>
        /// Returns the accepted text, the original text on cancel or on any exception, or an empty
        /// string when AcceptEmpty is true and nothing usable was typed.
        /// </summary>
        public static string Input(string title, string text, bool ForceInteger, SipEnums.eNegPos PosNeg, float LowerLimit, float UpperLimit, bool AcceptEmpty)
        {
            try
            {
                if (_this == null)
                {
                    _this = new NumericInput();
                }
                // SelectAll means the first keypad press replaces the starting value instead of
                // adding to it.
                _this.textBox1.Text = text;
                _this.textBox1.SelectAll();
                _this.Text = title;
                _this.ForceInteger = ForceInteger;

                // The form is shared, so the +/- key is restored first; otherwise an earlier Pos
                // call would leave it hidden for every later call.
                _this.keyDescriptor90.Bounds = BoundsKeyNegPos;

                if (PosNeg == SipEnums.eNegPos.Pos)
                    _this.keyDescriptor90.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
                string temp = text;
                bool cont = true;
                do
                {
                    // The form is hidden again after ShowDialog returns, and textBox1 keeps the
                    // rejected text, so after an error the user sees and fixes the same input.
                    _this.ShowDialog();
                    _this.Hide();
                    temp = _this.textBox1.Text;

                    if (_this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel returns the caller's text unchanged, not the edited text.
                        return text;
                    }

                    // An empty box or a bare "-" counts as no value. With AcceptEmpty false it
                    // becomes "0" and is then checked like any other input, so in Pos mode "-"
                    // gives "0", which passes.
                    if (string.IsNullOrEmpty(temp) || (temp == "-"))
                    {
                        if (AcceptEmpty != false)
                        {
                            return string.Empty;
                        }
                        temp = "0";
                    }

                    if (ForceInteger)
                    {
                        try
                        {
                            // Only used to test parsing: "3.5" throws, the error is shown, cont
                            // becomes false and the loop shows the dialog again.
                            System.Convert.ToInt32(temp);
                            cont = true;
                        }
                        catch
                        {
                            cont = false;
                            Peldetix.Library.CE.Forms.MessageBox2.Show(Peldetix.Library.CE.Res.LibCERes.Status_Error, Peldetix.Library.CE.Res.LibCERes.SIPNumeric_NoInt, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        try
                        {
                            System.Convert.ToSingle(temp);
                            cont = true;
                        }
                        catch
                        {
                            cont = false;
                            Peldetix.Library.CE.Forms.MessageBox2.Show(Peldetix.Library.CE.Res.LibCERes.Status_Error, Peldetix.Library.CE.Res.LibCERes.SIPNumeric_NoFloat, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }

                    // The sign check runs only after the value has parsed; zero is accepted in
                    // both Pos and Neg mode, because the tests are strictly below or above zero.
                    if ((PosNeg != SipEnums.eNegPos.PosNeg) && (cont != false))
                    {
                        float f;


                        // Chooses the positive or negative wording that is put into the shared
                        // sign error message.
                        string msg = (PosNeg == SipEnums.eNegPos.Pos ? Peldetix.Library.CE.Res.LibCERes.SIPNumeric_Positive : Peldetix.Library.CE.Res.LibCERes.SIPNumeric_Negative);

                        f = System.Convert.ToSingle(temp);
                        // Example: "-2" in Pos mode gives f = -2, which is below 0, so the value
                        // is rejected and the dialog appears again.
                        if ((PosNeg == SipEnums.eNegPos.Pos) && (f < 0))
                        {
                            cont = false;
                        }
                        if ((PosNeg == SipEnums.eNegPos.Neg) && (f > 0))
                        {
                            cont = false;
                        }

                        if (cont != true)
                        {
                            Peldetix.Library.CE.Forms.MessageBox2.Show(Peldetix.Library.CE.Res.LibCERes.Status_Error, string.Format(Peldetix.Library.CE.Res.LibCERes.SIPNumeric_PositiveNegativeError, msg), System.Windows.Forms.MessageBoxButtons.OK);
                        }

                    }
                    else if (PosNeg == SipEnums.eNegPos.PosNeg)
                    {

                        if (cont)
                        {
                            float f = System.Convert.ToSingle(temp);
                            // The bounds are inclusive. With limits 0 and 100, "100" passes and
                            // "150" is rejected, and the message lists both limits.
                            if ((f < LowerLimit) || (f > UpperLimit))
                            {
                                cont = false;
                            }

                            if (cont != true)
                            {
                                Peldetix.Library.CE.Forms.MessageBox2.Show(Peldetix.Library.CE.Res.LibCERes.Status_Error, string.Format(Peldetix.Library.CE.Res.LibCERes.SIPNumeric_OutOfRangeError, LowerLimit, UpperLimit), System.Windows.Forms.MessageBoxButtons.OK);
                            }
                        }

                    }
                } while (cont != true);

                // The value is valid here; temp is returned exactly as typed, not reformatted.
                _this.Hide();
                return temp;
            }
            catch (Exception ex)
            {
                // Any failure during setup, display or validation is shown to the user and the
                // caller gets its original text back.
                Peldetix.Library.CE.Forms.MessageBox2.Show(Peldetix.Library.CE.Res.LibCERes.Status_Error, ex.Message, System.Windows.Forms.MessageBoxButtons.OK);

                return text;
            }
        }

        /// <summary>
        /// Keys are told apart by KeyText. Digit keys are not handled here; only Enter, C, ChS and,
        /// for integer input, "." are.
        /// </summary>
        private void customKeyboard1_KeyboardKeyUp(object sender, KeyPressedEventArgs e)
        {
            if (e.Key.KeyText.Equals("Enter"))
            {
                e.Handled = true;
                // Sets OK before Close so that Input's check of DialogResult sees a confirm rather
                // than a cancel.
                DialogResult = DialogResult.OK;
                this.Close();

            }
            else if (e.Key.KeyText.Equals("C"))
            {
                try
                {
                    Int32 selectionStart = textBox1.SelectionStart;

                    // With no selection, C removes the last character whatever the caret position:
                    // "123" with the caret at 3 becomes "12" with the caret at 2.
                    if (string.IsNullOrEmpty(textBox1.SelectedText))
                    {
                        // On an empty box Substring gets length -1 and throws; the empty catch
                        // below swallows it, so C on an empty box does nothing.
                        textBox1.Text = textBox1.Text.Substring(0, textBox1.Text.Length - 1);
                        textBox1.SelectionStart = selectionStart - 1;
                    }
                    else
                    {
                        // With a selection, C deletes only the selected characters and leaves the
                        // caret at the start of the removed span.
                        textBox1.Text = textBox1.Text.Remove(textBox1.SelectionStart, textBox1.SelectionLength);
                        textBox1.SelectionStart = selectionStart;
                    }
                }
                catch
                {
                }

                e.Handled = true;

            }
            else if (e.Key.KeyText.Equals("ChS"))
            {
                try
                {
                    int cursorPos = textBox1.SelectionStart;
                    int cursorLen = textBox1.SelectionLength;

                    // Toggles a leading minus sign. "-12" with the caret at 3 becomes "12" with
                    // the caret at 2, and "12" with the caret at 1 becomes "-12" with the caret at
                    // 2, keeping it on the same digit.
                    if (textBox1.Text.Length > 0 && textBox1.Text[0] == SignNeg)
                    {
                        // Replace removes every minus sign in the text, not only the leading one.
                        textBox1.Text = textBox1.Text.Replace(SignNeg.ToString(), string.Empty);
                        textBox1.SelectionStart = cursorPos == 0 ? 1 : cursorPos - 1;
                    }
                    else
                    {
                        textBox1.Text = SignNeg + textBox1.Text;
                        textBox1.SelectionStart = cursorPos + 1;
                    }
                    // Puts back the previous selection length so a selected range stays selected
                    // after the shift.
                    textBox1.SelectionLength = cursorLen;
                }
                catch
                {
                }
                e.Handled = true;
            }
            else if (ForceInteger && e.Key.KeyText.Equals("."))
            {
                // The dot key is consumed here only when ForceInteger is set; otherwise it goes on
                // to the keyboard like a digit.
                e.Handled = true;
            }


        }

        private const char SignPos = '+';
        /// <summary>
        /// The character the ChS key adds or removes at the start of the text.
        /// </summary>
        private const char SignNeg = '-';

        /// <summary>
        /// The single shared form; ForceInteger and the +/- key bounds persist on it between calls,
        /// which is why Input resets both on every call.
        /// </summary>
        private static NumericInput _this = null;
        /// <summary>
        /// Set by Input on each call and read by the keyboard handler to block the dot key.
        /// </summary>
        public bool ForceInteger;
        /// <summary>
        /// Static copy of the +/- key's designer bounds, filled in by the constructor and used by
        /// Input to restore the key.
        /// </summary>
        private static System.Drawing.Rectangle BoundsKeyNegPos = new System.Drawing.Rectangle(0, 0, 0, 0);

    }
}
