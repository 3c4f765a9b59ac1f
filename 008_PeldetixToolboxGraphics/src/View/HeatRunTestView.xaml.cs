/*
 * Shows a heat-run test graph and can export it as image bytes. Its view model gets data either
 * live through an MVVM messenger or from a fixed list of calculated winding-resistance results.
 * Each constructor builds the XAML first and then calls SetContext. SetContext creates the view
 * model, binds it as DataContext and updates its IsControlLoaded flag on load and unload.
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
    /// Interaction logic for HeatRunTestView.xaml
    /// </summary>
    public partial class HeatRunTestView : UserControl, IImageExport
    {
        private HeatRunTestViewModel model;

        public HeatRunTestView(IMessenger messenger)
        {
            this.InitializeComponent();
            SetContext(messenger, null);
        }

        public HeatRunTestView(List<IdentDataSource<WrResultCalculated>> args)
        {
            this.InitializeComponent();
            SetContext(null, args);
        }

        /// <summary>
        /// Set view modelContext
        /// </summary>
        /// <param name="args">HeatRunTestView parameter</param>
        /// <param name="messengerInstance">Messenger instance</param>
        private void SetContext(IMessenger messengerInstance, List<IdentDataSource<WrResultCalculated>> args)
        {
            // A non-null args list takes precedence; if args is null, the messenger-based view
            // model is built even when the messenger is also null.
            this.model = args != null ? new HeatRunTestViewModel(args) : new HeatRunTestViewModel(messengerInstance);
            this.DataContext = this.model;

            // IsVisible is read when each event fires, so the flag reflects actual visibility at
            // that moment rather than a fixed true on load or false on unload.
            this.Loaded += (s, e) => this.model.IsControlLoaded = this.IsVisible;
            this.Unloaded += (s, e) => this.model.IsControlLoaded = this.IsVisible;
        }

        /// <summary>
        /// Returns the serialized image buffer.
        /// </summary>
        public byte[] GetImageBuffer()
        {
            // The plot is rendered only when the view model's Error is null or empty; otherwise
            // the method returns null, which callers must handle.
            if (string.IsNullOrEmpty(this.model.Error))
            {
                return OxyPlotImageHandler.GetGraphImageBuffer(this.graphPlot.Model, 192, 800, 1400);
            }

            return null;
        }
    }
}
