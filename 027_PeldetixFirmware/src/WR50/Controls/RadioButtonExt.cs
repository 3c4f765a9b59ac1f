/*
 * Adds a WinForms radio button that carries two strings, Bef and Rel, plus stored X and Y values.
 * A static helper checks whichever buttons in a control collection have a given Bef value.
 */
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50.Controls
{
    public class RadioButtonExt : RadioButton
    {
        public string Bef, Rel;
        public int X, Y;

        public RadioButtonExt()
        {

        }

        public override string ToString()
        {
            return Name + " / " + Bef;
        }

		/// <summary>
		/// Only direct children of Arr are examined, so buttons nested inside panels of that
		/// collection are not found. If several buttons match, each one is checked in turn.
		/// </summary>
		public static void FindActiveButton(System.Windows.Forms.Control.ControlCollection Arr, string s)
		{
			// A null collection or an empty key returns without changing any button.
			if (Arr == null || string.IsNullOrEmpty(s)) return;

			foreach (System.Windows.Forms.Control c in Arr)
			{
				RadioButtonExt rbe = c as RadioButtonExt;
				if (rbe != null)
				{
					if (rbe.Bef == s)
					{
						rbe.Checked = true;
					}
				}
			}
		}
        /// <summary>
        /// This overload shows the control's Name as its caption, and ToString then reads "Name /
        /// Bef".
        /// </summary>
        public void SetStr(string _Bef, string _Rel)
        {
            Bef = _Bef;
            Rel = _Rel;
            Text = Name;
        }

        public void SetStr(string _Bef, string _Rel, string _txt)
        {
            Bef = _Bef;
            Rel = _Rel;
            Text = _txt;
        }
        /// <summary>
        /// X and Y are only stored here, and the button's Location is not changed.
        /// </summary>
        public void SetStr(string _Bef, string _Rel, string _txt,int _x,int _y)
        {
            Bef = _Bef;
            Rel = _Rel;
            Text = _txt;
            X = _x;
            Y = _y;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
    }
}
