/*
 * Counts calls in a repeating cycle of Max steps and reports when the count lands on a chosen
 * position.
 */
namespace Peldetix.Library.CE.Misc
{
    public class CounterDivider
    {
        public int Counter;
        public int Max;
        public int Trigger;

        public CounterDivider(int max)
            : this(max, 0)
        { }

        public CounterDivider(int max, int Trigger)
        {
            Max = max;
            this.Trigger = Trigger;
            Counter = 0;
        }

        public bool Inc()
        {
            Counter++;
            // Wraps to 0 on reaching Max, so Counter stays within 0..Max-1; with Max 4 and Trigger
            // 0, Inc returns true on every fourth call.
            if (Counter >= Max)
            {
                Counter = 0;
            }
            return isTrigger();
        }
        public bool isTrigger()
        {
            return Counter == Trigger;
        }

        public bool isPosn(int n)
        {
            return Counter == n;
        }
    }
}
