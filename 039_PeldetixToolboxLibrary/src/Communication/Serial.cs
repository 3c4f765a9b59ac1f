using System;
using System.IO.Ports;

namespace Peldetix.Toolbox.Library.Communication
{
   /// <summary>
   /// Serial port of the add-in drivers: one command line out, the answer back, with the line end
   /// the driver sets in NewLine. An answer of several lines (a stored measurement block) is read
   /// as long as lines follow. Errors are kept in LastException instead of thrown.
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
            string answer = this.ReadLine();
            while (LineFollows())
               answer += this.NewLine + this.ReadLine();
            return answer.TrimEnd('\r', '\n');
         }
         catch (Exception ex)
         {
            _bHasErrors = true;
            _lastException = ex;
            return string.Empty;
         }
      }

      /// <summary>
      /// True when more of the answer arrives within FollowUpMilliseconds.
      /// </summary>
      private bool LineFollows()
      {
         for (int waited = 0; this.BytesToRead == 0; waited += 10)
         {
            if (waited >= FollowUpMilliseconds)
               return false;
            System.Threading.Thread.Sleep(10);
         }
         return true;
      }

      private const int FollowUpMilliseconds = 100;
   }
}
