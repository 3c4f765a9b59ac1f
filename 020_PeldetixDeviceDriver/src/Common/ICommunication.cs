/*
 * Internal string-based transport contract: send, send and wait for a reply, receive.
 */
using Peldetix.Device.Driver.Common;
using System.IO.Ports;

namespace Peldetix.Device.Driver.Common
{
    interface ICommunication
    {
        void Send(string data);

        string SendAndReceive(string data);

        string Receive();
    }
}
