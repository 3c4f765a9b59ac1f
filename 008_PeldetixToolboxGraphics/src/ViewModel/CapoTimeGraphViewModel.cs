/*
 * Sets up a CAPO graph plotted against relative time, with RelTime as the only X axis. The left Y
 * axis offers a fixed list of value types, and the right Y axis offers the same list with None in
 * front.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Toolbox.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoTimeGraphViewModel : CapoGraphViewModelBase
    {
        /// <summary>
        /// Unlike the temperature graph, this list includes Temp so temperature can be plotted over
        /// time, giving 15 entries.
        /// </summary>
        private static readonly List<CapoValueType> DefaultYAxis = new List<CapoValueType>
        {
            CapoValueType.Tand,
            CapoValueType.CXP, CapoValueType.CXS, CapoValueType.LXP, CapoValueType.LXS,
            CapoValueType.PF,
            CapoValueType.Q_Ind, CapoValueType.Temp, CapoValueType.S, CapoValueType.P, CapoValueType.S_AT_10KV, CapoValueType.P_AT_10KV,
            CapoValueType.IX_MA, CapoValueType.IFE, CapoValueType.IM
        };

        /// <summary>
        /// Union keeps None first and skips duplicates, so the right axis offers None plus all 15
        /// left-axis types.
        /// </summary>
        private static readonly List<CapoValueType> NoneAndDefaultYAxis = new List<CapoValueType> { CapoValueType.None }.Union(DefaultYAxis).ToList();

        private static readonly List<CapoValueType> DefaultXAxis = new List<CapoValueType> { CapoValueType.RelTime };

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

        /// <summary>
        /// The results go straight to the inherited SetResults, so the graph has data as soon as it
        /// is built.
        /// </summary>
        public CapoTimeGraphViewModel(List<CAPOResult> results, IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
            SetResults(results);
        }

        public CapoTimeGraphViewModel(IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
        }
    }
}
