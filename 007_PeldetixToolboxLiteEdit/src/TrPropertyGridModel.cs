/*
 * Adapts turn ratio graph visibility for the Xceed property grid: four switches under "4. Graphs",
 * listed in order 2 to 5. None of the switches has a backing field; each reads and writes a flag
 * on the inherited Container and then raises a change notification under its own name. When a new
 * container is set, all four graphs are switched on while the inherited raiseProperyChanged flag
 * is cleared, and the flag is set back to true afterwards.
 */
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace Peldetix.Toolbox.Lite.Edit
{
    using System.ComponentModel;
    using Component.Common.Models;

    /// <summary>
    /// Lite profile Turn Ratio's <see cref="TrPropertyGridModel" />
    /// </summary>
    internal class TrPropertyGridModel : PropertyGridModelBase
    {
        [Category("4. Graphs")]
        [PropertyOrderAttribute(2)]
        [DisplayName("Caption")]
        [Description("Show turn ratio caption graph")]
        public bool ShowCaptionGraph
        {
            // The grid shows and edits the container's flag directly, so a change made elsewhere
            // to the container appears here the next time the grid reads it.
            get => Container.ShowTurnRatioActualGraph;
            set
            {
                Container.ShowTurnRatioActualGraph = value;
                RaiseOnPropertyChanged(nameof(ShowCaptionGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(3)]
        [DisplayName("Angle")]
        [Description("Show turn ratio angle graph")]
        public bool ShowAngleGraph
        {
            get => Container.ShowTurnRatioAngleGraph;
            set
            {
                Container.ShowTurnRatioAngleGraph = value;
                RaiseOnPropertyChanged(nameof(ShowAngleGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(4)]
        [DisplayName("Deviation")]
        [Description("Show turn ratio deviation graph")]
        public bool ShowDeviationGraph
        {
            get => Container.ShowTurnRatioDeviationGraph;
            set
            {
                Container.ShowTurnRatioDeviationGraph = value;
                RaiseOnPropertyChanged(nameof(ShowDeviationGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(5)]
        [DisplayName("ITest")]
        [Description("Show turn ratio itest graph")]
        public bool ShowITestGraph
        {
            get => Container.ShowTurnRatioItestGraph;
            set
            {
                Container.ShowTurnRatioItestGraph = value;
                RaiseOnPropertyChanged(nameof(ShowITestGraph));
            }
        }

        protected override void OnSetParameterContainer()
        {
            // Base handling runs first, and the defaults below are written after it.
            base.OnSetParameterContainer();

            raiseProperyChanged = false;
            // Every new container starts with all four turn ratio graphs shown, which overwrites
            // any flags it held.
            ShowCaptionGraph = true;
            ShowAngleGraph = true;
            ShowDeviationGraph = true;
            ShowITestGraph = true;
            raiseProperyChanged = true;
        }
    }
}
