/*
 * Shared base for report view models whose results are shown as a collection of T. The constructor
 * copies the profile and transformer check out of the parameter container. It also builds a vector
 * graphics plotter and a measurement description model, and the description model reads the
 * database synchronously while the constructor runs. Derived classes fill the results in
 * CreateAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    internal abstract class ReportViewModelBase<T> : IReportViewModel<T> where T : class
    {

        /// <summary>
        /// Starts empty; derived classes can collect intermediate results here.
        /// </summary>
        protected readonly List<object> calculatedResults;


        public abstract System.Threading.Tasks.Task CreateAsync();


        protected ReportViewModelBase(IReportParameterContainer parameter)
        {
            this.ResultsTemplateSource = new ObservableCollection<T>();
            this.ParameterContainerObject = parameter;
            this.CurrentTrafoCheck = parameter.TrafoCheckObject;
            this.CurrentProfile = parameter.ProfileObject;
            this.calculatedResults = new List<object>();
            this.VectorGraphicModel = new VectorGraphicsPlotter(this.CurrentProfile);
            // Loads its data immediately, so constructing any report view model hits the database.
            this.Model = new MeasurementDescriptionViewModel(this.CurrentProfile, this.CurrentTrafoCheck, parameter.Type);
        }


        public ObservableCollection<T> ResultsTemplateSource { get; }

        public Profile CurrentProfile { get; }

        public TrafoCheck CurrentTrafoCheck { get; }

        public MeasurementDescriptionViewModel Model { get; }

        public IReportParameterContainer ParameterContainerObject { get; }

        public VectorGraphicsPlotter VectorGraphicModel { get; }
    }
}
