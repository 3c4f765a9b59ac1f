/*
 * Records which test is meant; the ParaTest enum shown has the single value tbd.
 */
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CT1.Devices
{
    public class TestParameter
    {
        public enum ParaTest
        {
            tbd = 0,
        }
        public ParaTest Test;

        public TestParameter(ParaTest test)
        {
            Test = test;
        }
    }
}
