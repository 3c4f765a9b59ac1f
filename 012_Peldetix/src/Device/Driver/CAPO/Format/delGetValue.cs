/*
 * Declares a delegate that turns a value of any type into a double.
 */
namespace Peldetix.Device.Driver.CAPO.Format
{
    public delegate double delGetValue<T>(T res);
}
