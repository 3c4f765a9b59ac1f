/*
 * Sets up a CAPO graph plotted against temperature. The left Y axis offers a fixed set of value
 * types, the right Y axis offers the same set with None in front, and Temp is the only X axis.
 * Results can be handed in when the graph is built.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Toolbox.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoTempGraphViewModel : CapoGraphViewModelBase
    {
        #region Private Fields
        /// <summary>
        /// Temp is left out of these 14 types because it is the X axis here, while the time and Ux
        /// graphs list it as a Y value.
        /// </summary>
        private static readonly List<CapoValueType> DefaultYAxis = new List<CapoValueType>
        {
            CapoValueType.Tand,
            CapoValueType.CXP, CapoValueType.CXS, CapoValueType.LXP, CapoValueType.LXS,
            CapoValueType.PF,
            CapoValueType.Q_Ind, CapoValueType.S, CapoValueType.P, CapoValueType.S_AT_10KV, CapoValueType.P_AT_10KV,
            CapoValueType.IX_MA, CapoValueType.IFE, CapoValueType.IM
        };

        /// <summary>
        /// Union keeps None as the first entry and removes duplicates, so the right axis offers 15
        /// choices.
        /// </summary>
        private static readonly List<CapoValueType> NoneAndDefaultYAxis = new List<CapoValueType> { CapoValueType.None }.Union(DefaultYAxis).ToList();

        private static readonly List<CapoValueType> DefaultXAxis = new List<CapoValueType> { CapoValueType.Temp };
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
        /// The results are passed to the inherited SetResults once the base constructor has run.
        /// </summary>
        public CapoTempGraphViewModel(List<CAPOResult> results, IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
            SetResults(results);
        }

        /// <summary>
        /// Creates the graph with no results set.
        /// </summary>
        public CapoTempGraphViewModel(IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
        }
        #endregion
    }
}
