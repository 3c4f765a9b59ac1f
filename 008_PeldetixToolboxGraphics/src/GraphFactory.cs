/*
 * Builds the WPF views for the turn-ratio, winding-resistance, heat-run and
 * capacitance/power-factor screens and returns them as FrameworkElement, so callers never name the
 * view classes. Each view is fed one of two ways: a messenger instance passed on to the view, or
 * an already computed result list. Turn-ratio graphs go through one private helper that picks the
 * constructor from whichever input is supplied. The other methods call a view constructor directly
 * with a fixed graph type or view-model type. The factory keeps no state, and every call creates a
 * new view.
 */
using System.Collections.Generic;
using System.Windows;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Graphics.View;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Graphics.ViewModel;
using GalaSoft.MvvmLight.Messaging;


namespace Peldetix.Toolbox.Graphics
{
    /// <summary>
    /// Turn-ratio graph overloads come in threes per graph type (none, messenger, result list), and
    /// all of them funnel into GetTRView.
    /// </summary>
    public static class GraphFactory
    {
        public static FrameworkElement GetTrMeasurementDataTableView()
        {
            // The cast to IMessenger fixes which constructor overload of
            // TrMeasurementDataTableView receives the null.
            return new TrMeasurementDataTableView((IMessenger)null);
        }

        public static FrameworkElement GetTrMeasurementDataTableView(IMessenger messengerInstance)
        {
            return new TrMeasurementDataTableView(messengerInstance);
        }

        public static FrameworkElement GetTrDeviationView()
        {
            // With no arguments both optional parameters of GetTRView stay null, so the messenger
            // constructor is used with a null messenger.
            return GetTRView(TurnRatioGraphType.Deviation);
        }

        public static FrameworkElement GetTrDeviationView(IMessenger messengerInstance)
        {
            return GetTRView(TurnRatioGraphType.Deviation, null, messengerInstance);
        }

        /// <summary>
        /// Passing a null list here does not reach the list constructor: GetTRView sees args as
        /// null and falls back to the messenger constructor with a null messenger.
        /// </summary>
        public static FrameworkElement GetTrDeviationView(List<TrResultCalculated> args)
        {
            return GetTRView(TurnRatioGraphType.Deviation, args);
        }

        public static FrameworkElement GetTrActualView()
        {
            return GetTRView(TurnRatioGraphType.Actual);
        }

        public static FrameworkElement GetTrActualView(IMessenger messengerInstance)
        {
            return GetTRView(TurnRatioGraphType.Actual, null, messengerInstance);
        }

        public static FrameworkElement GetTrActualView(List<TrResultCalculated> args)
        {
            return GetTRView(TurnRatioGraphType.Actual, args);
        }

        public static FrameworkElement GetTrItestView()
        {
            return GetTRView(TurnRatioGraphType.Itest);
        }

        public static FrameworkElement GetTrItestView(IMessenger messengerInstance)
        {
            return GetTRView(TurnRatioGraphType.Itest, null, messengerInstance);
        }

        public static FrameworkElement GetTrItestView(List<TrResultCalculated> args)
        {
            return GetTRView(TurnRatioGraphType.Itest, args);
        }

        public static FrameworkElement GetTrAngleView()
        {
            return GetTRView(TurnRatioGraphType.Angle);
        }

        public static FrameworkElement GetTrAngleView(IMessenger messengerInstance)
        {
            return GetTRView(TurnRatioGraphType.Angle, null, messengerInstance);
        }

        public static FrameworkElement GetTrAngleView(List<TrResultCalculated> args)
        {
            return GetTRView(TurnRatioGraphType.Angle, args);
        }

        public static FrameworkElement GetTurnRatioDataView()
        {
            // Unlike the table view above, null is passed here without a cast.
            return new TrMeasurementsDataView(null);
        }

        public static FrameworkElement GetTurnRatioDataView(IMessenger messengerInstance)
        {
            return new TrMeasurementsDataView(messengerInstance);
        }

        /// <summary>
        /// The result list takes precedence over the messenger, and the two are never passed
        /// together; if both were supplied the messenger would be ignored. For example,
        /// GetTrAngleView(list) yields TurnRatioGraphView(Angle, list), while
        /// GetTrAngleView(messenger) yields TurnRatioGraphView(Angle, messenger).
        /// </summary>
        private static FrameworkElement GetTRView(TurnRatioGraphType graphType,List<TrResultCalculated> args = null, IMessenger messengerInstance = null)
        {
            if(args != null)
            {
                return new TurnRatioGraphView(graphType,args);
            }
            else
            {
                return new TurnRatioGraphView(graphType,messengerInstance);
            }
        }

        #region TapChanger


        /// <summary>
        /// The winding-resistance methods take the concrete Messenger class rather than IMessenger,
        /// so callers holding only the interface cannot use them without a cast.
        /// </summary>
        public static FrameworkElement GetWrTapView(Messenger messengerInstance)
        {
            return new WindingResistanceGraphView(WindigResistanceGraphType.Tap, messengerInstance);
        }

        public static FrameworkElement GetWrTapView(List<IdentDataSource<WrResultCalculated>> args)
        {
            // The list goes straight to the list constructor, so a null list is not redirected to
            // the messenger constructor as it is for turn-ratio graphs.
            return new WindingResistanceGraphView(WindigResistanceGraphType.Tap, args);
        }

        public static FrameworkElement GetWrCaptionView(Messenger messengerInstance)
        {
            return new WindingResistanceGraphView(WindigResistanceGraphType.Caption,messengerInstance);
        }


        public static FrameworkElement GetWrCaptionView(List<IdentDataSource<WrResultCalculated>> args)
        {
            return new WindingResistanceGraphView(WindigResistanceGraphType.Caption, args);
        }


        public static FrameworkElement GetWrTimeView(Messenger messengerInstance)
        {
            return new WindingResistanceGraphView(WindigResistanceGraphType.Time, messengerInstance);
        }


        public static FrameworkElement GetWrTimeView(List<IdentDataSource<WrResultCalculated>> args)
        {
            return new WindingResistanceGraphView(WindigResistanceGraphType.Time, args);
        }

        /// <summary>
        /// Obter o Datagrid
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetWindingResistanceDataView(Messenger messengerInstance)
        {
            return new WrMeasurementsDataView(messengerInstance);
        }

        public static FrameworkElement GetWindingResistanceDataView()
        {
            // The cast to Messenger selects the messenger overload of WrMeasurementsDataView for
            // the null argument.
            return new WrMeasurementsDataView((Messenger)null);
        }

        public static FrameworkElement GetHeatRunTestView(Messenger messengerInstance)
        {
            // The explicit cast to IMessenger makes the compiler bind to the IMessenger-typed
            // constructor of HeatRunTestView.
            return new HeatRunTestView((IMessenger)messengerInstance);
        }

        public static FrameworkElement GetHeatRunTestView(List<IdentDataSource<WrResultCalculated>> args)
        {
            return new HeatRunTestView(args);
        }

        #endregion

        #region Capacitance and Power Factor

        /// <summary>
        /// Get Ct Datagrid (CtMeasurementDataView)
        /// </summary>
        /// <returns></returns>
        public static FrameworkElement GetCtDataView()
        {
            // The parameterless overloads for Ct and Capo call the views' own parameterless
            // constructors rather than passing a null messenger.
            return new CtMeasurementDataView();
        }
        /// <summary>
        /// Get Ct Datagrid (CtMeasurementDataView)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCtDataView(IMessenger messengerInstance)
        {
            return new CtMeasurementDataView(messengerInstance);
        }
        /// <summary>
        /// Get Capo Datagrid (CapoMeasurementDataView)
        /// </summary>
        /// <returns></returns>
        public static FrameworkElement GetCapoDataView()
        {
            return new CapoMeasurementDataView();
        }
        /// <summary>
        /// Get Capo Datagrid (CapoMeasurementDataView)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoDataView(IMessenger messengerInstance)
        {
            return new CapoMeasurementDataView(messengerInstance);
        }        

       
        /// <summary>
        /// Get Capo result graph Frequency View (Frequency graph)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoFrequencyGraphView(IMessenger messengerInstance)
        {
            // CapoGraphView receives the view-model type rather than an instance and builds that
            // view model itself. Only messenger-based construction is exposed here for Capo
            // graphs.
            return new CapoGraphView(messengerInstance, typeof(CapoFrequencyGraphViewModel));
        }
        /// <summary>
        /// Get Capo result graph Time View (Time graph)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoTimeGraphView(IMessenger messengerInstance)
        {
            return new CapoGraphView(messengerInstance, typeof(CapoTimeGraphViewModel));
        }
        /// <summary>
        /// Get Capo result graph U View (U graph)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoUGraphView(IMessenger messengerInstance)
        {
            return new CapoGraphView(messengerInstance, typeof(CapoUGraphViewModel));
        }
        /// <summary>
        /// Get Capo result graph Temperature View (Temperature graph)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoTempGraphView(IMessenger messengerInstance)
        {
            return new CapoGraphView(messengerInstance, typeof(CapoTempGraphViewModel));
        }
        /// <summary>
        /// Get Capo result graph Custom View (Custom graph)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoCustomGraphView(IMessenger messengerInstance)
        {
            return new CapoGraphView(messengerInstance, typeof(CapoCustomGraphViewModel));
        }
        /// <summary>
        /// Get Capo result graph Capacitance View (Capacitance graph)
        /// </summary>
        /// <param name="messengerInstance"></param>
        /// <returns></returns>
        public static FrameworkElement GetCapoCapGraphView(IMessenger messengerInstance)
        {
            return new CapoGraphView(messengerInstance, typeof(CapoCapGraphViewModel));
        }
        #endregion
    }
}
