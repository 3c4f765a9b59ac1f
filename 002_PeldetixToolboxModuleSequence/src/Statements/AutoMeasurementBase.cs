/*
 * Abstract workflow activity that leaves its Execute step for each subclass to supply.
 */
using System.Activities;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    public abstract class AutoMeasurementBase : NativeActivity
    {
        protected override abstract void Execute(NativeActivityContext context);
    }
}
