/*
 * A custom exception type, with an optional message passed to System.Exception.
 */
namespace Peldetix.Library.CE.UserException
{
    public class OutOfRangeException : System.Exception
    {
        public OutOfRangeException() { }

        public OutOfRangeException(string msg)
            : base(msg)
        {
        }
    }
}
