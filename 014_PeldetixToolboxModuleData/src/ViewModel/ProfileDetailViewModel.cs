using GalaSoft.MvvmLight;
using log4net;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// Provides all business logic to view detail information of the <see cref="Profile"/>
    /// corresponding to the selected tree view item.
    /// </summary>
    public class ProfileDetailViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Formatting information. Always getting invariant format informations. Data from database will be displayed 
        /// in this format.
        /// </summary>
        private readonly CultureInfo cu = CultureInfo.InvariantCulture;

        /// <summary>
        /// Descriptor showing the number of connected objects
        /// </summary>
        private string descriptor;

        /// <summary>
        /// <see cref="Profile"/>.
        /// </summary>
        private Profile profile;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileDetailViewModel"/> class.
        /// </summary>
        public ProfileDetailViewModel()
        {
            // Registration happens at construction, so the panel follows navigation messages as
            // long as it is registered.
            InitializeMessenger();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets information about the cooling status of the transformer.
        /// </summary>
        public string Cooling
        {
            // With no profile shown, this yields null, while the plain text fields yield an empty
            // string.
            get { return ProfileObject != null ? ProfileObject.AddInfoCoolingType : null; }
        }

        /// <summary>
        /// Gets the location of the profile.
        /// </summary>
        public string GpsLocation
        {
            get
            {
                return ProfileObject != null ? ProfileObject.GPSLocation : string.Empty;
            }
        }

        /// <summary>
        /// Gets the GUID of the profile. Is used to exchange profiles between 
        /// the local database and the online database.
        /// </summary>
        public string Guid
        {
            // Formatted with the invariant culture, so the GUID text is the same under every UI
            // culture.
            get { return ProfileObject != null ? ProfileObject.Guid.ToString(cu) : string.Empty; }
        }

        /// <summary>
        /// Gets the location of the trafo.
        /// </summary>
        public string Location
        {
            get
            {
                return ProfileObject != null ? ProfileObject.AddInfoTrafoLocation : string.Empty;
            }
        }

        /// <summary>
        /// Gets the manufacturer name of the transformer.
        /// </summary>
        public string Manufacturer
        {
            get
            {
                return ProfileObject != null ? ProfileObject.AddInfoTrafoManufacturer : string.Empty;
            }
        }

        /// <summary>
        /// Gets the maximum ratio deviation allowed by the ratio measurement in percent.
        /// </summary>
        public string MaxDevRatio
        {
            // Invariant formatting keeps the decimal point fixed: a deviation of 0.5 shows as
            // "0.5%" under every UI culture, never "0,5%".
            get { return ProfileObject != null ? ProfileObject.MaxRatioDev.ToString(cu) + "%" : null; }
        }

        /// <summary>
        /// Gets the maximum resistance deviation allowed by the resistance measurement in percent.
        /// </summary>
        public string MaxDevRes
        {
            get { return ProfileObject != null ? ProfileObject.MaxResistanceDev.ToString(cu) + "%" : null; }
        }

        /// <summary>
        /// Gets the profile name.
        /// </summary>
        public string Name
        {
            get { return ProfileObject != null ? ProfileObject.Name : string.Empty; }
        }

        /// <summary>
        /// Gets or sets the descriptor.
        /// </summary>
        public string ProfileDescriptor
        {
            get { return descriptor; }
            set
            {
                descriptor = value;
                RaisePropertyChanged(nameof(ProfileDescriptor));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Profile"/>.
        /// </summary>
        public Profile ProfileObject
        {
            get { return profile; }
            set
            {
                // Only this property's change is raised here. The derived fields refresh only
                // through RaisePropertyChangeEvents, which Reset and UpdateAsync call after
                // setting it.
                profile = value;
                RaisePropertyChanged(nameof(ProfileObject));
            }
        }

        /// <summary>
        /// Gets the rating information.
        /// </summary>
        public string Rating
        {
            get { return ProfileObject != null ? ProfileObject.AddInfoTrafoRating : string.Empty; }
        }

        /// <summary>
        /// Gets the serial number of the transformer.
        /// </summary>
        public string Sn
        {
            get
            {
                return ProfileObject != null ? ProfileObject.AddInfoTrafoSN : string.Empty;
            }
        }

        /// <summary>
        /// Gets the standard to calculate the correction factor.
        /// </summary>
        [SuppressMessage("Redundancies in Code", "RECS0138:Value types are implicitly convertible to nullables")]
        public short? Std
        {
            // The casts give both branches the type short?, so with no profile the binding gets
            // null rather than 0.
            get { return ProfileObject != null ? (short)ProfileObject.Std : (short?)null; }
        }

        /// <summary>
        /// Gets type information about the transformer.
        /// </summary>
        public string Type
        {
            get { return ProfileObject != null ? ProfileObject.AddInfoTrafoType : string.Empty; }
        }

        /// <summary>
        /// Gets the nameplate information of the transformer.
        /// </summary>
        public string Wrtcref
        {
            get { return ProfileObject != null ? ProfileObject.WRTCRef.ToString(cu) : null; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Resets all bindings to data.
        /// </summary>
        public void Reset()
        {
            // The profile is cleared before the events are raised, so every derived getter already
            // returns its empty value when the bindings re-read it.
            ProfileObject = null;
            ProfileDescriptor = string.Empty;
            RaisePropertyChangeEvents();
        }

        /// <summary>
        /// Register for the messaging system to handle navigation messages.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<NavigationMessage>(this, (m) =>
            {
                switch (m.Action)
                {
                    // Reset the profile if the displayed one has been closed or deleted.
                    case NavigationAction.Close:
                    case NavigationAction.Removed:
                        // Only the profile currently shown is cleared, matched by Id. A Closed or
                        // Deleted message must carry a MasterProfile whenever a profile is
                        // displayed.
                        if (m.Type == Library.Helpers.NavigationTarget.ProfileView && ProfileObject != null && ProfileObject.Id == m.MasterProfile.Id)
                        {
                            Reset();
                        }
                        break;
                    case NavigationAction.SimpleSelected:
                        {
                            // Reselecting the same Id keeps the current instance, but the
                            // descriptor is still refreshed. A SimpleSelected message must always
                            // carry a MasterProfile.
                            if (ProfileObject == null || ProfileObject.Id != m.MasterProfile.Id)
                            {
                                ProfileObject = m.MasterProfile;
                            }

                            // This is not awaited. The descriptor and fields update when the
                            // descriptor query completes.
                            UpdateAsync();
                        }
                        break;

                    // Update the detail view on profile changes.
                    case NavigationAction.Modified:
                        // With no profile shown, null never equals an Id, so a modification
                        // elsewhere does not fill an empty panel.
                        if (ProfileObject?.Id == m.MasterProfile.Id)
                        {
                            // The modified instance replaces the shown one, so the fields show the
                            // new values.
                            ProfileObject = m.MasterProfile;
                            UpdateAsync();
                        }
                        break;
                    // The panel is driven only by selection, change, close and delete; creating or
                    // opening a profile leaves it unchanged.
                    case NavigationAction.Created:
                    case NavigationAction.Open:
                    case NavigationAction.OpenInSameTab:
                        break;
                    default:
                        break;
                }
            });

            // Reset the profile.
            MessengerInstance.Register<ResetViewMessage>(this, m =>
            {
                // This clears the panel whichever profile it shows.
                Reset();
            });
        }

        /// <summary>
        /// Raises the PropertyChanged event for all bound profile data.
        /// </summary>
        private void RaisePropertyChangeEvents()
        {
            // This list has to cover every property derived from ProfileObject. A property left
            // out here stays stale after a selection or reset.
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => Type);
            RaisePropertyChanged(() => Sn);
            RaisePropertyChanged(() => Location);
            RaisePropertyChanged(() => Rating);
            RaisePropertyChanged(() => Manufacturer);
            RaisePropertyChanged(() => Wrtcref);
            RaisePropertyChanged(() => MaxDevRes);
            RaisePropertyChanged(() => MaxDevRatio);
            RaisePropertyChanged(() => Std);
            RaisePropertyChanged(() => Cooling);
            RaisePropertyChanged(() => GpsLocation);
            RaisePropertyChanged(() => Guid);
        }

        /// <summary>
        /// Asynchronously updates the detail view.
        /// </summary>
        private async void UpdateAsync()
        {
            // The descriptor is set before the field events, so both refresh after the same query.
            ProfileDescriptor = await ProfileDataHandler.GetDescriptorAsync(profile);

            RaisePropertyChangeEvents();
        }

        #endregion Methods
    }
}
