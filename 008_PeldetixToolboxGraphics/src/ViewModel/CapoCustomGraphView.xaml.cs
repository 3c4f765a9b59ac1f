/*
 * Supplies the axis choice lists for a custom CAPO graph view model: the constructor only hands
 * the messenger to CapoGraphViewModelBase, and each override returns one of three static lists
 * shared by every instance. The right Y axis list is None followed by the left Y axis values, so
 * the right axis can be set to no series. The X axis offers five quantities.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.CAPO;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoCustomGraphViewModel : CapoGraphViewModelBase
    {
        /// <summary>
        /// Returns the same static list object to every instance, so a change made to it through
        /// one view model is seen by all.
        /// </summary>
        public override List<CapoValueType> YAxisLeftSeries
        {
            get { return DefaultYAxis; }
        }

        public override List<CapoValueType> YAxisRightSeries
        {
            get { return NoneAndDefaultYAxis; }
        }

        public override List<CapoValueType> XAxisSeries
        {
            get { return DefaultXAxis; }
        }

        public CapoCustomGraphViewModel(IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
        }

        private static readonly List<CapoValueType> DefaultYAxis = new List<CapoValueType>()
        {
            CapoValueType.Tand,
            CapoValueType.CXP,
            CapoValueType.CXS,
            CapoValueType.LXP,
            CapoValueType.LXS,
            CapoValueType.PF,
            CapoValueType.Q_Ind,
            CapoValueType.S,
            CapoValueType.P,
            CapoValueType.S_AT_10KV,
            CapoValueType.P_AT_10KV,
            CapoValueType.IX_MA,
            CapoValueType.IFE,
            CapoValueType.IM
        };

        /// <summary>
        /// Union keeps first-seen order and drops duplicates, giving None plus the 14 DefaultYAxis
        /// entries, 15 in all. It must stay below DefaultYAxis: static initializers run in
        /// declaration order, and Union on a still-null list would throw.
        /// </summary>
        private static readonly List<CapoValueType> NoneAndDefaultYAxis =
            new List<CapoValueType>(new CapoValueType[] { CapoValueType.None }.Union(DefaultYAxis));

        private static readonly List<CapoValueType> DefaultXAxis = new List<CapoValueType>()
        {
            CapoValueType.Ux,
            CapoValueType.Freq,
            CapoValueType.Temp,
            CapoValueType.RelTime,
            CapoValueType.Caption
        };
    }
}
