/*
 * Paints a status bar itself from a collection of panels, each with its own text, colours,
 * alignment and border, laid out side by side. Fixed-width panels keep their width, and zero-width
 * panels share the remaining space. Changing a panel invalidates the bar, except Width, which
 * reruns the layout through PanelsChanged. ShowText can replace a panel's text for a set time; one
 * Windows Forms timer and one saved text restore it on the tick. Panels know their bar through
 * Owner, which the collection sets on Add and clears on Remove and Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Library.CE
{
    /// <summary>
    /// Statusleiste der Geräte (unten am Hauptformular): Felder (Panels) nebeneinander, das erste
    /// Feld ohne Breite nimmt den Rest der Leiste. ShowText zeigt einen Text, auf Wunsch nur für
    /// eine Zeit, danach kehrt der vorige Text zurück.
    /// </summary>
    public class StatusBar : Control
    {
        /// <summary>
        /// Created in the constructor with this bar as owner, so panels added through it report
        /// their changes here.
        /// </summary>
        private readonly StatusBarPanelCollection _panels;
        private Color _borderColor = Color.Black;
        private bool _border = true;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so Timer_Tick can change the panels
        /// directly.
        /// </summary>
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// Index of the panel showing a timed text, or -1 when none; only one timed text is tracked
        /// at a time.
        /// </summary>
        private int _timedPanel = -1;
        private string _timedRestore;

        public StatusBar()
        {
            _panels = new StatusBarPanelCollection(this);
            Dock = DockStyle.Bottom;
            Height = 20;
            BackColor = SystemColors.Control;
            // The control paints everything itself with double buffering and repaints fully on
            // resize, because spring panel widths change.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            _timer.Tick += Timer_Tick;
        }

        public StatusBarPanelCollection Panels
        {
            get { return _panels; }
        }

        /// <summary>
        /// Farbe des Rahmens um die ganze Leiste.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        /// <summary>
        /// Rahmen um die ganze Leiste zeichnen.
        /// </summary>
        public bool Border
        {
            get { return _border; }
            set { _border = value; Invalidate(); }
        }

        /// <summary>
        /// Setzt den Text des Feldes panel.
        /// </summary>
        public void ShowText(int panel, string text)
        {
            ShowText(panel, text, 0);
        }

        /// <summary>
        /// Setzt den Text des Feldes panel; mit durationMs &gt; 0 nur so lange, danach gilt der
        /// vorige Text wieder.
        /// </summary>
        public void ShowText(int panel, string text, int durationMs)
        {
            if (InvokeRequired)
            {
                // Calls from other threads are queued onto the UI thread and return at once,
                // before the text is shown.
                BeginInvoke(new Action<int, string, int>(ShowText), panel, text, durationMs);
                return;
            }
            // An out-of-range index is ignored without an error.
            if (panel < 0 || panel >= _panels.Count)
                return;
            // A pending timed text is restored first, so its saved text is never lost. Example:
            // panel 1 shows "Ready", and ShowText(1, "Saved", 2000) saves "Ready". A later
            // ShowText(1, "Error") before the tick first puts "Ready" back, then shows "Error"
            // with no timer.
            _timer.Stop();
            if (_timedPanel >= 0 && _timedPanel < _panels.Count)
                _panels[_timedPanel].Text = _timedRestore;
            _timedPanel = -1;
            if (durationMs > 0)
            {
                _timedPanel = panel;
                // Read before the new text is set, so it holds the text that was shown until now.
                _timedRestore = _panels[panel].Text;
                _timer.Interval = durationMs;
                _timer.Start();
            }
            _panels[panel].Text = text;
            // Update paints the area just invalidated by the Text setter at once, instead of
            // waiting for the message loop.
            Update();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping here makes the timer fire only once per ShowText.
            _timer.Stop();
            // The bounds check covers panels removed while the timer was running.
            if (_timedPanel >= 0 && _timedPanel < _panels.Count)
                _panels[_timedPanel].Text = _timedRestore;
            _timedPanel = -1;
        }

        internal void PanelsChanged()
        {
            LayoutPanels();
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutPanels();
        }

        /// <summary>
        /// Verteilt die Breite: Felder mit Breite bekommen diese (von rechts nach links gesetzt),
        /// Felder ohne Breite teilen sich den Rest.
        /// </summary>
        private void LayoutPanels()
        {
            // Example for a bar 300 wide with panel widths 0, 80 and 60: fixedWidth is 140 and
            // springs is 1, so rest is 160. The panels get x positions 0, 160 and 240 with widths
            // 160, 80 and 60. A negative Width also counts as a spring.
            int fixedWidth = 0, springs = 0;
            foreach (StatusBarPanel p in _panels)
            {
                if (p.Width > 0) fixedWidth += p.Width;
                else springs++;
            }
            // When the fixed widths exceed the bar, rest is 0 and spring panels get width 0. Fixed
            // panels keep their width and extend past the right edge.
            int rest = Math.Max(0, ClientSize.Width - fixedWidth);
            int x = 0;
            foreach (StatusBarPanel p in _panels)
            {
                // Integer division can leave up to springs - 1 pixels unused at the right end; for
                // example, 161 / 2 gives two panels of 80.
                int w = p.Width > 0 ? p.Width : (springs > 0 ? rest / springs : 0);
                p.BoundsFrame = new Rectangle(x, 0, w, ClientSize.Height);
                x += w;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            foreach (StatusBarPanel p in _panels)
            {
                Rectangle r = p.BoundsFrame;
                // Zero-width panels are neither filled nor framed.
                if (r.Width <= 0)
                    continue;
                // Color.Empty means the panel has no fill of its own, so the bar's BackColor from
                // Clear shows through.
                if (p.BackColor != Color.Empty)
                    using (Brush b = new SolidBrush(p.BackColor))
                        g.FillRectangle(b, r);
                // AutoBorder: Rahmen nur, solange das Feld Text hat.
                if (!p.AutoBorder || !string.IsNullOrEmpty(p.Text))
                    using (Pen pen = new Pen(p.BorderColor))
                        g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
                if (!string.IsNullOrEmpty(p.Text))
                {
                    TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
                    if (p.Alignment == HorizontalAlignment.Right) flags |= TextFormatFlags.Right;
                    else if (p.Alignment == HorizontalAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
                    // The text rectangle is narrowed by 2 pixels on each side. An empty ForeColor
                    // falls back to the bar's ForeColor.
                    TextRenderer.DrawText(g, p.Text, Font, Rectangle.Inflate(r, -2, 0), p.ForeColor != Color.Empty ? p.ForeColor : ForeColor, flags);
                }
            }
            // Drawn after the panels so the outer frame lies on top; the - 1 keeps the right and
            // bottom edges inside the client area.
            if (_border)
                using (Pen pen = new Pen(_borderColor))
                    g.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is the only extra object this bar owns, and it is disposed only on
            // explicit disposal.
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Ein Feld der StatusBar.
    /// </summary>
    public class StatusBarPanel
    {
        private string _text = string.Empty;
        private Color _borderColor = Color.Black;
        private bool _autoBorder;
        private HorizontalAlignment _alignment = HorizontalAlignment.Left;
        private int _width;
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        /// <summary>
        /// Set and cleared by StatusBarPanelCollection. While it is null, property changes update
        /// only the panel's own fields.
        /// </summary>
        internal StatusBar Owner;

        public StatusBarPanel() { }

        public StatusBarPanel(string text, int width)
        {
            _text = text ?? string.Empty;
            _width = width;
        }

        public string Text
        {
            get { return _text; }
            // Null becomes "", so painting and the AutoBorder check need no null test.
            set { _text = value ?? string.Empty; Changed(); }
        }

        /// <summary>
        /// Breite in Pixeln; 0 = Rest der Leiste.
        /// </summary>
        public int Width
        {
            get { return _width; }
            // Width affects the positions of all panels, so it reruns LayoutPanels instead of only
            // repainting.
            set { _width = value; if (Owner != null) Owner.PanelsChanged(); }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Changed(); }
        }

        /// <summary>
        /// Rahmen nur zeichnen, solange das Feld Text hat.
        /// </summary>
        public bool AutoBorder
        {
            get { return _autoBorder; }
            set { _autoBorder = value; Changed(); }
        }

        public HorizontalAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; Changed(); }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; Changed(); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; Changed(); }
        }

        /// <summary>
        /// Fläche des Feldes in der Leiste (Client-Koordinaten der StatusBar).
        /// </summary>
        public Rectangle BoundsFrame { get; internal set; }

        /// <summary>
        /// Repaints the whole bar; no panel bounds change here.
        /// </summary>
        private void Changed()
        {
            if (Owner != null)
                Owner.Invalidate();
        }
    }

    /// <summary>
    /// Ordered list of the bar's panels; a panel's position is the index that ShowText takes.
    /// </summary>
    public class StatusBarPanelCollection : IEnumerable<StatusBarPanel>
    {
        private readonly List<StatusBarPanel> _list = new List<StatusBarPanel>();
        private readonly StatusBar _owner;

        internal StatusBarPanelCollection(StatusBar owner)
        {
            _owner = owner;
        }

        public int Count { get { return _list.Count; } }

        public StatusBarPanel this[int index] { get { return _list[index]; } }

        /// <summary>
        /// Neues Feld, das den Rest der Leiste nimmt; liefert seinen Index.
        /// </summary>
        public int Add(string text)
        {
            return Add(text, 0);
        }

        /// <summary>
        /// Neues Feld mit fester Breite; liefert seinen Index.
        /// </summary>
        public int Add(string text, int width)
        {
            return Add(new StatusBarPanel(text, width));
        }

        public int Add(StatusBarPanel panel)
        {
            // Owner is set before the layout call so that later property changes reach this bar.
            panel.Owner = _owner;
            _list.Add(panel);
            _owner.PanelsChanged();
            // Index of the new panel; for example, the first Add returns 0.
            return _list.Count - 1;
        }

        public void Remove(StatusBarPanel panel)
        {
            // Removing a panel that is not in the list does nothing. Otherwise every later panel
            // moves down one index.
            if (_list.Remove(panel))
            {
                panel.Owner = null;
                _owner.PanelsChanged();
            }
        }

        public void Clear()
        {
            // Detaches each panel before emptying the list, so panels still held by callers no
            // longer repaint this bar.
            foreach (StatusBarPanel p in _list) p.Owner = null;
            _list.Clear();
            _owner.PanelsChanged();
        }

        public IEnumerator<StatusBarPanel> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }
}
