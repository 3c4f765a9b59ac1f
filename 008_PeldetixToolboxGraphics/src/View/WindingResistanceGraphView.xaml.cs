/*
 * Shows a winding-resistance graph of a chosen type and can export it as image bytes. Its data
 * comes either from a messenger or from a list of identified calculated results. Each constructor
 * runs InitializeComponent first and then SetContext. SetContext creates a WrCommonGraphViewModel,
 * binds it as DataContext and sets its IsControlLoaded flag from the control's visibility on load
 * and unload.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Graphics.ViewModel;
using Peldetix.Toolbox.Library.Data;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// Interaction logic for WindingResistanceGraphView.xaml
    /// </summary>
    public partial class WindingResistanceGraphView : UserControl, IImageExport
    {
        /// <summary>
        /// This constructor takes the concrete Messenger type, which is passed on to SetContext as
        /// IMessenger.
        /// </summary>
        public WindingResistanceGraphView(WindigResistanceGraphType type, Messenger messengerInstance)
        {
            this.InitializeComponent();
            this.SetContext(type, messengerInstance, null);
        }

        public WindingResistanceGraphView(WindigResistanceGraphType type, List<IdentDataSource<WrResultCalculated>> args)
        {
            this.InitializeComponent();
            this.SetContext(type, null, args);
        }

        public byte[] GetImageBuffer()
        {
            // Renders whatever model graphPlot holds at call time, with no check of the view
            // model's state.
            return OxyPlotImageHandler.GetGraphImageBuffer(this.graphPlot.Model, 192, 800, 1400);
        }

        /// <summary>
        /// Set view modelContext
        /// </summary>
        /// <param name="type">Graph type</param>
        /// <param name="args">WrCommonGraphView parameter</param>
        /// <param name="messengerInstance">Messenger instance</param>
        private void SetContext(WindigResistanceGraphType type, IMessenger messengerInstance, List<IdentDataSource<WrResultCalculated>> args)
        {
            // The local is typed as the base class, so the visibility handlers below depend only
            // on WrGraphViewModelBase.
            WrGraphViewModelBase model = null;
            // A non-null args list wins; otherwise the messenger-based view model is built.
            if (args != null)
            {
                model = new WrCommonGraphViewModel(type, args);
            }
            else
            {
                model = new WrCommonGraphViewModel(type, messengerInstance);
            }

            this.DataContext = model;

            // Both lambdas capture the local model, so the view keeps no field referring to it.
            this.Loaded += (s, e) => model.IsControlLoaded = this.IsVisible;
            this.Unloaded += (s, e) => model.IsControlLoaded = this.IsVisible;
        }
    }
}
