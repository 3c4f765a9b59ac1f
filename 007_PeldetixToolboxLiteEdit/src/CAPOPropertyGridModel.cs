/*
 * Exposes six CAPO graph switches of the lite profile to a WPF property grid. Each property has no
 * field of its own: it reads and writes a flag on the shared Container and reports the change
 * under its own property name after the write. When a new container is assigned, the override
 * first lets the base class run. It then turns all six flags on while the notification flag is
 * cleared.
 */
namespace Peldetix.Toolbox.Lite.Edit
{
    using System.ComponentModel;
    using Component.Common.Models;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    /// <summary>
    /// Lite profile CAPO's <see cref="CAPOPropertyGridModel" />
    /// </summary>
    internal class CAPOPropertyGridModel : PropertyGridModelBase
    {
        /// <summary>
        /// Category puts the six switches under one heading, and PropertyOrder 2 to 7 fixes their
        /// sequence within it; DisplayName and Description supply the label and help text the grid
        /// shows.
        /// </summary>
        [Category("4. Graphs")]
        [PropertyOrderAttribute(2)]
        [DisplayName("Time")]
        [Description("Show CAPO time graph")]
        public bool IncludeTimeGraph
        {
            // With no backing field, every read returns the current container's value, so after a
            // container swap the getter reports the new container without any copying.
            get => Container.IncludeCapoTimeGraph;
            set
            {
                // The container is written before the change is raised, so anything that reacts to
                // the notification reads the new value through the getter.
                Container.IncludeCapoTimeGraph = value;
                RaiseOnPropertyChanged(nameof(IncludeTimeGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(3)]
        [DisplayName("Tan δ / frequency")]
        [Description("Show CAPO tan delta over frequency graph")]
        public bool IncludeTandFreqGraph
        {
            get => Container.IncludeCapoTandFreqGraph;
            set
            {
                Container.IncludeCapoTandFreqGraph = value;
                RaiseOnPropertyChanged(nameof(IncludeTandFreqGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(4)]
        [DisplayName("Cx / frequency")]
        [Description("Show CAPO capacitance over frequency graph")]
        public bool IncludeCxFreqGraph
        {
            get => Container.IncludeCapoCxFreqGraph;
            set
            {
                Container.IncludeCapoCxFreqGraph = value;
                RaiseOnPropertyChanged(nameof(IncludeCxFreqGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(5)]
        [DisplayName("Temperature")]
        [Description("Show CAPO temperature graph")]
        public bool IncludeTempGraph
        {
            get => Container.IncludeCapoTempGraph;
            set
            {
                Container.IncludeCapoTempGraph = value;
                RaiseOnPropertyChanged(nameof(IncludeTempGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(6)]
        [DisplayName("Cx / test voltage")]
        [Description("Show CAPO capacitance over test voltage graph")]
        public bool IncludeCxUTestGraph
        {
            get => Container.IncludeCapoCxUTestGraph;
            set
            {
                Container.IncludeCapoCxUTestGraph = value;
                RaiseOnPropertyChanged(nameof(IncludeCxUTestGraph));
            }
        }

        [Category("4. Graphs")]
        [PropertyOrderAttribute(7)]
        [DisplayName("Tan δ / test voltage")]
        [Description("Show CAPO tan delta over test voltage graph")]
        public bool IncludeTandUTestGraph
        {
            get => Container.IncludeCapoTandUTestGraph;
            set
            {
                Container.IncludeCapoTandUTestGraph = value;
                RaiseOnPropertyChanged(nameof(IncludeTandUTestGraph));
            }
        }

        /// <summary>
        /// Whenever a container is set, all six CAPO graphs are switched on, overriding the
        /// container's values.
        /// </summary>
        protected override void OnSetParameterContainer()
        {
            // This runs before the six writes, so whatever the base prepares for the newly set
            // container is in place before the setters write through Container.
            base.OnSetParameterContainer();

            // The flag is false only for the six default writes below and is set back at the end,
            // so the user's later edits run with it true.
            raiseProperyChanged = false;
            IncludeTimeGraph = true;
            IncludeTandFreqGraph = true;
            IncludeCxFreqGraph = true;
            IncludeTempGraph = true;
            IncludeCxUTestGraph = true;
            IncludeTandUTestGraph = true;
            raiseProperyChanged = true;
        }
    }
}
