// Stand-in for DevExpress.XtraEditors (DevExpress editor controls): the repository items, i.e. the
// settings ("Properties") of each editor that the old Toolbox (031) and the RemoteApp (044) set.
// They hold the values and raise PropertiesChanged, on which the editor updates its control.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { OnPropertiesChanged(); };
            AppearanceFocused = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel();
        }

        public event EventHandler PropertiesChanged;

        public string Name { get; set; }

        public AppearanceObject Appearance { get; }

        public AppearanceObject AppearanceFocused { get; }

        public UserLookAndFeel LookAndFeel { get; }

        public bool AllowFocused { get; set; } = true;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnPropertiesChanged();
        }

        protected void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private CharacterCasing _characterCasing;
        private int _maxLength;

        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;

        public CharacterCasing CharacterCasing { get { return _characterCasing; } set { _characterCasing = value; OnPropertiesChanged(); } }

        /// <summary>
        /// The mask is kept only and no editor here applies it, while a DevExpress TextEdit limits
        /// input to the mask.
        /// </summary>
        public MaskProperties Mask { get; } = new MaskProperties();

        public int MaxLength { get { return _maxLength; } set { _maxLength = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.Changed += delegate { OnPropertiesChanged(); };
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle { get { return _textEditStyle; } set { _textEditStyle = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
            : this(new ComboBoxItemCollection())
        {
        }

        protected RepositoryItemComboBox(ComboBoxItemCollection items)
        {
            Items = items;
            Items.Changed += delegate { OnPropertiesChanged(); };
        }

        public ComboBoxItemCollection Items { get; }

        public bool AutoComplete { get; set; } = true;
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox()
            : base(new ImageComboBoxItemCollection())
        {
        }

        public new ImageComboBoxItemCollection Items
        {
            get { return (ImageComboBoxItemCollection)base.Items; }
        }
    }

    /// <summary>
    /// Settings of a look-up editor: the rows come from DataSource (a list, a DataTable or DataView,
    /// a BindingSource); DisplayMember names the field shown, ValueMember the field that is the
    /// editor's value.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object _dataSource;
        private string _displayMember = string.Empty, _valueMember = string.Empty;

        public object DataSource { get { return _dataSource; } set { _dataSource = value; OnPropertiesChanged(); } }

        public string DisplayMember { get { return _displayMember; } set { _displayMember = value ?? string.Empty; OnPropertiesChanged(); } }

        public string ValueMember { get { return _valueMember; } set { _valueMember = value ?? string.Empty; OnPropertiesChanged(); } }

        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        /// <summary>
        /// NullText is kept only, so a null EditValue shows an empty box, where DevExpress shows
        /// this text.
        /// </summary>
        public string NullText { get; set; } = string.Empty;

        public BestFitMode BestFitMode { get; set; }

        /// <summary>
        /// The rows of the data source, in list order.
        /// </summary>
        public IList GetRows()
        {
            object source = _dataSource;
            try
            {
                IListSource listSource = source as IListSource;
                if (listSource != null)
                    return listSource.GetList();
                IList list = source as IList;
                if (list != null)
                    return list;
                IEnumerable enumerable = source as IEnumerable;
                if (enumerable != null && !(source is string))
                    return new ArrayList(new ArrayListFiller(enumerable).Items);
            }
            catch
            {
            }
            return new object[0];
        }

        /// <summary>
        /// A field of a row by name; without a name the row itself.
        /// </summary>
        public static object GetField(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member))
                return row;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(row).Find(member, true);
            return pd == null ? null : pd.GetValue(row);
        }

        public object GetKeyValue(object row)
        {
            return GetField(row, ValueMember);
        }

        /// <summary>
        /// The text shown for a row: its display field, formatted like the look-up column of that field.
        /// </summary>
        public string GetDisplayText(object row)
        {
            object value = GetField(row, DisplayMember);
            foreach (LookUpColumnInfo column in Columns)
            {
                if (column.FieldName == DisplayMember && column.FormatType != FormatType.None && value is IFormattable && !string.IsNullOrEmpty(column.FormatString))
                    return ((IFormattable)value).ToString(column.FormatString, null);
            }
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The row whose value field equals the key, else null.
        /// </summary>
        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            foreach (object row in GetRows())
            {
                if (Equals(GetKeyValue(row), keyValue))
                    return row;
            }
            return null;
        }

        private class ArrayListFiller
        {
            public ArrayListFiller(IEnumerable source)
            {
                foreach (object o in source) Items.Add(o);
            }

            public ArrayList Items { get; } = new ArrayList();
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = string.Empty;

        public string Caption { get { return _caption; } set { _caption = value; OnPropertiesChanged(); } }

        public StyleIndeterminate NullStyle { get; set; }

        public CheckStyles CheckStyle { get; set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.Changed += delegate { OnPropertiesChanged(); };
        }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int _maximum = 100;

        public Color StartColor { get; set; }

        public Color EndColor { get; set; }

        public int Step { get; set; } = 10;

        public ProgressKind ProgressKind { get; set; }

        public int Maximum { get { return _maximum; } set { _maximum = value; OnPropertiesChanged(); } }

        public bool ShowTitle { get; set; }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItemProgressBar
    {
        /// <summary>
        /// The speed is kept only and the bar runs at the ProgressBar default, while DevExpress
        /// animates at this speed.
        /// </summary>
        public int MarqueeAnimationSpeed { get; set; } = 100;
    }
}
