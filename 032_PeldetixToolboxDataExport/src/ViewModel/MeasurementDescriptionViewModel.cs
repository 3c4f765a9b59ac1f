/*
 * Builds the descriptive header data for an exported transformer check report: device names and
 * serials, measurement date, vector group captions, test voltage and remarks. The constructor
 * stores the profile, check and measurement type, then LoadData opens one database context. With
 * it open, LoadData reads the header rows, the profile's vector groups and the remarks into
 * read-only properties. It then picks the first caption as the default selection. The static
 * GetRelaisConfigurations call is independent and opens its own context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Database.QueryHelpers;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    using System.Runtime.CompilerServices;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    using Peldetix.Toolbox.Database;

    /// <summary>
    /// Represents the view model for the Transformer Check descriptions
    /// </summary>
    /// <seealso cref="ViewModelBase"/>
    internal partial class MeasurementDescriptionViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Selects which header table is read: turn ratio, winding resistance, CT or CAPO.
        /// </summary>
        private readonly NavigationTarget measurementType;
        private readonly Profile profile;
        private readonly TrafoCheck trafoCheck;
        /// <summary>
        /// Only valid inside the using block in LoadData, so every method that reads it must run
        /// from there.
        /// </summary>
        private ToolboxDatabaseEntities context;
        
        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of <see cref="MeasurementDescriptionViewModel"/>
        /// </summary>
        /// <param name="profile">The profile to load the data from.</param>
        /// <param name="trafoCheck">The Trafo Check to load data for.</param>
        /// <param name="measurementType">The type of the measurement.</param>
        public MeasurementDescriptionViewModel(Profile profile, TrafoCheck trafoCheck, NavigationTarget measurementType)
        {
            this.profile = profile;
            this.trafoCheck = trafoCheck;
            this.measurementType = measurementType;
            // Created before LoadData because GetDescriptions adds one entry per vector group to
            // it.
            this.CaptionExpression = new ObservableDictionary<int, string>();
            this.LoadData();
         }

        #endregion

        /// <summary>
        /// Gets all relais type configurations for a vector group.
        /// </summary>
        /// <param name="vectorGroupId">The vector group id.</param>
        /// <returns>Returns a list of all possible relais configurations of the vector group.</returns>
        public static IEnumerable<string> GetRelaisConfigurations(int vectorGroupId)
        {
            // ReSharper disable once TooWideLocalVariableScope
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                // Because the method is an iterator, this context is opened only when enumeration
                // starts and disposed when it ends or the enumerator is disposed.
                var configs = CommonQuerys.GetVgRelaisConfigQuery(context, vectorGroupId);

                foreach (VgRelaisQueryHelper config in configs)
                {
                    yield return string.Format(CultureInfo.InvariantCulture, "{0} {1}", config.Phase, config.RelaisConfig);
                }
            }
        }

        #region Methods

        private void GetDescriptions()
        {
            // Reading current Profile from DB
            var dbProfile = context.Profiles.Single(p => p.Id == this.profile.Id);

            // Reading all VectorGroups of the current profile
            foreach (VectorGroup item in dbProfile.VectorGroups)
            {
                // Keyed by vector group id; for example WS 2, systems "HV" and "LV" and
                // description "Dyn5" give "2: HV:LV-Dyn5".
                this.CaptionExpression.Add(
                    item.Id, 
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "{0}: {1}:{2}-{3}", 
                        item.WindingSystem_1.WS.ToString(CultureInfo.InvariantCulture), 
                        item.WindingSystem.WSystem, 
                        item.WindingSystem_1.WSystem, 
                        item.VectorGroupDescription));
            }
            
            var measurementId = -1;
            if (this.measurementType == NavigationTarget.TurnRatio)
            {
                // First throws InvalidOperationException when the check has no turn ratio header.
                measurementId = (from tc in context.TrafoChecks
                        join trh in context.TRHeaders on tc.Id equals trh.TrafoCheckId
                        where tc.Id == this.trafoCheck.Id
                        select trh.Id).First();

                var latestTrafoCheck = CommonQuerys.GetTrHeaderDataQuery(context, measurementId).First();

                // Only the turn ratio branch sets the voltage; every other measurement type leaves
                // it null.
                this.VoltageExpression = latestTrafoCheck.TestVoltage;
            }
            else if (this.measurementType == NavigationTarget.WindingResistance)
            {
                measurementId = (from tc in context.TrafoChecks
                        join wrh in context.WRHeaders on tc.Id equals wrh.TrafoCheckId
                        where tc.Id == this.trafoCheck.Id
                        select wrh.Id).First();

                var latestTrafoCheck = CommonQuerys.GetWrHeaderDataQuery(context, measurementId).First();
            }

            // A null remark becomes an empty string, so bindings never see null here.
            this.DescriptionExpression = string.IsNullOrEmpty(this.trafoCheck.Remarks)
                                             ? string.Empty
                                             : this.trafoCheck.Remarks;
        }
        
        /// <summary>
        /// Loads Data from database
        /// </summary>
        private void LoadData()
        {
            // The order matters only in that all three reads need the open context; the queries in
            // GetHeaderDynamics are deferred and run inside these calls.
            using (this.context = new ToolboxDatabaseEntities(true))
            {
                this.SetTrafoCheckProperties();
                this.GetTransformerDescription();
                this.GetDescriptions();
            }

            if (this.CaptionExpression.Count > 0)
            {
                // The first dictionary entry becomes the default vector group; with no vector
                // groups the selection keeps its default empty pair.
                this.VectorGroupSelection = this.CaptionExpression.ElementAt(0);
            }
        }

        private void SetTrafoCheckProperties()
        {
            var headers = this.GetHeaderDynamics();
            if (headers == null)
            {
                // Reached when the measurement type is none of the four handled by
                // GetHeaderDynamics.
                throw new ArgumentNullException("headers", "No measurement headers found");
            }

            if (headers.Any())
            {
                // Set only when at least one header exists; otherwise the date stays null.
                this.MeasurementDate = this.trafoCheck.Date.ToString("dd.MM.yyyy HH:mm");
            }

            // Serial Number
            new List<string>(
                headers.Select(d => d.DeviceSerial + ';').Distinct().Cast<string>().ToList()).ForEach(s => { this.DeviceSerialNumber += s; });
            
            // Each distinct serial is appended with a trailing ';' to a string that starts null.
            // Serials "A", "A", "B" build "A;B;", and the trim leaves "A;B".
            if (!string.IsNullOrEmpty(this.DeviceSerialNumber))
            {
                this.DeviceSerialNumber = this.DeviceSerialNumber.TrimEnd(';');
            }
            
            // Device Name
            new List<string>(
                headers.Select(d => d.DeviceName + ';').Distinct().Cast<string>().ToList()).ForEach(n => { this.DeviceName += n; });
            
            // Same joining as for the serials: distinct device names separated by ';' with the
            // final separator removed.
            if (!string.IsNullOrEmpty(this.DeviceName))
            {
                this.DeviceName = this.DeviceName.TrimEnd(';');
            }
        }

        private IEnumerable<dynamic> GetHeaderDynamics()
        {
            // Stays null for any other measurement type, which SetTrafoCheckProperties turns into
            // an exception.
            IEnumerable<dynamic> headers = null;
            switch (this.measurementType)
            {
                case NavigationTarget.TurnRatio:
                    // The Where query is not executed here; it runs when the caller enumerates it
                    // and needs the context to still be open then.
                    headers =
                        this.context.TRHeaders.Where(th => th.TrafoCheckId == this.trafoCheck.Id);
                    break;

                case NavigationTarget.WindingResistance:
                    headers = 
                        this.context.WRHeaders.Where(wh => wh.TrafoCheckId == this.trafoCheck.Id);
                    break;

                case NavigationTarget.CT:
                    headers =
                        this.context.CTHeaders.Where(wh => wh.TrafoCheckId == this.trafoCheck.Id);
                    break;

                case NavigationTarget.CAPO:
                    headers =
                        this.context.CAPOHeaders.Where(wh => wh.TrafoCheckId == this.trafoCheck.Id);
                    break;
            }

            return headers;
        }

        #endregion

        #region #########################  Properties

        /// <summary>
        /// Gets the named Expressions for DataContext
        /// </summary>
        public ObservableDictionary<int, string> CaptionExpression
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets the description expression.
        /// </summary>
        public string DescriptionExpression
        {
            get;
            private set;
        }

        public string DeviceName { get; private set; }

        public string DeviceSerialNumber { get; private set; }

        public string MeasurementDate { get; private set; }

        public string ProfileDescription { get; private set; }
        public string RelaisConfigs { get; private set; }

        public KeyValuePair<int, string> VectorGroupSelection { get; private set; }

        /// <summary>
        ///     Gets the Voltage expression.
        /// </summary>
        public string VoltageExpression { get; private set; }

        #endregion
    }
}
