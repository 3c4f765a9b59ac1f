/*
 * Builds temperature sensor channel mappings for the given devices and exposes them through a
 * default collection view for binding. Each call first discards earlier mappings, both in the
 * shared collection and on each device's associated member object, then rebuilds them.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Module.Atos.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Atos.ViewModel
{
    internal class TempSensorChannelConfigViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        public TempSensorChannelConfigViewModel()
        {
            ConfigCollection = new ObservableCollection<TempSensorConfig>();
            // The view wraps ConfigCollection, so later Clear and Add calls show up in bound
            // views.
            ConfigurationCollectionView = CollectionViewSource.GetDefaultView(ConfigCollection);
        }

        /// <summary>
        /// Static, so calls from every instance are serialized together.
        /// </summary>
        private static readonly object locker = new object();

        public ObservableCollection<TempSensorConfig> ConfigCollection { get; private set; }

        public ICollectionView ConfigurationCollectionView { get; private set; }

        public void GenerateConfiguration(ICollection<IDeviceItemWrapper> args)
        {
            lock (locker)
            {
                args.ToList().ForEach(x => x.AssociatedAtosMemberObject?.TempSensorConfig?.Clear());
                ConfigCollection.Clear();

                var configDict = Helper.TempSensorConfigurations;

                // Position in configDict that carries across devices, so each device takes the
                // next three pairs.
                var counter = 0;
                foreach (var item in args.Where(w => w.DeviceType == "WR"))
                {
                    for (var i = 0; i < 3; i++)
                    {
                        var entity = new TempSensorConfig()
                        {
                            Device = item.DbDeviceObject,
                            InternalCh = configDict.ElementAt(counter).Key,
                            ExternalCh = configDict.ElementAt(counter).Value,
                        };

                        item.AssociatedAtosMemberObject?.TempSensorConfig.Add(entity);
                        ConfigCollection.Add(entity);

                        counter++;
                    }
                    // After the second WR device counter is 6, so at most two devices get mappings
                    // and configDict needs at least six entries.
                    if (counter > 5) break;
                }
            }
        }
    }
}
