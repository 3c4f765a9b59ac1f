// Stand-in for DevExpress.XtraEditors (DevExpress editor controls): the helper types of the
// namespace DevExpress.XtraEditors.Controls and DevExpress.XtraEditors.Mask that the old Toolbox
// (031) and the RemoteApp (044) name: editor buttons, combo box items, look-up columns, radio
// items and the enumerations. They hold their values; the editors in Editors.cs show them.
using System;
using System.Collections.ObjectModel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
        HotFlat,
        UltraFlat,
        Style3D,
        Office2003
    }

    public enum ButtonPredefines
    {
        Glyph,
        Ellipsis,
        Combo,
        DropDown,
        Close,
        OK,
        Plus,
        Minus,
        Delete,
        Search
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public enum StyleIndeterminate
    {
        Unchecked,
        Inactive,
        Grayed
    }

    public enum CheckStyles
    {
        Standard,
        Radio,
        Style1, Style2, Style3, Style4, Style5, Style6, Style7, Style8, Style9, Style10,
        Style11, Style12, Style13, Style14, Style15, Style16,
        UserDefined
    }

    public enum ProgressKind
    {
        Horizontal,
        Vertical
    }

    public enum BestFitMode
    {
        None,
        BestFit,
        BestFitResizePopup
    }

    /// <summary>
    /// A button beside the text of a ButtonEdit; Ellipsis shows "...", Combo a down arrow.
    /// </summary>
    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }

        internal string Text
        {
            get { return Kind == ButtonPredefines.Combo || Kind == ButtonPredefines.DropDown ? "v" : "..."; }
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton b in buttons) Add(b);
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    /// <summary>
    /// An entry of an image combo box: the text shown (Description) and the value it stands for.
    /// </summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem()
        {
        }

        public ImageComboBoxItem(object value)
            : this(value == null ? string.Empty : value.ToString(), value, -1)
        {
        }

        public ImageComboBoxItem(string description, object value)
            : this(description, value, -1)
        {
        }

        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }

        public object Value { get; set; }

        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Description ?? string.Empty;
        }
    }

    /// <summary>
    /// A column of a look-up list: the field, its caption, width and display format.
    /// </summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            FormatType = formatType;
            FormatString = formatString;
            Visible = visible;
            Alignment = alignment;
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public int Width { get; set; }

        public FormatType FormatType { get; set; }

        public string FormatString { get; set; }

        public bool Visible { get; set; }

        public HorzAlignment Alignment { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (LookUpColumnInfo c in columns) Add(c);
        }
    }

    /// <summary>
    /// An option of a radio group: its value and text.
    /// </summary>
    public class RadioGroupItem
    {
        public RadioGroupItem()
        {
        }

        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        public event EventHandler Changed;

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem i in items) Add(i);
        }

        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The items of a combo box. Changed is raised on every change so the editor can refill its list.
    /// </summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        public event EventHandler Changed;

        public void AddRange(object[] items)
        {
            foreach (object i in items) Add(i);
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The items of an image combo box; AddEnum adds one item per member of an enumeration, with the
    /// member name as text and the member as value.
    /// </summary>
    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public void Add(ImageComboBoxItem item)
        {
            base.Add(item);
        }

        public void AddRange(ImageComboBoxItem[] items)
        {
            foreach (ImageComboBoxItem i in items) Add(i);
        }

        public void AddEnum(Type enumType)
        {
            foreach (object value in Enum.GetValues(enumType))
                Add(new ImageComboBoxItem(Enum.GetName(enumType, value), value));
        }

        /// <summary>
        /// The item whose value equals the given value, else null.
        /// </summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (object o in this)
            {
                ImageComboBoxItem item = o as ImageComboBoxItem;
                if (item != null && Equals(item.Value, value))
                    return item;
            }
            return null;
        }

        public new ImageComboBoxItem this[int index]
        {
            get { return (ImageComboBoxItem)base[index]; }
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        Numeric,
        DateTime,
        RegEx,
        Simple
    }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }

        public string EditMask { get; set; } = string.Empty;
    }
}
