using System;
using System.IO.Ports;

namespace Peldetix.Toolbox.Library.Communication
{
   /// <summary>
   /// Serial port of the add-in drivers: one command line out, one answer line back, with the
   /// line end the driver sets in NewLine. Errors are kept in LastException instead of thrown.
   /// </summary>
   public class Serial : SerialPort, ICommunication
   {
      private bool _bHasErrors;
      private Exception _lastException;

      public bool HasErrors
      {
         get { return _bHasErrors; }
      }

      public Exception LastException
      {
         get { return _lastException; }
      }

      /// <summary>
      /// Sets the line settings in one call; the port must still be closed.
      /// </summary>
      public void SetPortSettings(int baudRate, int dataBits, StopBits stopBits, Parity parity, Handshake handshake)
      {
         this.BaudRate = baudRate;
         this.DataBits = dataBits;
         this.StopBits = stopBits;
         this.Parity = parity;
         this.Handshake = handshake;
      }

      public void Send(string message)
      {
         _bHasErrors = false;
         try
         {
            this.WriteLine(message);
         }
         catch (Exception ex)
         {
            _bHasErrors = true;
            _lastException = ex;
         }
      }

      public string Receive()
      {
         _bHasErrors = false;
         try
         {
            return this.ReadLine();
         }
         catch (Exception ex)
         {
            _bHasErrors = true;
            _lastException = ex;
            return string.Empty;
         }
      }

      public string SendAndReceive(string message)
      {
         _bHasErrors = false;
         try
         {
            this.DiscardInBuffer();
            this.WriteLine(message);
            return this.ReadLine();
         }
         catch (Exception ex)
         {
            _bHasErrors = true;
            _lastException = ex;
            return string.Empty;
         }
      }
   }
}
