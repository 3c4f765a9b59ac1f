/*
 * Offers the entries of WorkflowDataService.TurnRatioWsSelectionSource as an exclusive
 * property-grid drop-down, with a single cached list shared by every instance.
 */
using Peldetix.Toolbox.Module.Sequence.Common;

using System.ComponentModel;
using System.Linq;

namespace Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters
{
    public class TrWsSelectionTypeConverter : StringConverter
    {
        private static StandardValuesCollection svc;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if(svc == null)
            {
                // The source is copied on the first request only, so every instance shows that
                // first snapshot.
                svc = new StandardValuesCollection(WorkflowDataService.TurnRatioWsSelectionSource.ToArray());
            }
            return svc;
        }
    }
}
