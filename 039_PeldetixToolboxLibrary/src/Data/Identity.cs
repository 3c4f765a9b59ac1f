/*
 * A key/value pair with an optional custom identifier object; all three are set only in the
 * constructor and are read-only from outside.
 */
namespace Peldetix.Toolbox.Library.Data
{
    /// <summary>
    /// Gegenstück zu KeyValuePair&lt;K, V&gt;.
    /// </summary>
    public class Identity<K, V> : IIdentity<K, V>
    {
        public Identity(K key, V value) : this(key, value, null) { }

        public Identity(K key, V value, object customIdentifier)
        {
            Key = key;
            Value = value;

            // A null argument leaves CustomIdentifier at its default of null, so the two-argument
            // constructor yields a pair with no identifier.
            if (customIdentifier != null)
            {
                CustomIdentifier = customIdentifier;
            }
        }

        public object CustomIdentifier { get; private set; }

        public K Key { get; private set; }

        public V Value { get; private set; }
    }
}
