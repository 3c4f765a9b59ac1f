/*
 * Exposes one report's parameters to a property grid: every visible property reads and writes
 * straight through to the container, its profile or its trafo check, then raises PropertyChanged
 * under its own name. SetParameterContainer has to come first, because the getters and setters
 * dereference Container, ProfileObj and TrafoCheckObj directly. Derived report models hook in
 * through OnSetParameterContainer. They can clear raiseProperyChanged so that writing their
 * defaults raises no notifications.
 */
namespace Peldetix.Toolbox.Component.Common.Models
{
    using System.ComponentModel;
    using Peldetix.Toolbox.Database.Entities;
    using Peldetix.Toolbox.Library.Helpers;

    /// <summary>
    /// Editor model of a report (property grid): the report title and the profile and measurement
    /// texts of the report parameters. The report type models add their graph switches.
    /// </summary>
    public abstract class PropertyGridModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// While false, RaiseOnPropertyChanged raises nothing (defaults set by the type models).
        /// </summary>
        protected bool raiseProperyChanged = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Hidden from the grid and assigned only by SetParameterContainer, so while it is null
        /// ProfileObj and TrafoCheckObj are null as well.
        /// </summary>
        [Browsable(false)]
        public IReportParameterContainer Container { get; private set; }

        /// <summary>
        /// The Transformer properties below read and write this object, so they need a container
        /// whose ProfileObject is set.
        /// </summary>
        [Browsable(false)]
        public Profile ProfileObj => Container?.ProfileObject;

        /// <summary>
        /// The Measurement properties read and write this object; Pass also falls back to it.
        /// </summary>
        [Browsable(false)]
        public TrafoCheck TrafoCheckObj => Container?.TrafoCheckObject;

        [Category("1. Report")]
        [DisplayName("Title")]
        public string ReportTitle
        {
            get => Container.ReportTitle;
            set
            {
                Container.ReportTitle = value;
                RaiseOnPropertyChanged(nameof(ReportTitle));
            }
        }

        [Category("2. Transformer")]
        [DisplayName("Name")]
        public string ProfileName
        {
            get => ProfileObj.Name;
            set
            {
                ProfileObj.Name = value;
                RaiseOnPropertyChanged(nameof(ProfileName));
            }
        }

        [Category("2. Transformer")]
        [DisplayName("Type")]
        public string TrafoType
        {
            get => ProfileObj.AddInfoTrafoType;
            set
            {
                ProfileObj.AddInfoTrafoType = value;
                RaiseOnPropertyChanged(nameof(TrafoType));
            }
        }

        [Category("2. Transformer")]
        [DisplayName("Serial number")]
        public string TrafoSerialNumber
        {
            get => ProfileObj.AddInfoTrafoSN;
            set
            {
                ProfileObj.AddInfoTrafoSN = value;
                RaiseOnPropertyChanged(nameof(TrafoSerialNumber));
            }
        }

        [Category("2. Transformer")]
        [DisplayName("Manufacturer")]
        public string TrafoManufacturer
        {
            get => ProfileObj.AddInfoTrafoManufacturer;
            set
            {
                ProfileObj.AddInfoTrafoManufacturer = value;
                RaiseOnPropertyChanged(nameof(TrafoManufacturer));
            }
        }

        [Category("2. Transformer")]
        [DisplayName("Location")]
        public string TrafoLocation
        {
            get => ProfileObj.AddInfoTrafoLocation;
            set
            {
                ProfileObj.AddInfoTrafoLocation = value;
                RaiseOnPropertyChanged(nameof(TrafoLocation));
            }
        }

        [Category("3. Measurement")]
        [DisplayName("Operator first name")]
        public string OperatorFirstName
        {
            get => TrafoCheckObj.OperatorFirstName;
            set
            {
                TrafoCheckObj.OperatorFirstName = value;
                RaiseOnPropertyChanged(nameof(OperatorFirstName));
            }
        }

        [Category("3. Measurement")]
        [DisplayName("Operator surname")]
        public string OperatorSurname
        {
            get => TrafoCheckObj.OperatorSurname;
            set
            {
                TrafoCheckObj.OperatorSurname = value;
                RaiseOnPropertyChanged(nameof(OperatorSurname));
            }
        }

        [Category("3. Measurement")]
        [DisplayName("Remarks")]
        public string Remarks
        {
            get => TrafoCheckObj.Remarks;
            set
            {
                TrafoCheckObj.Remarks = value;
                RaiseOnPropertyChanged(nameof(Remarks));
            }
        }

        [Category("3. Measurement")]
        [DisplayName("Test passed")]
        public string Pass
        {
            // The container's value wins, and the check's value is shown only when the container's
            // is null: a null container value and a check value "yes" show "yes".
            get => Container.Pass ?? TrafoCheckObj.Pass;
            set
            {
                // Both are written so that the report parameters and the stored check carry the
                // same value afterwards.
                Container.Pass = value;
                TrafoCheckObj.Pass = value;
                RaiseOnPropertyChanged(nameof(Pass));
            }
        }

        /// <summary>
        /// Takes the report parameters to edit; the type model then sets its defaults
        /// (OnSetParameterContainer) and every property is announced as changed.
        /// </summary>
        public void SetParameterContainer(IReportParameterContainer container)
        {
            // Container is assigned before the hook so that overrides of OnSetParameterContainer
            // can already reach ProfileObj and TrafoCheckObj.
            Container = container;
            OnSetParameterContainer();
            // An empty property name tells WPF bindings that every property may have changed, so
            // the grid re-reads all values from the new container.
            RaiseOnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Empty by default; report type models override it to set their defaults once the
        /// container is in place.
        /// </summary>
        protected virtual void OnSetParameterContainer()
        {
        }

        protected void RaiseOnPropertyChanged(string propertyName)
        {
            // While a type model has cleared the flag, changes still reach the container and only
            // the notification is dropped.
            if (raiseProperyChanged)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
