/*
 * Pairs a key of any type with an identity made of an int key and a brush, plus an optional extra
 * object; Key and Value are set only in the constructor, while Additional stays settable.
 */
using System.Windows.Media;

namespace Peldetix.Toolbox.Library.Data
{
    public class IdentDataSource<T> : IIdentDataSource<T>
    {
        public IdentDataSource(T key, IIdentity<int, SolidColorBrush> value) : this(key, value, null) { }

        public IdentDataSource(T key, IIdentity<int, SolidColorBrush> value, object additional)
        {
            Key = key;
            Value = value;

            if (additional != null)
            {
                Additional = additional;
            }
        }

        public T Key { get; private set; }

        public IIdentity<int, SolidColorBrush> Value { get; private set; }

        public object Additional { get; set; }
    }
}
