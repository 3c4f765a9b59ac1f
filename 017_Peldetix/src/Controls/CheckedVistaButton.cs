/*
 * Adds a selected state to VistaButton: selecting swaps the inactive gradient and the border for
 * the selected ones, deselecting restores the gradient stored at construction, and focus changes
 * are ignored.
 */
using System;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Controls
{
    public class CheckedVistaButton : VistaButton
    {
        bool _Selected;
        /// <summary>
        /// Inactive gradient as it was at construction, kept so that deselecting can restore it
        /// after gcInactive has been overwritten.
        /// </summary>
        GradientColor2 gDefaultNew;

        /// <summary>
        /// Create a new instance
        /// </summary>
        public CheckedVistaButton()
            : base()
        {
            gDefaultNew = gcInactive;

        }
        /// <summary>
        /// Selected or unselected
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                BorderColor =  value ? gcSelected.BorderColor : gDefaultNew.BorderColor;
                gcInactive = value ? gcSelected : gDefaultNew;
                OnEnabledChanged(null);
                Refresh();
            }
        }
        /// <summary>
        /// Do nothing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
        }
    }
}
