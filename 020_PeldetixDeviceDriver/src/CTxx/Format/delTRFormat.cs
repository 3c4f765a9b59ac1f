/*
 * A separate delegate type with the CAPO delGetValue's signature; the two don't interchange.
 */
using Peldetix.Device.Driver.InformationHandling;

namespace Peldetix.Device.Driver.CTxx.Format
{
	public delegate double delGetValue<T>(T res);
}
