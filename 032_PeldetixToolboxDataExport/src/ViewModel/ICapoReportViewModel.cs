namespace Peldetix.Toolbox.DataExport.ViewModel
{
    /// <summary>
    /// Report view model of CAPO measurements.
    /// </summary>
    interface ICapoReportViewModel
    {
    }
}
