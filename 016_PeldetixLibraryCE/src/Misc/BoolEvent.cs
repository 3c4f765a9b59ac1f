/*
 * Holds a boolean and calls OnChange only when the value actually changes.
 */
using System;

namespace Peldetix.Library.CE.Misc
{
    public class BoolEvent
    {
        private bool _Value;
        public Action<bool> OnChange;

        public BoolEvent(bool InitValue, Action<bool> onChange)
        {
            this.OnChange = onChange;
            // Starting from the opposite value forces the first assignment through the setter, so
            // OnChange fires once with InitValue during construction.
            this._Value = !InitValue;
            this.Value = InitValue;
        }

        public bool Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    this._Value = value;
                    if (OnChange != null) 
                        OnChange(value);
                    }
                
            }
        }

        public void Set() { Value = true; }
        public void Clr() { Value = false; }
    }
}
