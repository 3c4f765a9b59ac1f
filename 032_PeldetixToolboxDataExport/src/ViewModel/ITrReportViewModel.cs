/*
 * Exposes four WPF elements for a report's turn-ratio graphs: actual, Tr, Itest and angle.
 */
using System.Windows;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    interface ITrReportViewModel
    {
        FrameworkElement TurnRatioActualGraph { get; }
        FrameworkElement TurnRatioTrGraph { get; }
        FrameworkElement TurnRatioItestGraph { get; }
        FrameworkElement TurnRatioAngleGraph { get; }        
    }
}
