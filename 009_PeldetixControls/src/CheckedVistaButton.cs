/*
 * Adds a selected state to VistaButton: setting Selected swaps the inactive gradient and border
 * colour between gcSelected and the inactive scheme saved at construction, then repaints.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Controls
{
    public class CheckedVistaButton : VistaButton
    {
        public CheckedVistaButton()
        {
            gDefaultNew = gcInactive;
        }

        private bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
            set
            {
                _Selected = value;
                BorderColor = value ? gcSelected.BorderColor : gDefaultNew.BorderColor;
                gcInactive = value ? gcSelected : gDefaultNew;
                OnEnabledChanged(null);
                Refresh();
            }
        }

        private GradientColor2 gDefaultNew;

        /// <summary>
        /// No base call, so neither VistaButton's focus handling nor GotFocus subscribers run.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
        }
    }
}
