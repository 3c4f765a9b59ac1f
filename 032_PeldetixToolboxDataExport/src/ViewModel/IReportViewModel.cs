/*
 * Contract for a report view model over result items of type T: the profile, check and parameters
 * to report on, a vector graphic model, a description model, and an asynchronous build step.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    interface IReportViewModel<T> where T : class
    {
        ObservableCollection<T> ResultsTemplateSource { get; }        
        Profile CurrentProfile { get; }        
        TrafoCheck CurrentTrafoCheck { get; }
        IReportParameterContainer ParameterContainerObject { get; }
        VectorGraphicsPlotter VectorGraphicModel { get; }
        MeasurementDescriptionViewModel Model { get; }
        Task CreateAsync();
    }
}
