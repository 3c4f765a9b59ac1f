using System;
using System.Text;

namespace Peldetix.Toolbox.Library.Data
{
    /// <summary>
    /// Represents a serializable key/value pair
    /// </summary>
    [Serializable]
    public struct SerializableKeyValuePair<TKey, TValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerializableKeyValuePair&lt;TKey, TValue&gt;"/> structure with the specified key and value.
        /// </summary>
        /// <param name="key">The object defined in each key/value pair</param>
        /// <param name="value">The definition associated with key</param>
        public SerializableKeyValuePair(TKey key, TValue value)
        {
            // As with any struct, the default value has a default key and value.
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// Gets or sets the value in the key/value pair.
        /// </summary>        
        public TValue Value
        {
            get { return value;}
            // Public setters, which KeyValuePair lacks, let serializers that need read/write
            // properties round-trip the pair. A pair read by value from a collection is a copy, so
            // setting it there leaves the stored pair unchanged.
            set { this.value = value; }
        } private TValue value;

        /// <summary>
        /// Gets or sets the key in the key/value pair.
        /// </summary>        
        public TKey Key
        {
            get { return key; }
            set { key = value; }
        } private TKey key;

        #region Public Methods
        /// <summary>
        /// Returns a string representation of this <see cref="SerializableKeyValuePair&lt;TKey, TValue&gt;"/>, using the string representations of the key and value.
        /// </summary>
        /// <returns>A string representation of this <see cref="SerializableKeyValuePair&lt;TKey, TValue&gt;"/>, using the string representations of the key and value.</returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append('[');
            // A null key or value prints as empty, e.g. "[, 5]". Key 3 and value "x" give "[3,
            // x]".
            if (Key != null)
                s.Append(Key.ToString());
            s.Append(", ");
            if (Value != null)
                s.Append(Value.ToString());
            s.Append(']');
            return s.ToString();
        } 
        #endregion
    }
}
