/*
 * Holds one cell of a mux selection grid: a fixed configuration string such as "a:1-2", its grid
 * position, whether it is ticked, its visibility and group name, and its order among ticked cells.
 * Property setters raise change notifications that the owning grid listens to. MuxCommandString
 * turns the part after the colon into a command string through MuxString.
 */
using System;
using System.Windows;
using System.Globalization;
using Peldetix.DataAdapter.Mux;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class MuxConfigCombi : GalaSoft.MvvmLight.ViewModelBase
    {
        private string configuration;

        private string groupName;

        private bool isActive;

        private Visibility isVisible;

        public MuxConfigCombi(string configuration)
        {
            IsActiv = false;
            Configuration = configuration;
            IsVisible = Visibility.Visible;

            GroupName = string.Empty;

            // -1 marks a cell with no order among the ticked cells yet; the grid replaces it when
            // the cell is ticked and restores it when the cell is unticked.
            Index = -1;
        }

        /// <summary>
        /// Column and Row stay null until SetPosition is called.
        /// </summary>
        public int? Column { get; private set; }

        public string Configuration
        {
            get { return this.configuration; }
            private set
            {
                this.configuration = value;
                RaisePropertyChanged("Configuration");
            }
        }

        public string GroupName
        {
            get { return this.groupName; }
            set
            {
                this.groupName = value;
                RaisePropertyChanged("GroupName");
            }
        }

        public int Index { get; set; }

        public bool IsActiv
        {
            get { return this.isActive; }
            set
            {
                this.isActive = value;
                RaisePropertyChanged("IsActiv");
            }
        }

        public Visibility IsVisible
        {
            get { return this.isVisible; }
            set
            {
                // Unlike the other setters, this one raises no notification when the value is
                // unchanged.
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    RaisePropertyChanged("IsVisible");
                }
            }
        }

        public string MuxCommandString
        {
            get
            {
                string result = string.Empty;
                // Only the part after the first colon is converted, e.g. "a:1-2" passes "1-2"; a
                // configuration without a colon yields an empty string.
                string[] singleMux = this.Configuration.Split(new char[] { ':' });
                if (singleMux.Length > 1)
                {
                    result = MuxString.ConvertProfilString2MuxString(singleMux[1]);
                }
                return result;
            }
        }

        public int? Row { get; private set; }

        public void Reset()
        {
            // Index and GroupName are left as they are; the grid resets Index itself when it sees
            // IsActiv turn false.
            this.IsActiv = false;
            this.IsVisible = Visibility.Visible;
        }

        public void SetPosition(int column, int row)
        {
            this.Column = column;
            this.Row = row;
        }

        public override string ToString()
        {
            // Produces e.g. "True|a:1-2".
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}", this.IsActiv, this.Configuration);
        }
    }
}
