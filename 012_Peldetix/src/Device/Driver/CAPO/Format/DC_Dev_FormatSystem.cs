namespace Peldetix.Device.Driver.CAPO.Format
{
}
