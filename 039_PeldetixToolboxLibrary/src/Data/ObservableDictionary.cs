/*
 * Keeps each entry in two stores. A list holds the entries in insertion order for enumeration,
 * copying, Keys, Values and the indexes in change events. A hash dictionary serves lookups and
 * catches duplicate keys. Every change updates both stores, then raises one CollectionChanged and
 * property changes for Count, Keys, Values and the indexer. Lookups go through the dictionary;
 * replace and remove also scan the list for the entry's position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Peldetix.Toolbox.Library.Data
{
    /// <summary>
    /// Dictionary that keeps its entries in the order they were added and tells bound views about
    /// every change (collection and Count/Keys/Values).
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly List<KeyValuePair<TKey, TValue>> items = new List<KeyValuePair<TKey, TValue>>();
        private readonly Dictionary<TKey, TValue> lookup = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count => items.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Keys and Values build a new list, in insertion order, on each call, so editing the
        /// returned list does not change the dictionary.
        /// </summary>
        public ICollection<TKey> Keys => items.Select(i => i.Key).ToList();

        public ICollection<TValue> Values => items.Select(i => i.Value).ToList();

        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException from the inner dictionary.
            get => lookup[key];
            set
            {
                // An existing key is replaced in place, keeping its position, and reported as
                // Replace with the old and new pair at that index. An unknown key is appended
                // through Add.
                if (lookup.ContainsKey(key))
                {
                    var index = IndexOf(key);
                    var oldItem = items[index];
                    var newItem = new KeyValuePair<TKey, TValue>(key, value);
                    items[index] = newItem;
                    lookup[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            // The dictionary is updated first, so a duplicate or null key throws before the list
            // changes, and the two stores never disagree.
            lookup.Add(key, value);
            var item = new KeyValuePair<TKey, TValue>(key, value);
            items.Add(item);
            // The new pair sits at the end of the list, so the third entry added is reported at
            // index 2.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, items.Count - 1));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            // The dictionary removal tells whether the key existed. An unknown key returns false
            // with no list scan and no event.
            if (!lookup.Remove(key))
            {
                return false;
            }

            var index = IndexOf(key);
            var item = items[index];
            items.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            return true;
        }

        /// <summary>
        /// The pair form removes only when the key is present with an equal value under the default
        /// comparer.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public void Clear()
        {
            lookup.Clear();
            items.Clear();
            // Reset carries no items, so listeners must re-read the whole collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => lookup.ContainsKey(key);

        public bool Contains(KeyValuePair<TKey, TValue> item) =>
            lookup.TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);

        public bool TryGetValue(TKey key, out TValue value) => lookup.TryGetValue(key, out value);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        private int IndexOf(TKey key)
        {
            // The default comparer matches the one the inner dictionary uses, since it is built
            // without a comparer, so both stores find the same keys.
            var comparer = EqualityComparer<TKey>.Default;
            return items.FindIndex(i => comparer.Equals(i.Key, key));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Keys)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Values)));
            // "Item[]" is the property name bindings use for indexer changes, so views bound to a
            // key refresh too.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
