// Stand-in for DevExpress.Utils (DevExpress common types): the enumerations, the appearance
// settings and the look-and-feel component the old Toolbox (031) and the RemoteApp (044) set.
// An appearance holds its values and tells its owner when one changes; the owner applies font and
// colours to its WinForms control. Skins are not drawn.
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>
    /// Display format of a value: the kind and a .NET format string.
    /// </summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }

        public string FormatString { get; set; } = string.Empty;

        /// <summary>
        /// The value as the format shows it; without a format string its plain text.
        /// </summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            IFormattable formattable = value as IFormattable;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && formattable != null)
                return formattable.ToString(FormatString, null);
            return value.ToString();
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject _owner;
        private bool _useFont, _useForeColor, _useBackColor, _useTextOptions;

        internal AppearanceOptions(AppearanceObject owner)
        {
            _owner = owner;
        }

        public bool UseFont { get { return _useFont; } set { _useFont = value; _owner.OnChanged(); } }

        public bool UseForeColor { get { return _useForeColor; } set { _useForeColor = value; _owner.OnChanged(); } }

        public bool UseBackColor { get { return _useBackColor; } set { _useBackColor = value; _owner.OnChanged(); } }

        public bool UseTextOptions { get { return _useTextOptions; } set { _useTextOptions = value; _owner.OnChanged(); } }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>
    /// Font and colours of a control part. Changed is raised on every change, so the owning
    /// control can apply the values marked as used.
    /// </summary>
    public class AppearanceObject
    {
        private Font _font;
        private Color _foreColor = Color.Empty, _backColor = Color.Empty;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
            TextOptions = new TextOptions();
        }

        public event EventHandler Changed;

        public Font Font { get { return _font; } set { _font = value; OnChanged(); } }

        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; OnChanged(); } }

        public Color BackColor { get { return _backColor; } set { _backColor = value; OnChanged(); } }

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Puts the used values onto a WinForms control.
        /// </summary>
        public void ApplyTo(System.Windows.Forms.Control control)
        {
            if (Options.UseFont && Font != null) control.Font = Font;
            if (Options.UseForeColor && !ForeColor.IsEmpty) control.ForeColor = ForeColor;
            if (Options.UseBackColor && !BackColor.IsEmpty) control.BackColor = BackColor;
        }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>
    /// Skin settings of a control; kept, not drawn.
    /// </summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = string.Empty;

        public bool UseWindowsXPTheme { get; set; }

        public bool UseDefaultLookAndFeel { get; set; } = true;
    }

    /// <summary>
    /// The application-wide skin component; it holds the settings only.
    /// </summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel()
        {
        }

        public DefaultLookAndFeel(IContainer container)
        {
            container?.Add(this);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
