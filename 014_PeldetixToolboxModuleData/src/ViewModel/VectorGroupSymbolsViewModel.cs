/*
 * Fills an observable list of vector-group symbol views from a profile's diagrams, which are
 * loaded asynchronously. The parameterless constructor reloads on simple-selection navigation and
 * clears on reset messages, while the profile constructor loads once and registers no messages.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Component.Controls;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System.Collections.ObjectModel;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
	public class VectorGroupSymbolsViewModel : ViewModelBase
	{
		public VectorGroupSymbolsViewModel()
		{
			MessengerInstance = Messenger.Default;
			Graphic = new ObservableCollection<VectorGroupSymbolView>();
			InitalizeMessenger();
		}

		public VectorGroupSymbolsViewModel(Profile profile)
		{
			Graphic = new ObservableCollection<VectorGroupSymbolView>();
			InitializeGraphicsAsync(profile);
		}

		public ObservableCollection<VectorGroupSymbolView> Graphic { get; }

		private int _loadVersion;

		public override void Cleanup()
		{
			Graphic.Clear();
			base.Cleanup();
		}

		private void InitalizeMessenger()
		{
			MessengerInstance.Register<NavigationMessage>(this, m =>
			{
				if (m.Action == NavigationAction.SimpleSelected)
				{
					InitializeGraphicsAsync(m.MasterProfile);
				}
			});

			MessengerInstance.Register<ResetViewMessage>(this, m =>
			{
				if (m.IsReset)
				{
					Graphic.Clear();
				}
			});
		}

		private async void InitializeGraphicsAsync(Profile profile)
		{
			// Each load takes a new version number, and a load whose await ends after a newer load
			// has started discards its results. For example, if load 1 finishes while load 2 is
			// running, 1 differs from 2 and nothing is added.
			var version = ++_loadVersion;
			Graphic.Clear();
			var graphics = await VectorDiagramsExtractor.GetIndividualDiagramObjects(profile);
			if (version != _loadVersion)
			{
				return;
			}

			foreach (var item in graphics)
			{
				Graphic.Add(new VectorGroupSymbolView
				{
					CurrentVectorDiagrams = item
				});
			}
		}
	}
}
