using System.Activities;
using System.ComponentModel;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    /// <summary>
    /// Hülle um eine Anweisung (Body); führt sie aus und ist danach fertig. Ihr Designer ist
    /// AsyncActivityWrapperDesigner (SequenceHelper.RegisterCustomMetadata).
    /// </summary>
    public sealed class AsyncActivityWrapper : NativeActivity
    {
        [Browsable(false)]
        public Activity Body { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            if (Body != null)
            {
                context.ScheduleActivity(Body);
            }
        }
    }
}
