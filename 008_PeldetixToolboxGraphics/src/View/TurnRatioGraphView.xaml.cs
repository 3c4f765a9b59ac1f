using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Graphics.ViewModel;
using Peldetix.Toolbox.Library.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// Interaction logic for TurnRatioGraphView.xaml
    /// </summary>
    public partial class TurnRatioGraphView : UserControl, IImageExport
    {
        /// <summary>
        /// Turn ratio actual voltage graph view ctor
        /// </summary>
        /// <param name="graphType">Graph type</param>
        /// <param name="messengerInstance">Mvvm messenger</param>
        public TurnRatioGraphView(TurnRatioGraphType graphType, IMessenger messengerInstance = null)
        {
            this.InitializeComponent();
            // The messenger may be null, the default, and is passed to the view model as it is.
            this.InitializeContext(graphType, null, messengerInstance);
        }

        /// <summary>
        /// Turn ratio actual voltage graph view ctor
        /// </summary>
        /// <param name="graphType">Graph type</param>
        /// <param name="args">Turn ratio result object</param>
        public TurnRatioGraphView(TurnRatioGraphType graphType, List<TrResultCalculated> args)
        {
            this.InitializeComponent();
            this.InitializeContext(graphType, args, null);
        }

        /// <summary>
        /// Returns the serialized image buffer.
        /// </summary>
        public byte[] GetImageBuffer()
        {
            // Unlike the heat run view, there is no error check here: the current plot model is
            // always rendered.
            return OxyPlotImageHandler.GetGraphImageBuffer(this.graphPlot.Model, 192, 800, 1400);
        }

        /// <summary>
        /// Intialize data context
        /// </summary>
        /// <param name="graphType">Turn ratio graph type</param>
        /// <param name="args">Turn ratio test result object</param>
        /// <param name="messengerInstance">Mvvm messenger instance</param>
        private void InitializeContext(TurnRatioGraphType graphType, List<TrResultCalculated> args, IMessenger messengerInstance = null)
        {
            TurnRatioGraphViewModel model = null;
            // A non-null result list takes precedence; the list constructor always passes a null
            // messenger, so the messenger path is used only without a list.
            if (args != null)
            {
                model = new TurnRatioGraphViewModel(graphType, args);
            }
            else
            {
                model = new TurnRatioGraphViewModel(graphType, messengerInstance);
            }

            this.DataContext = model;
                
            // The handlers capture the local model rather than a field, and each event writes the
            // control's current IsVisible into IsControlLoaded.
            this.Loaded += (s, e) => model.IsControlLoaded = this.IsVisible;
            this.Unloaded += (s, e) => model.IsControlLoaded = this.IsVisible;
        }
    }
}
