/*
 * Adapts winding resistance graph visibility for the Xceed property grid: three switches under "4.
 * Graphs", listed in order 2 to 4. Each switch has no backing field and reads and writes a flag on
 * the inherited Container, raising a change notification under its own name. Setting a new
 * container switches all three graphs on while raiseProperyChanged is cleared.
 */
namespace Peldetix.Toolbox.Lite.Edit
{
    using System.ComponentModel;
    using Component.Common.Models;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    /// <summary>
    /// Lite profile Winding Resistance's <see cref="WrPropertyGridModel" />
    /// </summary>
    internal class WrPropertyGridModel : PropertyGridModelBase
    {
        [Category("4. Graphs")]
        [PropertyOrderAttribute(2)]
        [DisplayName("Caption")]
        [Description("Show winding resistance caption graph")]
        public bool ShowCaptionGraph
        {
            // Because the value lives only in the container, this switch always shows the
            // container's current flag.
            get => Container.ShowWindingResistanceCaptionGraph;
            set
            {
                Container.ShowWindingResistanceCaptionGraph = value;
                RaiseOnPropertyChanged(nameof(ShowCaptionGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(3)]
        [DisplayName("Tap")]
        [Description("Show winding resistance tap graph")]
        public bool ShowTapGraph
        {
            get => Container.ShowWindingResistanceTapGraph;
            set
            {
                Container.ShowWindingResistanceTapGraph = value;
                RaiseOnPropertyChanged(nameof(ShowTapGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(4)]
        [DisplayName("Time")]
        [Description("Show winding resistance time graph")]
        public bool ShowTimeGraph
        {
            get => Container.ShowWindingResistanceTimeGraph;
            set
            {
                Container.ShowWindingResistanceTimeGraph = value;
                RaiseOnPropertyChanged(nameof(ShowTimeGraph));
            }
        }

        protected override void OnSetParameterContainer()
        {
            base.OnSetParameterContainer();

            // The flag is cleared while the defaults are written and set back to true afterwards.
            raiseProperyChanged = false;
            // Every new container starts with its caption, tap and time graphs shown, whatever
            // flags it held before.
            ShowCaptionGraph = true;
            ShowTapGraph = true;
            ShowTimeGraph = true;
            raiseProperyChanged = true;
        }
    }
}
