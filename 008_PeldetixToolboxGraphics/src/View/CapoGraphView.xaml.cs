/*
 * Hosts one capacitance/power-factor graph whose view model is chosen by a System.Type argument
 * and set as DataContext before the XAML is loaded, so bindings find it from the start. One
 * constructor takes a messenger and hands it to the view model. The other takes a result list,
 * creates the view model with a null messenger, and pushes the results in through
 * CapoGraphViewModelBase.SetResults. GetImageBuffer renders the plot's current model to bytes
 * through OxyPlotImageHandler.
 */
using System.Diagnostics.CodeAnalysis;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Common;
using System.Windows.Controls;
using Peldetix.Toolbox.Graphics.ViewModel;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// Interaction logic for CapoGraphView.xaml
    /// </summary>
    public partial class CapoGraphView : UserControl
    {
        /// <summary>
        /// Set only by the results constructor; it stays null when the view is built with a
        /// messenger.
        /// </summary>
        private List<CAPOResult> mResults;

        /// <summary>
        /// graphType must be one of the six view-model types tested in Initialize, all of which
        /// must cast to CapoGraphViewModelBase.
        /// </summary>
        public CapoGraphView(List<CAPOResult> results, System.Type graphType)
        {
            this.mResults = results;
            this.Initialize(null, graphType);
            // The cast relies on Initialize having just assigned DataContext.
            CapoGraphViewModelBase lViewModel = (CapoGraphViewModelBase)this.DataContext;
            lViewModel.SetResults(results);
        }

        public CapoGraphView(IMessenger messengerInstance, System.Type graphType)
        {
            this.Initialize(messengerInstance, graphType);
        }

        // Initializations
        private void Initialize(IMessenger messengerInstance, System.Type graphType)
        {
            // Graph type
            if (graphType == typeof(CapoTimeGraphViewModel))
            {
                // Types are compared by exact equality, so a subclass of these view models is not
                // recognized and leaves DataContext unset.
                this.DataContext = new CapoTimeGraphViewModel(messengerInstance);
            }
            else if (graphType == typeof(CapoUGraphViewModel))
            {
                this.DataContext = new CapoUGraphViewModel(messengerInstance);
            }
            else if (graphType == typeof(CapoCustomGraphViewModel))
            {
                this.DataContext = new CapoCustomGraphViewModel(messengerInstance);
            }
            else if (graphType == typeof(CapoTempGraphViewModel))
            {
                this.DataContext = new CapoTempGraphViewModel(messengerInstance);
            }
            else if (graphType == typeof(CapoFrequencyGraphViewModel))
            {
                this.DataContext = new CapoFrequencyGraphViewModel(messengerInstance);
            }
            else if (graphType == typeof(CapoCapGraphViewModel))
            {
                this.DataContext = new CapoCapGraphViewModel(messengerInstance);
            }
            // View
            this.InitializeComponent();
        }

        public byte[] GetImageBuffer()
        {
            // graphPlot is a control declared in the XAML, so this works only after
            // InitializeComponent has run; the three numbers are passed unchanged to
            // OxyPlotImageHandler.
            return OxyPlotImageHandler.GetGraphImageBuffer(this.graphPlot.Model, 192, 800, 1400);
        }
    }
}
