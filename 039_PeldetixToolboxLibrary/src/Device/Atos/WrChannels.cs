/*
 * Numbers channels from 1, so ch1 is 1 and no member has the value 0.
 */
namespace Peldetix.Toolbox.Library.Device.Atos
{
    public enum WrChannels
    {
        ch1 = 1,
        ch2 = 2,       
        ch3 = 3,
        ch4 = 4,
        
    }
}
