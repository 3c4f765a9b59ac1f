/*
 * Wraps a value so that every assignment calls SetAction, and also calls ChangeAction when the new
 * value differs from the old one. The old value remains readable in Value_1.
 */
using System; 

namespace Peldetix.Library.CE.Misc
{
    public class ObjectAction<T> 
    {
        public T Value_1;
        private T _value;
        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                Value_1 = _value;
                _value = value;

                if (SetAction != null) SetAction(value);
                // The comparison uses object.Equals, so assigning null over null fires no change.
                // SetAction always runs before ChangeAction, and both receive the new value.
                if (ChangeAction != null && (object.Equals(_value, Value_1) == false))
                {
                    ChangeAction(value);
                }
            }
        }

        public Action<T> SetAction;
        public Action<T> ChangeAction;

        public ObjectAction(Action<T> SetAction)
        {
            this.SetAction = SetAction;
        }

        public ObjectAction(Action<T> SetAction, Action<T> ChangeAction)
        {
            this.SetAction = SetAction;
            this.ChangeAction = ChangeAction;
        }

    }
}
