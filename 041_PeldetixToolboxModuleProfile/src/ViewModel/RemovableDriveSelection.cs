using GalaSoft.MvvmLight;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// One removable drive offered as export target: its root name, the text shown and whether it
    /// is checked.
    /// </summary>
    public class RemovableDriveSelection : ObservableObject
    {
        private bool isSelected;

        public string DisplayExpression { get; set; }

        public string DriveName { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }
    }
}
