/*
 * Workflow activity that holds an editable list of child activities and hands that list to the
 * workflow runtime as its children through metadata.
 */
using System.Activities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(AutomatedParallelMeasurements), "AutomatedParallelMeasurements.png")]
    public sealed class AutomatedParallelMeasurements : NativeActivity
    {
        public AutomatedParallelMeasurements() { Branches = new Collection<Activity>(); }

        /// <summary>
        /// Hidden from the property grid, so the branch list is not edited there as a plain
        /// property.
        /// </summary>
        [Browsable(false)]
        public Collection<Activity> Branches { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // Registering the collection as children lets the runtime validate each branch
            // together with this activity.
            metadata.SetChildrenCollection(Branches);
        }

    }
}
