/*
 * Builds the RelaisConfigs text for the vector group key of the controller's
 * CurrentSelectedVGCaption and hosts the graph view from GraphFactory. The text is rebuilt when
 * the controller raises CurrentSelectedVGCaptionChanged or an UpdateVGRelaisConfigs message
 * arrives on the controller's messenger. Nothing is rebuilt while a measurement runs. Cleanup
 * detaches both subscriptions and drops the view.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Database.QueryHelpers;
using Peldetix.Toolbox.Graphics;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
	public class TrDataViewModel : ViewModelBase
	{
		private readonly IMeasurementController measurementController;

		public TrDataViewModel(IMeasurementController measurementController)
		{
			this.measurementController = measurementController;
			// Assigned before Register and the GraphFactory call, so the registration and the
			// graph view both use the controller's messenger rather than the default one.
			MessengerInstance = measurementController.ControllerMessenger;
			MessengerInstance.Register<InternalMessage<Actions>>(this, OnInternalMessageReceivedAsync);
            DataView = GraphFactory.GetTurnRatioDataView(MessengerInstance);
			measurementController.CurrentSelectedVGCaptionChanged += OnCurrentSelectedVGCaptionChanged;

		}

        public System.Windows.FrameworkElement DataView { get; private set; }

        public string RelaisConfigs
        {
            get; private set;
        }

        public override void Cleanup()
        {
            // Detaching the handler stops the controller's event from keeping this instance
            // reachable after cleanup.
            measurementController.CurrentSelectedVGCaptionChanged -= OnCurrentSelectedVGCaptionChanged;
            MessengerInstance.Unregister(this);
            DataView = null;
            base.Cleanup();
        }

        private async void OnCurrentSelectedVGCaptionChanged(object sender, EventArgs e)
        {
            await GetRelaisConfigsAsync();
        }

        private async Task GetRelaisConfigsAsync()
        {
            // While measuring, the previous RelaisConfigs text is kept unchanged.
            if (!measurementController.IsMeasuring)
            {

                var vectorGroupId = measurementController.CurrentSelectedVGCaption.Key;
                StringBuilder sb = new StringBuilder();

                sb.Append("Setup: ");

                using (var context = new Database.ToolboxDatabaseEntities())
                {
                    // ToList runs the query on a thread-pool task, so the database round trip does
                    // not block the calling thread; the context stays open across the await
                    // because the using block encloses it.
                    foreach (VgRelaisQueryHelper vgRelaisQueryHelper in await Task.Run(() => CommonQuerys.GetVgRelaisConfigQuery(context, vectorGroupId).ToList()))
                    {
                        if (!string.IsNullOrEmpty(vgRelaisQueryHelper.RelaisConfig))
                        {
                            // Entries with an empty config are skipped. Example: phase A with
                            // config X and phase B with none gives "Setup: | A X |".
                            sb.Append(string.Format(CultureInfo.InvariantCulture, "| {0} {1} ", vgRelaisQueryHelper.Phase, vgRelaisQueryHelper.RelaisConfig));
                        }
                    }
                    if (sb.Length > 0)
                    {
                        sb.Append("|");
                    }
                    RelaisConfigs = sb.ToString();
                    // The auto-property's private setter raises no notification, so it is raised
                    // here by name.
                    RaisePropertyChanged("RelaisConfigs");
                }
            }
        }

		private async void OnInternalMessageReceivedAsync(InternalMessage<Actions> m)
		{
			if (m.Content == Actions.UpdateVGRelaisConfigs)
			{
                await GetRelaisConfigsAsync();
			}
		}
	}
}
