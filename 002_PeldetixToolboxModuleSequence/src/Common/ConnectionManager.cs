/*
 * Brings the winding-resistance measurement hardware into a connected or disconnected state and
 * reports whether it got there. Every public entry funnels into ConnectOrDisconnectAsync. That
 * method looks up the master model through a messenger callback and asks the profile module to
 * open the device if none is found. It then switches each controller and waits on
 * ConnectionStateChanged. The synchronous wrappers block on the task's Result, and all timeouts
 * are in seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    internal static class ConnectionManager
    {
        #region Public Methods

        /// <summary>
        /// Blocks the caller until the attempt ends. The timeout bounds each separate wait rather
        /// than the whole call.
        /// </summary>
        public static bool Connect(IModuleController profileController, int timeout)
        {
            return ConnectAsync(profileController, timeout).Result;
        }

        public static bool Disconnect(IModuleController profileController, int timeout)
        {
            return DisconnectAsync(profileController, timeout).Result;
        }

        public static async Task<bool> ConnectAsync(IModuleController profileController, int timeout)
        {
            return await ConnectOrDisconnectAsync(profileController, timeout, true);
        }

        public static async Task<bool> DisconnectAsync(IModuleController profileController, int timeout)
        {
            return await ConnectOrDisconnectAsync(profileController, timeout, false);
        }

        /// <summary>
        /// Asks the first controller in winding-resistance mode for its model by sending a callback
        /// message. The result is non-null only if a recipient invokes the callback before Send
        /// returns; it is null when no such controller exists.
        /// </summary>
        public static IAtosControlViewModel GetAtosMasterModel(IModuleController profileController)
        {
            IAtosControlViewModel atos = null;
            var mc =
                profileController.ActiveMeasurementControllerList.Find(
                    c => c.CurrentConfigurationMode == ConfigurationMode.WindingResistance);
            if (mc != null)
            {
                mc.Configuration.AtosMessengerInstance.Send(new NotificationMessageWithCallback("{DCEAD720-A1F6-4C57-819D-266DF98B2CAA}", (Action<AtosControlViewModel>)(m => atos = m)));
            }

            return atos;
        }

        /// <summary>
        /// Yields the base controller, then the turn-ratio slave's controller when there is one, so
        /// a model gives one or two items. A null model yields nothing.
        /// </summary>
        public static IEnumerable<IMeasurementController> GetMeasurementControllers(IAtosControlViewModel atos)
        {
            if (atos != null)
            {
                yield return atos.Base.MeasurementControllerInstance;
                if (atos.TurnRatioSlave != null)
                {
                    yield return atos.TurnRatioSlave.MeasurementControllerInstance;
                }
            }
        }

        #endregion

        #region Private Methods

        private static async Task<bool> ConnectOrDisconnectAsync(IModuleController profileController, int timeout,
            bool connect)
        {
            // If no model is reachable yet, the fallback is to ask the profile module to open the
            // device; a null after that returns false.
            var atos = GetAtosMasterModel(profileController);
            if (atos == null)
            {
                atos = await TryOpenAtosDeviceAsync(profileController, timeout);
            }

            if (atos == null)
            {
                return false;
            }

            var controllerList = new List<IMeasurementController>(GetMeasurementControllers(atos));
            // Switching is refused outright while any controller is measuring or unsafe.
            if (controllerList.Any(c => c.IsMeasuring || c.IsUnsafe))
            {
                return false;
            }

            // Already in the requested state: returns true without touching a controller or
            // waiting.
            if (connect && controllerList.All(c => c.IsConnected))
            {
                return true;
            }

            if (!connect && controllerList.All(c => !c.IsConnected))
            {
                return true;
            }

            using (var reseter = new AutoResetEvent(false))
            {
                EventHandler<ConnectionStateEventArgs>
                    handler = (s, e) =>
                    {
                        // For connect, this signals only once all controllers report connected.
                        // For disconnect, it signals as soon as any one is not connected: with
                        // base and slave, the first disconnect ends the wait and the final check
                        // decides the result.
                        var flag = controllerList.All(c => c.IsConnected);
                        if (connect && flag)
                        {
                            reseter.Set();
                        }
                        else if (!connect && !flag)
                        {
                            reseter.Set();
                        }
                    };
                // Subscribed before any switching starts, so a state change that happens quickly
                // is still seen.
                controllerList.ForEach(c => c.ConnectionStateChanged += handler);
                try
                {
                    controllerList.ForEach(
                        c =>
                        {
                            // Waits at most 1001 passes of Sleep(1) for the connection button to
                            // be enabled. On giving up, only this controller is skipped and the
                            // others are still switched.
                            var countSleep = 0;
                            while (!c.ConnectionModel.IsConnectionButtonEnabled)
                            {
                                Thread.Sleep(1);
                                countSleep++;
                                if (countSleep > 1000)
                                {
                                    return;
                                }
                            }

                            // Setting the view-model flag starts the switch; completion is
                            // reported later through ConnectionStateChanged.
                            c.ConnectionModel.IsConnected = connect;
                        });
                    reseter.WaitOne(TimeSpan.FromSeconds(timeout));
                }
                finally
                {
                    // Unsubscribed in finally so the handler cannot fire on the AutoResetEvent
                    // after the using block disposes it, even when a setter throws.
                    controllerList.ForEach(c => c.ConnectionStateChanged -= handler);
                }
            }

            // The result is read from the live state, not from whether the wait timed out, so a
            // skipped or late controller shows up here.
            return connect ? controllerList.All(c => c.IsConnected) : controllerList.All(c => !c.IsConnected);
        }

        private static async Task<IAtosControlViewModel> TryOpenAtosDeviceAsync(IModuleController profileController, int timeout)
        {
            IAtosControlViewModel atos = null;
            bool initializationOk = true;
           
            // Runs when the profile module reports the outcome. On success it looks up the model
            // at once, and a false flag stops the polling below.
            Action<bool> callback2 = new Action<bool>(flag =>
            {
                if (flag)
                {
                    atos = GetAtosMasterModel(profileController);
                }
                initializationOk = flag;
            }
            );
            profileController.ModuleMessenger.Send(new NotificationMessageWithCallback("{C9A17FBE-5505-4CA5-BB60-B5E1BE112B93}", (Delegate)callback2));

            int count = 0;
            await Task.Run(() =>
            {
                // Polls every millisecond until the model appears or initialization is reported
                // failed, giving up after 300000 passes, at least five minutes.
                while (initializationOk && atos == null)
                {
                    if (++count > 300000)
                    {
                        break;
                    }

                    Thread.Sleep(1);
                    atos = GetAtosMasterModel(profileController);
                }
            });

            await Task.Run(() =>
             {
                 if (atos != null)
                 {
                     // Waits until AtosConnected fires, at most timeout seconds: the event may have
                     // fired before the model was found, and the caller checks the state again.
                     using (var autoReset = new AutoResetEvent(false))
                     {
                         EventHandler callback = (s, e) => { autoReset.Set(); };
                         try
                         {
                             atos.AtosConnected += callback;
                             autoReset.WaitOne(TimeSpan.FromSeconds(timeout));
                         }
                         finally
                         {
                             atos.AtosConnected -= callback;
                         }
                     }
                 }
             });
            // Null when initialization failed or polling gave up; a found model is returned even
            // if AtosConnected never fired.
            return atos;
        }

        #endregion
    }
}
