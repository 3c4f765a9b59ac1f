/*
 * Supplies axis choice lists for a CAPO graph plotted against frequency: the left and right Y axes
 * offer the same fourteen values, with None added first on the right, and the X axis offers only
 * Freq. One constructor passes a list of CAPOResult to SetResults from the base class; the other
 * leaves results for later. All lists are static and shared by every instance.
 */
using Peldetix.Device.Driver.CAPO;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CapoFrequencyGraphViewModel : CapoGraphViewModelBase
    {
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

        /// <summary>
        /// The base constructor runs first, so the messenger is already stored when SetResults is
        /// called with the results.
        /// </summary>
        public CapoFrequencyGraphViewModel(List<CAPOResult> results, IMessenger mMessengerInstance) : base(mMessengerInstance)
        {
            this.SetResults(results);
        }

        public CapoFrequencyGraphViewModel(IMessenger mMessengerInstance) : base(mMessengerInstance)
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
        /// Yields None followed by the 14 DefaultYAxis entries; it must be declared after
        /// DefaultYAxis, since static initializers run in order and Union on a null source throws.
        /// </summary>
        private static readonly List<CapoValueType> NoneAndDefaultYAxis =
            new List<CapoValueType>(new CapoValueType[] { CapoValueType.None }.Union(DefaultYAxis));

        /// <summary>
        /// With one entry, the X axis choice is fixed to frequency.
        /// </summary>
        private static readonly List<CapoValueType> DefaultXAxis = new List<CapoValueType>()
        {
            CapoValueType.Freq
        };
    }
}
