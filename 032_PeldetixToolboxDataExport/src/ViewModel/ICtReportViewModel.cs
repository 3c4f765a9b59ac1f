namespace Peldetix.Toolbox.DataExport.ViewModel
{
    /// <summary>
    /// Report view model of CT measurements.
    /// </summary>
    interface ICtReportViewModel
    {
    }
}
