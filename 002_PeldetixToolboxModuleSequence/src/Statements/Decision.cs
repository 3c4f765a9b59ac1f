/*
 * Declares a decision activity whose Condition selects between the True and False flow nodes. Its
 * own Execute throws NotSupportedException if the activity is ever run directly.
 */
using System;
using System.Activities;
using System.Activities.Statements;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Markup;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(Decision), "Decision.png")]
    public sealed class Decision : NativeActivity
    {
        [DefaultValue("")]
        public Activity<bool> Condition { get; set; }

        [DefaultValue("")]
        [DependsOn("True")]
        public FlowNode False { get; set; }

        [DefaultValue("")]
        [DependsOn("Condition")]
        public FlowNode True { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            throw new NotSupportedException();
        }
    }
}
