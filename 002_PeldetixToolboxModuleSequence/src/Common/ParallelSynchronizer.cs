/*
 * Offers Add and Remove for IExtendedActivity instances; as the bodies stand, both calls return
 * without changing any state.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    internal class ParallelSynchronizer
    {
        public void Add(IExtendedActivity activity)
        {

        }
        public void Remove(IExtendedActivity activity)
        {

        }
    }
}
