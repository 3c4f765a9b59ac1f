/*
 * Exposes four CT data-section switches of the lite profile to a WPF property grid. Each property
 * reads or writes a flag on the shared Container instead of a field of its own, and it reports the
 * change under its own name after the write. On a new container the override lets the base class
 * run first, then switches all four sections on while the notification flag is false.
 */
namespace Peldetix.Toolbox.Lite.Edit
{
    using System.ComponentModel;
    using Component.Common.Models;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    /// <summary>
    /// Lite profile CT's <see cref="CtPropertyGridModel" />
    /// </summary>
    internal class CtPropertyGridModel : PropertyGridModelBase
    {
        /// <summary>
        /// PropertyOrder 2 to 5 sets the sequence of the four switches inside the "4. Data"
        /// category of the grid.
        /// </summary>
        [Category("4. Data")]
        [PropertyOrderAttribute(2)]
        [DisplayName("Summary")]
        [Description("Show CT summary data")]
        public bool ShowSummaryData
        {
            get => Container.ShowCtSummaryData;
            set
            {
                // Writing the container before raising the change means a listener that reads
                // ShowSummaryData already gets the new value.
                Container.ShowCtSummaryData = value;
                RaiseOnPropertyChanged(nameof(ShowSummaryData));
            }
        }

        [Category("4. Data")]
        [PropertyOrderAttribute(3)]
        [DisplayName("Excitation")]
        [Description("Show CT excitation data")]
        public bool ShowExcitationData
        {
            get => Container.ShowCtExcitationData;
            set
            {
                Container.ShowCtExcitationData = value;
                RaiseOnPropertyChanged(nameof(ShowExcitationData));
            }
        }

        [Category("4. Data")]
        [PropertyOrderAttribute(4)]
        [DisplayName("Act")]
        [Description("Show CT act data")]
        public bool ShowActData
        {
            get => Container.ShowCtActData;
            set
            {
                Container.ShowCtActData = value;
                RaiseOnPropertyChanged(nameof(ShowActData));
            }
        }

        [Category("4. Data")]
        [PropertyOrderAttribute(5)]
        [DisplayName("Turns ratio")]
        [Description("Show CT turns ratio data")]
        public bool ShowTurnsratioData
        {
            get => Container.ShowCtTurnsratioData;
            set
            {
                Container.ShowCtTurnsratioData = value;
                RaiseOnPropertyChanged(nameof(ShowTurnsratioData));
            }
        }

        /// <summary>
        /// Whenever a container is set, all four CT data sections are switched on, overriding the
        /// container's values.
        /// </summary>
        protected override void OnSetParameterContainer()
        {
            // The base runs first so its handling of the new container is finished before the
            // setters write through Container.
            base.OnSetParameterContainer();

            // The flag is false only while the four sections are forced on, and it is true again
            // right after, so later user edits run with it set.
            raiseProperyChanged = false;
            ShowSummaryData = true;
            ShowExcitationData = true;
            ShowActData = true;
            ShowTurnsratioData = true;
            raiseProperyChanged = true;
        }
    }
}
