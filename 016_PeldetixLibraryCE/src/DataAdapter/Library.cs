/*
 * Declares an empty Library class with only a parameterless constructor.
 */
namespace Peldetix.Library.CE.DataAdapter
{
    public class Library
    {
        public Library()
        {
        }
    }
}
