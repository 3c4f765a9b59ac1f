/*
 * Sets position, size, colours, font and output text for each on-screen keyboard key, across
 * letter, digit and symbol layouts.
 */
#region Using Directives

using System.Net.Sockets;
using System.Windows.Forms;
using Resco.Controls.Keyboard;
using Microsoft.Win32;
using Peldetix.Library.CE.Forms;
using Peldetix.DataAdapter;

#endregion

namespace Peldetix.Library.CE.Controls.SIPTR
{
    public partial class TextInput : PopUpForm
    {

        /// <summary>
        /// Rows sit at y 0, 40, 80 and 120; Space keys emit Keys.Space, while every other key emits
        /// its KeyText.
        /// </summary>
        void InitializeComponentPart2()
        {
            // 
            // keyDescriptor362
            // 
            this.keyDescriptor362.Text = "N";
            this.keyDescriptor362.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor363
            // 
            this.keyDescriptor363.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor363.Bounds = new System.Drawing.Rectangle(167, 80, 24, 40);
            this.keyDescriptor363.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor363.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor363.KeyText = "M";
            this.keyDescriptor363.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor363.Text = "M";
            this.keyDescriptor363.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor364
            // 
            this.keyDescriptor364.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor364.Bounds = new System.Drawing.Rectangle(191, 80, 48, 40);
            this.keyDescriptor364.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor364.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor364.KeyText = "Backspace";
            this.keyDescriptor364.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor364.Text = "Backspace";
            this.keyDescriptor364.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor365
            // 
            this.keyDescriptor365.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor365.Bounds = new System.Drawing.Rectangle(0, 120, 46, 32);
            this.keyDescriptor365.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor365.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor365.KeyText = "Shift";
            this.keyDescriptor365.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor365.Text = "Shift";
            this.keyDescriptor365.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor366
            // 
            this.keyDescriptor366.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor366.Bounds = new System.Drawing.Rectangle(70, 120, 97, 32);
            this.keyDescriptor366.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor366.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor366.Keys = System.Windows.Forms.Keys.Space;
            this.keyDescriptor366.KeyText = "Space";
            this.keyDescriptor366.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.Key;
            this.keyDescriptor366.Text = "Space";
            this.keyDescriptor366.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor367
            // 
            this.keyDescriptor367.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor367.Bounds = new System.Drawing.Rectangle(191, 120, 48, 32);
            this.keyDescriptor367.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor367.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor367.KeyText = "Enter";
            this.keyDescriptor367.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor367.Text = "Enter";
            this.keyDescriptor367.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor368
            // 
            this.keyDescriptor368.Bounds = new System.Drawing.Rectangle(0, 80, 22, 40);
            this.keyDescriptor368.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor368.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor368.KeyText = "SChar";
            this.keyDescriptor368.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor368.Text = "SChar";
            this.keyDescriptor368.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor369
            // 
            this.keyDescriptor369.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor369.Bounds = new System.Drawing.Rectangle(0, 0, 22, 40);
            this.keyDescriptor369.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor369.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor369.KeyText = "Q";
            this.keyDescriptor369.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor369.Text = "Q";
            this.keyDescriptor369.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor370
            // 
            this.keyDescriptor370.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor370.Bounds = new System.Drawing.Rectangle(22, 0, 24, 40);
            this.keyDescriptor370.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor370.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor370.KeyText = "W";
            this.keyDescriptor370.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor370.Text = "W";
            this.keyDescriptor370.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor371
            // 
            this.keyDescriptor371.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor371.Bounds = new System.Drawing.Rectangle(46, 0, 24, 40);
            this.keyDescriptor371.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor371.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor371.KeyText = "E";
            this.keyDescriptor371.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor371.Text = "E";
            this.keyDescriptor371.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor372
            // 
            this.keyDescriptor372.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor372.Bounds = new System.Drawing.Rectangle(70, 0, 24, 40);
            this.keyDescriptor372.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor372.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor372.KeyText = "R";
            this.keyDescriptor372.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor372.Text = "R";
            this.keyDescriptor372.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor373
            // 
            this.keyDescriptor373.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor373.Bounds = new System.Drawing.Rectangle(94, 0, 25, 40);
            this.keyDescriptor373.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor373.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor373.KeyText = "T";
            this.keyDescriptor373.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor373.Text = "T";
            this.keyDescriptor373.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor374
            // 
            this.keyDescriptor374.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor374.Bounds = new System.Drawing.Rectangle(119, 0, 24, 40);
            this.keyDescriptor374.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor374.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor374.KeyText = "Y";
            this.keyDescriptor374.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor374.Text = "Y";
            this.keyDescriptor374.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor375
            // 
            this.keyDescriptor375.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor375.Bounds = new System.Drawing.Rectangle(143, 0, 24, 40);
            this.keyDescriptor375.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor375.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor375.KeyText = "U";
            this.keyDescriptor375.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor375.Text = "U";
            this.keyDescriptor375.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor376
            // 
            this.keyDescriptor376.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor376.Bounds = new System.Drawing.Rectangle(167, 0, 24, 40);
            this.keyDescriptor376.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor376.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor376.KeyText = "I";
            this.keyDescriptor376.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor376.Text = "I";
            this.keyDescriptor376.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor377
            // 
            this.keyDescriptor377.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor377.Bounds = new System.Drawing.Rectangle(191, 0, 24, 40);
            this.keyDescriptor377.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor377.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor377.KeyText = "O";
            this.keyDescriptor377.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor377.Text = "O";
            this.keyDescriptor377.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor378
            // 
            this.keyDescriptor378.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor378.Bounds = new System.Drawing.Rectangle(216, 0, 24, 40);
            this.keyDescriptor378.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor378.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor378.KeyText = "P";
            this.keyDescriptor378.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor378.Text = "P";
            this.keyDescriptor378.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor379
            // 
            this.keyDescriptor379.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor379.Bounds = new System.Drawing.Rectangle(0, 40, 22, 40);
            this.keyDescriptor379.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor379.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor379.KeyText = "A";
            this.keyDescriptor379.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor379.Text = "A";
            this.keyDescriptor379.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor380
            // 
            this.keyDescriptor380.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor380.Bounds = new System.Drawing.Rectangle(22, 40, 24, 40);
            this.keyDescriptor380.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor380.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor380.KeyText = "S";
            this.keyDescriptor380.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor380.Text = "S";
            this.keyDescriptor380.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor381
            // 
            this.keyDescriptor381.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor381.Bounds = new System.Drawing.Rectangle(46, 40, 24, 40);
            this.keyDescriptor381.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor381.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor381.KeyText = "D";
            this.keyDescriptor381.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor381.Text = "D";
            this.keyDescriptor381.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor382
            // 
            this.keyDescriptor382.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor382.Bounds = new System.Drawing.Rectangle(70, 40, 24, 40);
            this.keyDescriptor382.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor382.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor382.KeyText = "F";
            this.keyDescriptor382.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor382.Text = "F";
            this.keyDescriptor382.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor383
            // 
            this.keyDescriptor383.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor383.Bounds = new System.Drawing.Rectangle(94, 40, 25, 40);
            this.keyDescriptor383.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor383.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor383.KeyText = "G";
            this.keyDescriptor383.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor383.Text = "G";
            this.keyDescriptor383.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor384
            // 
            this.keyDescriptor384.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor384.Bounds = new System.Drawing.Rectangle(119, 40, 24, 40);
            this.keyDescriptor384.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor384.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor384.KeyText = "H";
            this.keyDescriptor384.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor384.Text = "H";
            this.keyDescriptor384.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor385
            // 
            this.keyDescriptor385.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor385.Bounds = new System.Drawing.Rectangle(143, 40, 24, 40);
            this.keyDescriptor385.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor385.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor385.KeyText = "J";
            this.keyDescriptor385.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor385.Text = "J";
            this.keyDescriptor385.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor386
            // 
            this.keyDescriptor386.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor386.Bounds = new System.Drawing.Rectangle(167, 40, 24, 40);
            this.keyDescriptor386.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor386.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor386.KeyText = "K";
            this.keyDescriptor386.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor386.Text = "K";
            this.keyDescriptor386.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor387
            // 
            this.keyDescriptor387.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor387.Bounds = new System.Drawing.Rectangle(191, 40, 24, 40);
            this.keyDescriptor387.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor387.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor387.KeyText = "L";
            this.keyDescriptor387.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor387.Text = "L";
            this.keyDescriptor387.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor388
            // 
            this.keyDescriptor388.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor388.Bounds = new System.Drawing.Rectangle(22, 80, 24, 40);
            this.keyDescriptor388.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor388.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor388.KeyText = "Z";
            this.keyDescriptor388.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor388.Text = "Z";
            this.keyDescriptor388.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor389
            // 
            this.keyDescriptor389.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor389.Bounds = new System.Drawing.Rectangle(46, 80, 24, 40);
            this.keyDescriptor389.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor389.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor389.KeyText = "X";
            this.keyDescriptor389.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor389.Text = "X";
            this.keyDescriptor389.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor390
            // 
            this.keyDescriptor390.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor390.Bounds = new System.Drawing.Rectangle(70, 80, 24, 40);
            this.keyDescriptor390.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor390.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor390.KeyText = "C";
            this.keyDescriptor390.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor390.Text = "C";
            this.keyDescriptor390.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor391
            // 
            this.keyDescriptor391.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor391.Bounds = new System.Drawing.Rectangle(94, 80, 25, 40);
            this.keyDescriptor391.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor391.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor391.KeyText = "V";
            this.keyDescriptor391.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor391.Text = "V";
            this.keyDescriptor391.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor392
            // 
            this.keyDescriptor392.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor392.Bounds = new System.Drawing.Rectangle(119, 80, 24, 40);
            this.keyDescriptor392.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor392.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor392.KeyText = "B";
            this.keyDescriptor392.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor392.Text = "B";
            this.keyDescriptor392.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor393
            // 
            this.keyDescriptor393.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor393.Bounds = new System.Drawing.Rectangle(143, 80, 24, 40);
            this.keyDescriptor393.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor393.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor393.KeyText = "N";
            this.keyDescriptor393.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor393.Text = "N";
            this.keyDescriptor393.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor394
            // 
            this.keyDescriptor394.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor394.Bounds = new System.Drawing.Rectangle(167, 80, 24, 40);
            this.keyDescriptor394.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor394.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor394.KeyText = "M";
            this.keyDescriptor394.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor394.Text = "M";
            this.keyDescriptor394.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor395
            // 
            this.keyDescriptor395.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor395.Bounds = new System.Drawing.Rectangle(191, 80, 48, 40);
            this.keyDescriptor395.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor395.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor395.KeyText = "Backspace";
            this.keyDescriptor395.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor395.Text = "Backspace";
            this.keyDescriptor395.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor396
            // 
            this.keyDescriptor396.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor396.Bounds = new System.Drawing.Rectangle(0, 120, 46, 32);
            this.keyDescriptor396.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor396.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor396.KeyText = "ABC";
            this.keyDescriptor396.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor396.Text = "ABC";
            this.keyDescriptor396.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor397
            // 
            this.keyDescriptor397.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor397.Bounds = new System.Drawing.Rectangle(70, 120, 97, 32);
            this.keyDescriptor397.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor397.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor397.Keys = System.Windows.Forms.Keys.Space;
            this.keyDescriptor397.KeyText = "Space";
            this.keyDescriptor397.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.Key;
            this.keyDescriptor397.Text = "Space";
            this.keyDescriptor397.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor398
            // 
            this.keyDescriptor398.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor398.Bounds = new System.Drawing.Rectangle(191, 120, 48, 32);
            this.keyDescriptor398.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor398.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor398.KeyText = "Enter";
            this.keyDescriptor398.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor398.Text = "Enter";
            this.keyDescriptor398.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor399
            // 
            this.keyDescriptor399.Bounds = new System.Drawing.Rectangle(0, 80, 22, 40);
            this.keyDescriptor399.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor399.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor399.KeyText = "SChar";
            this.keyDescriptor399.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor399.Text = "SChar";
            this.keyDescriptor399.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // c0
            // 
            this.c0.Bounds = new System.Drawing.Rectangle(0, 0, 22, 40);
            this.c0.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.c0.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.c0.KeyText = "0";
            this.c0.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.c0.Text = "0";
            this.c0.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor400
            // 
            this.keyDescriptor400.Bounds = new System.Drawing.Rectangle(22, 0, 24, 40);
            this.keyDescriptor400.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor400.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor400.KeyText = "1";
            this.keyDescriptor400.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor400.Name = "c1";
            this.keyDescriptor400.Text = "1";
            this.keyDescriptor400.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor401
            // 
            this.keyDescriptor401.Bounds = new System.Drawing.Rectangle(46, 0, 24, 40);
            this.keyDescriptor401.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor401.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor401.KeyText = "2";
            this.keyDescriptor401.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor401.Name = "c2";
            this.keyDescriptor401.Text = "2";
            this.keyDescriptor401.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor402
            // 
            this.keyDescriptor402.Bounds = new System.Drawing.Rectangle(70, 0, 24, 40);
            this.keyDescriptor402.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor402.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor402.KeyText = "3";
            this.keyDescriptor402.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor402.Name = "c3";
            this.keyDescriptor402.Text = "3";
            this.keyDescriptor402.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // c4
            // 
            this.c4.Bounds = new System.Drawing.Rectangle(94, 0, 25, 40);
            this.c4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.c4.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.c4.KeyText = "4";
            this.c4.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.c4.Text = "4";
            this.c4.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // c5
            // 
            this.c5.Bounds = new System.Drawing.Rectangle(119, 0, 24, 40);
            this.c5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.c5.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.c5.KeyText = "5";
            this.c5.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.c5.Text = "5";
            this.c5.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor403
            // 
            this.keyDescriptor403.Bounds = new System.Drawing.Rectangle(143, 0, 24, 40);
            this.keyDescriptor403.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor403.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor403.KeyText = "6";
            this.keyDescriptor403.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor403.Name = "c6";
            this.keyDescriptor403.Text = "6";
            this.keyDescriptor403.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor404
            // 
            this.keyDescriptor404.Bounds = new System.Drawing.Rectangle(167, 0, 24, 40);
            this.keyDescriptor404.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor404.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor404.KeyText = "7";
            this.keyDescriptor404.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor404.Name = "c7";
            this.keyDescriptor404.Text = "7";
            this.keyDescriptor404.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor405
            // 
            this.keyDescriptor405.Bounds = new System.Drawing.Rectangle(191, 0, 24, 40);
            this.keyDescriptor405.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor405.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor405.KeyText = "8";
            this.keyDescriptor405.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor405.Name = "c8";
            this.keyDescriptor405.Text = "8";
            this.keyDescriptor405.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor406
            // 
            this.keyDescriptor406.Bounds = new System.Drawing.Rectangle(216, 0, 24, 40);
            this.keyDescriptor406.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor406.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor406.KeyText = "9";
            this.keyDescriptor406.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor406.Name = "c9";
            this.keyDescriptor406.Text = "9";
            this.keyDescriptor406.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // cAtt
            // 
            this.cAtt.Bounds = new System.Drawing.Rectangle(0, 40, 22, 40);
            this.cAtt.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.cAtt.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.cAtt.KeyText = "@";
            this.cAtt.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.cAtt.Text = "@";
            this.cAtt.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor407
            // 
            this.keyDescriptor407.Bounds = new System.Drawing.Rectangle(22, 40, 24, 40);
            this.keyDescriptor407.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor407.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor407.KeyText = "#";
            this.keyDescriptor407.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor407.Name = "cRaute";
            this.keyDescriptor407.Text = "#";
            this.keyDescriptor407.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // cDollar
            // 
            this.cDollar.Bounds = new System.Drawing.Rectangle(46, 40, 24, 40);
            this.cDollar.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.cDollar.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.cDollar.KeyText = "$";
            this.cDollar.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.cDollar.Text = "$";
            this.cDollar.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor408
            // 
            this.keyDescriptor408.Bounds = new System.Drawing.Rectangle(70, 40, 24, 40);
            this.keyDescriptor408.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor408.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor408.KeyText = "%";
            this.keyDescriptor408.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor408.Name = "cProzent";
            this.keyDescriptor408.Text = "%";
            this.keyDescriptor408.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // CAnd
            // 
            this.CAnd.Bounds = new System.Drawing.Rectangle(94, 40, 25, 40);
            this.CAnd.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.CAnd.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.CAnd.KeyText = "&";
            this.CAnd.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.CAnd.Text = "&";
            this.CAnd.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor409
            // 
            this.keyDescriptor409.Bounds = new System.Drawing.Rectangle(119, 40, 24, 40);
            this.keyDescriptor409.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor409.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor409.KeyText = "*";
            this.keyDescriptor409.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor409.Name = "CMulti";
            this.keyDescriptor409.Text = "*";
            this.keyDescriptor409.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor410
            // 
            this.keyDescriptor410.Bounds = new System.Drawing.Rectangle(143, 40, 24, 40);
            this.keyDescriptor410.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor410.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor410.KeyText = "/";
            this.keyDescriptor410.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor410.Name = "cSlash";
            this.keyDescriptor410.Text = "/";
            this.keyDescriptor410.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // cBSlash
            // 
            this.cBSlash.Bounds = new System.Drawing.Rectangle(167, 40, 24, 40);
            this.cBSlash.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.cBSlash.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.cBSlash.KeyText = "\\";
            this.cBSlash.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.cBSlash.Text = "\\";
            this.cBSlash.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // cKlammer1
            // 
            this.cKlammer1.Bounds = new System.Drawing.Rectangle(191, 40, 24, 40);
            this.cKlammer1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.cKlammer1.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.cKlammer1.KeyText = "(";
            this.cKlammer1.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.cKlammer1.Text = "(";
            this.cKlammer1.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor411
            // 
            this.keyDescriptor411.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor411.Bounds = new System.Drawing.Rectangle(191, 80, 48, 40);
            this.keyDescriptor411.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor411.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor411.KeyText = "Backspace";
            this.keyDescriptor411.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor411.Text = "Backspace";
            this.keyDescriptor411.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor412
            // 
            this.keyDescriptor412.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor412.Bounds = new System.Drawing.Rectangle(191, 120, 48, 32);
            this.keyDescriptor412.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor412.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor412.KeyText = "Enter";
            this.keyDescriptor412.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor412.Text = "Enter";
            this.keyDescriptor412.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor413
            // 
            this.keyDescriptor413.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor413.Bounds = new System.Drawing.Rectangle(70, 120, 97, 32);
            this.keyDescriptor413.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor413.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor413.Keys = System.Windows.Forms.Keys.Space;
            this.keyDescriptor413.KeyText = "Space";
            this.keyDescriptor413.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.Key;
            this.keyDescriptor413.Text = "Space";
            this.keyDescriptor413.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor414
            // 
            this.keyDescriptor414.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor414.Bounds = new System.Drawing.Rectangle(0, 120, 46, 32);
            this.keyDescriptor414.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor414.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor414.KeyText = "ABC";
            this.keyDescriptor414.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor414.Text = "ABC";
            this.keyDescriptor414.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor415
            // 
            this.keyDescriptor415.Bounds = new System.Drawing.Rectangle(215, 40, 24, 40);
            this.keyDescriptor415.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor415.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor415.KeyText = ")";
            this.keyDescriptor415.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor415.Name = "cKlammer2";
            this.keyDescriptor415.Text = ")";
            this.keyDescriptor415.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor416
            // 
            this.keyDescriptor416.Bounds = new System.Drawing.Rectangle(0, 80, 22, 40);
            this.keyDescriptor416.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor416.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor416.KeyText = ";";
            this.keyDescriptor416.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor416.Name = "cSemi";
            this.keyDescriptor416.Text = ";";
            this.keyDescriptor416.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor417
            // 
            this.keyDescriptor417.Bounds = new System.Drawing.Rectangle(22, 80, 24, 40);
            this.keyDescriptor417.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor417.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor417.KeyText = ":";
            this.keyDescriptor417.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor417.Name = "cDPoint";
            this.keyDescriptor417.Text = ":";
            this.keyDescriptor417.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor418
            // 
            this.keyDescriptor418.Bounds = new System.Drawing.Rectangle(46, 80, 24, 40);
            this.keyDescriptor418.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor418.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor418.KeyText = "_";
            this.keyDescriptor418.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor418.Name = "cUnderline";
            this.keyDescriptor418.Text = "_";
            this.keyDescriptor418.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor419
            // 
            this.keyDescriptor419.Bounds = new System.Drawing.Rectangle(70, 80, 24, 40);
            this.keyDescriptor419.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.keyDescriptor419.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor419.KeyText = "<";
            this.keyDescriptor419.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor419.Name = "cSmaller";
            this.keyDescriptor419.Text = "<";
            this.keyDescriptor419.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // cHigher
            // 
            this.cHigher.Bounds = new System.Drawing.Rectangle(94, 80, 25, 40);
            this.cHigher.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.cHigher.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.cHigher.KeyText = ">";
            this.cHigher.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.cHigher.Text = ">";
            this.cHigher.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor253
            // 
            this.keyDescriptor253.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor253.Bounds = new System.Drawing.Rectangle(0, 0, 22, 40);
            this.keyDescriptor253.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor253.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor253.KeyText = "Q";
            this.keyDescriptor253.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor253.Text = "Q";
            this.keyDescriptor253.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor254
            // 
            this.keyDescriptor254.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor254.Bounds = new System.Drawing.Rectangle(22, 0, 24, 40);
            this.keyDescriptor254.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor254.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor254.KeyText = "W";
            this.keyDescriptor254.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor254.Text = "W";
            this.keyDescriptor254.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor255
            // 
            this.keyDescriptor255.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor255.Bounds = new System.Drawing.Rectangle(46, 0, 24, 40);
            this.keyDescriptor255.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor255.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor255.KeyText = "E";
            this.keyDescriptor255.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor255.Text = "E";
            this.keyDescriptor255.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor256
            // 
            this.keyDescriptor256.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor256.Bounds = new System.Drawing.Rectangle(70, 0, 24, 40);
            this.keyDescriptor256.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor256.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor256.KeyText = "R";
            this.keyDescriptor256.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor256.Text = "R";
            this.keyDescriptor256.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor257
            // 
            this.keyDescriptor257.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor257.Bounds = new System.Drawing.Rectangle(94, 0, 25, 40);
            this.keyDescriptor257.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor257.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor257.KeyText = "T";
            this.keyDescriptor257.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor257.Text = "T";
            this.keyDescriptor257.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor258
            // 
            this.keyDescriptor258.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor258.Bounds = new System.Drawing.Rectangle(119, 0, 24, 40);
            this.keyDescriptor258.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor258.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor258.KeyText = "Y";
            this.keyDescriptor258.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor258.Text = "Y";
            this.keyDescriptor258.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor259
            // 
            this.keyDescriptor259.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor259.Bounds = new System.Drawing.Rectangle(143, 0, 24, 40);
            this.keyDescriptor259.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor259.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor259.KeyText = "U";
            this.keyDescriptor259.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor259.Text = "U";
            this.keyDescriptor259.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor260
            // 
            this.keyDescriptor260.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor260.Bounds = new System.Drawing.Rectangle(167, 0, 24, 40);
            this.keyDescriptor260.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor260.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor260.KeyText = "I";
            this.keyDescriptor260.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor260.Text = "I";
            this.keyDescriptor260.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor261
            // 
            this.keyDescriptor261.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor261.Bounds = new System.Drawing.Rectangle(191, 0, 24, 40);
            this.keyDescriptor261.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor261.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor261.KeyText = "O";
            this.keyDescriptor261.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor261.Text = "O";
            this.keyDescriptor261.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor262
            // 
            this.keyDescriptor262.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor262.Bounds = new System.Drawing.Rectangle(216, 0, 24, 40);
            this.keyDescriptor262.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor262.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor262.KeyText = "P";
            this.keyDescriptor262.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor262.Text = "P";
            this.keyDescriptor262.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor263
            // 
            this.keyDescriptor263.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor263.Bounds = new System.Drawing.Rectangle(0, 40, 22, 40);
            this.keyDescriptor263.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor263.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor263.KeyText = "A";
            this.keyDescriptor263.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor263.Text = "A";
            this.keyDescriptor263.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor264
            // 
            this.keyDescriptor264.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor264.Bounds = new System.Drawing.Rectangle(22, 40, 24, 40);
            this.keyDescriptor264.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor264.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor264.KeyText = "S";
            this.keyDescriptor264.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor264.Text = "S";
            this.keyDescriptor264.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor265
            // 
            this.keyDescriptor265.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor265.Bounds = new System.Drawing.Rectangle(46, 40, 24, 40);
            this.keyDescriptor265.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor265.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor265.KeyText = "D";
            this.keyDescriptor265.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor265.Text = "D";
            this.keyDescriptor265.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor266
            // 
            this.keyDescriptor266.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor266.Bounds = new System.Drawing.Rectangle(70, 40, 24, 40);
            this.keyDescriptor266.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor266.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor266.KeyText = "F";
            this.keyDescriptor266.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor266.Text = "F";
            this.keyDescriptor266.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor267
            // 
            this.keyDescriptor267.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor267.Bounds = new System.Drawing.Rectangle(94, 40, 25, 40);
            this.keyDescriptor267.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor267.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor267.KeyText = "G";
            this.keyDescriptor267.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor267.Text = "G";
            this.keyDescriptor267.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor268
            // 
            this.keyDescriptor268.BorderColor = System.Drawing.Color.Red;
            this.keyDescriptor268.Bounds = new System.Drawing.Rectangle(119, 40, 24, 40);
            this.keyDescriptor268.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor268.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor268.KeyText = "H";
            this.keyDescriptor268.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.KeyText;
            this.keyDescriptor268.Text = "H";
            this.keyDescriptor268.TextAlignment = ((Resco.Controls.Keyboard.Alignment)((System.Drawing.ContentAlignment.MiddleCenter)));
            // 
            // keyDescriptor269
            // 
            this.keyDescriptor269.BorderColor = System.Drawing.Color.Blue;
            this.keyDescriptor269.Bounds = new System.Drawing.Rectangle(143, 40, 24, 40);
            this.keyDescriptor269.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyDescriptor269.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.LeftToRight);
            this.keyDescriptor269.KeyText = "J";
        }

    }
}
