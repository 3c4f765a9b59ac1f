using GalaSoft.MvvmLight;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// One entry of a split button's drop down: value, label and whether it is the checked one.
    /// </summary>
    public class DropDownItem : ObservableObject
    {
        private float value;
        private string label;
        private bool isChecked;

        public float Value
        {
            get { return value; }
            set { Set(ref this.value, value); }
        }

        public string Label
        {
            get { return label; }
            set { Set(ref label, value); }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set { Set(ref isChecked, value); }
        }
    }
}
