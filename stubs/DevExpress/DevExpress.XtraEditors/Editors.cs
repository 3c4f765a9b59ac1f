// Stand-in for DevExpress.XtraEditors (DevExpress editor controls), written from the calls of the
// old Toolbox (031) and the RemoteApp (044). Each editor is a WinForms control that hosts the
// framework's own control (TextBox, ComboBox, CheckBox, RadioButtons, ProgressBar), keeps its
// EditValue and raises EditValueChanged when the user or the code changes it. No skins are drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    /// <summary>
    /// The DevExpress message box; shows the framework's message box.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += delegate { Appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// Only Horizontal or None is ever returned here: Default, Horizontal and Vertical all just
        /// turn AutoSize on, so the label grows sideways. In DevExpress, Vertical keeps the width,
        /// wraps the text and grows the height, and Default is kept as set.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return AutoSize ? LabelAutoSizeMode.Horizontal : LabelAutoSizeMode.None; }
            set { AutoSize = value != LabelAutoSizeMode.None; }
        }
    }

    public class SimpleButton : Button
    {
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// Only two states survive here. NoBorder removes the frame, and every other value, such as
        /// Simple, Flat or Style3D, becomes a single-line frame that reads back as Default.
        /// DevExpress keeps and draws the style that was set.
        /// </summary>
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = value; }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class ImageListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Base of the editors: a control around one framework control, with a value (EditValue) and
    /// its settings (Properties).
    /// </summary>
    public abstract class BaseEdit : Control
    {
        private object _editValue;
        private RepositoryItem _properties;
        protected bool _updating;

        protected BaseEdit()
        {
            Size = new Size(100, 20);
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The ribbon or bar manager whose menus the editor uses; kept only.
        /// </summary>
        public object MenuManager { get; set; }

        public RepositoryItem Properties
        {
            get
            {
                if (_properties == null)
                {
                    _properties = CreateProperties();
                    _properties.PropertiesChanged += delegate { if (!_updating) OnPropertiesChanged(); };
                    OnPropertiesChanged();
                }
                return _properties;
            }
        }

        public virtual object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value))
                    return;
                _editValue = value;
                _updating = true;
                try
                {
                    ShowEditValue();
                }
                finally
                {
                    _updating = false;
                }
                OnEditValueChanged();
            }
        }

        protected abstract RepositoryItem CreateProperties();

        /// <summary>
        /// Puts EditValue into the hosted control.
        /// </summary>
        protected abstract void ShowEditValue();

        protected virtual void OnPropertiesChanged()
        {
            Properties.Appearance.ApplyTo(this);
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes a value the user entered in the hosted control.
        /// </summary>
        protected void SetValueFromControl(object value)
        {
            if (_updating)
                return;
            EditValue = value;
        }

        protected static void Host(Control owner, Control inner)
        {
            inner.Dock = DockStyle.Fill;
            owner.Controls.Add(inner);
        }
    }

    public class TextEdit : BaseEdit
    {
        private readonly TextBox _textBox;

        public TextEdit()
        {
            _textBox = new TextBox();
            _textBox.TextChanged += delegate { SetValueFromControl(_textBox.Text); base.OnTextChanged(EventArgs.Empty); };
            Host(this, _textBox);
        }

        public new RepositoryItemTextEdit Properties
        {
            get { return (RepositoryItemTextEdit)base.Properties; }
        }

        public override string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        protected Control TextControl
        {
            get { return _textBox; }
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        protected override void ShowEditValue()
        {
            _textBox.Text = EditValue == null ? string.Empty : Convert.ToString(EditValue);
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _textBox.CharacterCasing = Properties.CharacterCasing;
            // A MaxLength of 0 or less falls back to 32767 characters, the TextBox default. In
            // DevExpress a MaxLength of 0 means no limit.
            _textBox.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
        }
    }

    /// <summary>
    /// A text box with buttons on its right; a click raises ButtonClick with the button.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel();

        public ButtonEdit()
        {
            _buttons.Dock = DockStyle.Right;
            _buttons.AutoSize = true;
            _buttons.WrapContents = false;
            _buttons.Margin = Padding.Empty;
            Controls.Add(_buttons);
        }

        public event ButtonPressedEventHandler ButtonClick;

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemButtonEdit();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _buttons.Controls.Clear();
            foreach (EditorButton eb in Properties.Buttons)
            {
                EditorButton button = eb;
                // Each editor button is a plain 22-pixel framework Button showing "v" for Combo or
                // DropDown and "..." for every other kind, so Close, Plus, Search and the rest get
                // the same label. DevExpress draws a glyph per kind.
                Button b = new Button { Text = button.Text, Width = 22, Height = Math.Max(18, Height), Margin = Padding.Empty };
                b.Click += delegate { PerformClick(button); };
                _buttons.Controls.Add(b);
            }
            _buttons.Visible = _buttons.Controls.Count > 0;
        }

        public void PerformClick(EditorButton button)
        {
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
        }
    }

    /// <summary>
    /// Base of the list editors: a ComboBox showing the entries; EditValue is the value of the chosen entry.
    /// </summary>
    public abstract class ListEditBase : BaseEdit
    {
        protected readonly ComboBox _combo;

        protected ListEditBase()
        {
            // The list always uses DropDownList, so only listed entries can be chosen and no text
            // can be typed. By default DevExpress ComboBoxEdit lets the user type free text, which
            // then becomes the EditValue.
            _combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            _combo.SelectedIndexChanged += delegate
            {
                if (_updating)
                    return;
                SetValueFromControl(ValueOf(_combo.SelectedIndex));
                OnSelectedIndexChanged();
            };
            Host(this, _combo);
        }

        public event EventHandler SelectedIndexChanged;

        public override string Text
        {
            get { return _combo.Text; }
            set { _combo.Text = value; }
        }

        protected abstract IList Entries { get; }

        protected abstract object ValueOf(int index);

        protected abstract string TextOf(object entry);

        protected virtual void OnSelectedIndexChanged()
        {
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Refills the list from the entries and selects the entry of EditValue.
        /// </summary>
        protected void Refill()
        {
            bool updating = _updating;
            _updating = true;
            try
            {
                _combo.Items.Clear();
                foreach (object entry in Entries)
                    _combo.Items.Add(new Entry(TextOf(entry)));
                ShowEditValue();
            }
            finally
            {
                _updating = updating;
            }
        }

        protected override void ShowEditValue()
        {
            int index = -1;
            for (int i = 0; i < Entries.Count; i++)
            {
                if (Equals(ValueOf(i), EditValue))
                {
                    index = i;
                    break;
                }
            }
            if (index < _combo.Items.Count)
                _combo.SelectedIndex = index;
        }

        /// <summary>
        /// The position of the chosen entry; setting it chooses that entry (-1: none).
        /// </summary>
        protected int Index
        {
            get { return _combo.SelectedIndex; }
            set
            {
                if (value == _combo.SelectedIndex)
                    return;
                EditValue = value >= 0 && value < Entries.Count ? ValueOf(value) : null;
                if (_combo.SelectedIndex != value && value < _combo.Items.Count)
                {
                    _updating = true;
                    try { _combo.SelectedIndex = value; }
                    finally { _updating = false; }
                }
                OnSelectedIndexChanged();
            }
        }

        private class Entry
        {
            private readonly string _text;

            public Entry(string text)
            {
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }

    /// <summary>
    /// A combo box over Properties.Items; EditValue is the chosen item itself.
    /// </summary>
    public class ComboBoxEdit : ListEditBase
    {
        public new RepositoryItemComboBox Properties
        {
            get { return (RepositoryItemComboBox)base.Properties; }
        }

        public int SelectedIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        public object SelectedItem
        {
            get { return Index >= 0 ? Properties.Items[Index] : null; }
        }

        protected override IList Entries
        {
            get { return Properties.Items; }
        }

        protected override object ValueOf(int index)
        {
            return index >= 0 && index < Properties.Items.Count ? Properties.Items[index] : null;
        }

        protected override string TextOf(object entry)
        {
            return entry == null ? string.Empty : entry.ToString();
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemComboBox();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Refill();
        }
    }

    /// <summary>
    /// A combo box of ImageComboBoxItems; EditValue is the Value of the chosen item.
    /// </summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public new RepositoryItemImageComboBox Properties
        {
            get { return (RepositoryItemImageComboBox)base.Properties; }
        }

        /// <summary>
        /// The list shows only each item's Description, through its ToString, and ImageIndex is
        /// never read. DevExpress draws the item's image from the editor's image list beside the
        /// text.
        /// </summary>
        protected override object ValueOf(int index)
        {
            ImageComboBoxItem item = base.ValueOf(index) as ImageComboBoxItem;
            return item == null ? null : item.Value;
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemImageComboBox();
        }
    }

    /// <summary>
    /// A drop-down list of the rows of Properties.DataSource, showing DisplayMember; EditValue is the
    /// ValueMember of the chosen row. A value with no row stays the EditValue, with nothing shown.
    /// </summary>
    public class LookUpEdit : ListEditBase
    {
        private IList _rows = new object[0];

        public new RepositoryItemLookUpEdit Properties
        {
            get { return (RepositoryItemLookUpEdit)base.Properties; }
        }

        public int ItemIndex
        {
            get { return Index; }
            set { Index = value; }
        }

        protected override IList Entries
        {
            get { return _rows; }
        }

        protected override object ValueOf(int index)
        {
            return index >= 0 && index < _rows.Count ? Properties.GetKeyValue(_rows[index]) : null;
        }

        protected override string TextOf(object entry)
        {
            return Properties.GetDisplayText(entry);
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemLookUpEdit();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _rows = Properties.GetRows();
            Refill();
        }
    }

    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox _checkBox;

        public CheckEdit()
        {
            _checkBox = new CheckBox();
            _checkBox.CheckedChanged += delegate
            {
                if (_updating)
                    return;
                SetValueFromControl(_checkBox.Checked);
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            };
            Host(this, _checkBox);
            base.EditValue = false;
        }

        public event EventHandler CheckedChanged;

        public new RepositoryItemCheckEdit Properties
        {
            get { return (RepositoryItemCheckEdit)base.Properties; }
        }

        public bool Checked
        {
            get { return EditValue is bool && (bool)EditValue; }
            set
            {
                if (Checked == value)
                    return;
                EditValue = value;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemCheckEdit();
        }

        protected override void ShowEditValue()
        {
            _checkBox.Checked = EditValue is bool && (bool)EditValue;
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _checkBox.Text = Properties.Caption;
            Properties.Appearance.ApplyTo(_checkBox);
        }
    }

    /// <summary>
    /// Radio buttons, one per item; EditValue is the Value of the chosen item.
    /// </summary>
    public class RadioGroup : BaseEdit
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown };
        private readonly List<RadioButton> _buttons = new List<RadioButton>();

        public RadioGroup()
        {
            Host(this, _panel);
        }

        public event EventHandler SelectedIndexChanged;

        public new RepositoryItemRadioGroup Properties
        {
            get { return (RepositoryItemRadioGroup)base.Properties; }
        }

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                {
                    if (Equals(Properties.Items[i].Value, EditValue))
                        return i;
                }
                return -1;
            }
            set
            {
                if (value == SelectedIndex)
                    return;
                EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemRadioGroup();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _panel.Controls.Clear();
            _buttons.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                RadioButton rb = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true };
                rb.CheckedChanged += delegate
                {
                    if (!_updating && rb.Checked)
                        SelectedIndex = index;
                };
                _buttons.Add(rb);
                _panel.Controls.Add(rb);
            }
            ShowEditValue();
        }

        protected override void ShowEditValue()
        {
            int index = SelectedIndex;
            bool updating = _updating;
            _updating = true;
            try
            {
                for (int i = 0; i < _buttons.Count; i++)
                    _buttons[i].Checked = i == index;
            }
            finally
            {
                _updating = updating;
            }
        }
    }

    public class ProgressBarControl : BaseEdit
    {
        protected readonly ProgressBar _bar = new ProgressBar();

        public ProgressBarControl()
        {
            Host(this, _bar);
            base.EditValue = 0;
        }

        public new RepositoryItemProgressBar Properties
        {
            get { return (RepositoryItemProgressBar)base.Properties; }
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemProgressBar();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _bar.Maximum = Math.Max(_bar.Minimum, Properties.Maximum);
            ShowEditValue();
        }

        protected override void ShowEditValue()
        {
            int value;
            try { value = Convert.ToInt32(EditValue); }
            catch { value = 0; }
            _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, value));
        }
    }

    public class MarqueeProgressBarControl : ProgressBarControl
    {
        public MarqueeProgressBarControl()
        {
            _bar.Style = ProgressBarStyle.Marquee;
        }

        public new RepositoryItemMarqueeProgressBar Properties
        {
            get { return (RepositoryItemMarqueeProgressBar)base.Properties; }
        }

        protected override RepositoryItem CreateProperties()
        {
            return new RepositoryItemMarqueeProgressBar();
        }

        protected override void ShowEditValue()
        {
        }
    }
}
