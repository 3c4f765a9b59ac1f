/*
 * Sets up a CAPO graph plotted against the Ux value, with Ux as the only X axis. The left axis
 * offers the same 15 value types as the time graph, and the right axis offers None plus those
 * types. Results can optionally be supplied at construction.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Toolbox.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoUGraphViewModel : CapoGraphViewModelBase
    {
        #region Private Fields
        /// <summary>
        /// Temp stays a Y value here because the X axis is Ux, not temperature.
        /// </summary>
        private static readonly List<CapoValueType> DefaultYAxis = new List<CapoValueType>
        {
            CapoValueType.Tand,
            CapoValueType.CXP, CapoValueType.CXS,
            CapoValueType.LXP, CapoValueType.LXS,
            CapoValueType.PF,
            CapoValueType.Q_Ind, CapoValueType.Temp,
            CapoValueType.S, CapoValueType.P,
            CapoValueType.S_AT_10KV, CapoValueType.P_AT_10KV,
            CapoValueType.IX_MA, CapoValueType.IFE, CapoValueType.IM
        };

        /// <summary>
        /// None is prepended as an extra right-axis choice beside the 15 left-axis types, and Union
        /// keeps their order and removes duplicates.
        /// </summary>
        private static readonly List<CapoValueType> NoneAndDefaultYAxis = new List<CapoValueType> { CapoValueType.None }.Union(DefaultYAxis).ToList();

        private static readonly List<CapoValueType> DefaultXAxis = new List<CapoValueType> { CapoValueType.Ux };
        #endregion

        #region Properties
        public override List<CapoValueType> YAxisLeftSeries
        {
            get => DefaultYAxis;
        }

        public override List<CapoValueType> YAxisRightSeries
        {
            get => NoneAndDefaultYAxis;
        }

        public override List<CapoValueType> XAxisSeries
        {
            get => DefaultXAxis;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Results given here are passed to the inherited SetResults after the base constructor has
        /// run.
        /// </summary>
        public CapoUGraphViewModel(List<CAPOResult> results, IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
            SetResults(results);
        }

        public CapoUGraphViewModel(IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
        }
        #endregion
    }
}
