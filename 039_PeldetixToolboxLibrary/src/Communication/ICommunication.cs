using System;

namespace Peldetix.Toolbox.Library.Communication
{
   /// <summary>
   /// A text line channel to an instrument: the serial port or the ActiveSync USB link.
   /// </summary>
   public interface ICommunication
   {
      bool HasErrors { get; }

      Exception LastException { get; }

      void Send(string message);

      string Receive();

      string SendAndReceive(string message);
   }

   /// <summary>
   /// Result of Usb.Connect; OK and Connected are two names of the success value.
   /// </summary>
   public enum UsbConnectStatus
   {
      Connected = 0,
      OK = Connected,
      AlreadyConnected,
      ConnectFailed,
      DeviceNotPresent,
      InternalError,
      NetworkError
   }

   /// <summary>
   /// The ways an add-in's device can be reached. The spellings of the add-ins for one way are
   /// names of the same value.
   /// </summary>
   public enum CommunicationTypes
   {
      None = 0,
      Serial = 1,
      SERIAL = Serial,
      COM = Serial,
      COM_PORT = Serial,
      StandardSerial = Serial,
      Usb = 2,
      USB = Usb,
      usb = Usb,
      SpecialUsb = 3,
      PeldetixTRSlave = 4,
      USBPower = 5
   }
}
