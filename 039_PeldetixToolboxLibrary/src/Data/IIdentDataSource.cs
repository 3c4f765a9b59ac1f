/*
 * Defines a key–value identity with a custom identifier, and a keyed source whose value is an
 * int-keyed brush identity.
 */
namespace Peldetix.Toolbox.Library.Data
{
    using System.Windows.Media;

    public interface IIdentDataSource<T>
    {
        object Additional { get; set; }
        T Key { get; }

        IIdentity<int, SolidColorBrush> Value { get; }
    }

    public interface IIdentity<K, V>
    {
        object CustomIdentifier { get; }
        K Key { get; }
        V Value { get; }
    }
}
