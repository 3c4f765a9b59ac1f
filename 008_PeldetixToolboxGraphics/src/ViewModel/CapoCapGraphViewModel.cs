/*
 * Configures the axis choices for a CAPO graph plotted against Caption. The left Y axis offers a
 * fixed list of value types, the right Y axis offers the same list with None added, and Caption is
 * the only X axis option. All plotting is left to CapoGraphViewModelBase.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.CAPO;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoCapGraphViewModel : CapoGraphViewModelBase
    {
        private static readonly List<CapoValueType> DefaultYAxis = new List<CapoValueType>
        {
            CapoValueType.Tand,
            CapoValueType.CXP,CapoValueType.CXS,CapoValueType.LXP,CapoValueType.LXS,
            CapoValueType.PF,
            CapoValueType.Q_Ind,CapoValueType.S,CapoValueType.P,CapoValueType.S_AT_10KV,CapoValueType.P_AT_10KV,
            CapoValueType.IX_MA, CapoValueType.IFE, CapoValueType.IM
        };

        /// <summary>
        /// None is placed first, and Union keeps the order and drops any duplicate, so the right
        /// axis offers None plus the 14 left-axis types.
        /// </summary>
        private static readonly List<CapoValueType> NoneAndDefaultYAxis = new List<CapoValueType> { CapoValueType.None }.Union(DefaultYAxis).ToList();

        private static readonly List<CapoValueType> DefaultXAxis = new List<CapoValueType> { CapoValueType.Caption };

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
        /// Unlike the other CAPO graphs, this one has no constructor that takes results.
        /// </summary>
        public CapoCapGraphViewModel(IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
        }
    }
}
