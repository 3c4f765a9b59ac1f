/*
 * Owner-draws each entry as a 44-pixel row. The background goes first: a vertical gradient between
 * the two selected colours for the selected entry, BackColor otherwise. Then come a 32-pixel icon,
 * the bold title in the upper half and the description in the lower half, cut with an ellipsis.
 * Items that are not AddIn objects are drawn with their string form and no description.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn;

namespace Peldetix.Toolbox
{
    /// <summary>
    /// List of add-ins: each entry shows the add-in's icon, its title in bold and its description;
    /// the selected entry is filled with the selected gradient.
    /// </summary>
    public class AddInListBox : ListBox
    {
        public AddInListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 44;
        }

        public Color GradientButtonSelectedDark { get; set; } = Color.FromArgb(239, 150, 21);

        public Color GradientButtonSelectedLight { get; set; } = Color.FromArgb(251, 230, 148);

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The index can be -1, for example when an empty list draws its focus area, so such
            // calls draw nothing.
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            Rectangle r = e.Bounds;
            // LinearGradientBrush throws for a rectangle of zero width or height, so bounds like
            // that get the plain background instead.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && r.Width > 0 && r.Height > 0)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(r, GradientButtonSelectedLight, GradientButtonSelectedDark, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, r);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                    e.Graphics.FillRectangle(brush, r);
            }

            AddIn ai = Items[e.Index] as AddIn;
            int x = r.Left + 4;
            if (ai != null && ai.Icon != null)
            {
                e.Graphics.DrawIcon(ai.Icon, new Rectangle(x, r.Top + 6, 32, 32));
            }
            // The text column starts 40 pixels past the inset even when no icon is drawn, so every
            // title lines up.
            x += 40;
            string title = ai != null ? ai.Title : Convert.ToString(Items[e.Index]);
            string description = ai != null ? ai.Description : string.Empty;
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                // With ItemHeight 44, the title box starts at top+4 and is 20 high (44/2-2), and
                // the description box starts at top+22, also 20 high.
                TextRenderer.DrawText(e.Graphics, title, bold, new Rectangle(x, r.Top + 4, r.Right - x, r.Height / 2 - 2), ForeColor, TextFormatFlags.Left);
            }
            TextRenderer.DrawText(e.Graphics, description, Font, new Rectangle(x, r.Top + r.Height / 2, r.Right - x, r.Height / 2 - 2), ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
