/*
 * Adapts the SerialNET.Port driver to ISerialPortProvider. Every member is an explicit interface
 * implementation, so callers, and the class itself through thisInstance, reach them only via the
 * interface. Construction hands the license key to SerialNET.License, creates the port and applies
 * defaults (port 1, 9600 baud, 8 data bits, one stop bit). After that, properties pass straight to
 * _port, converting System.IO.Ports enums to SerialNET ones where needed. Open enables the port
 * and Close disables it, reads delegate to the driver's Read overloads, and writes send
 * CRLF-separated pieces one at a time.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Peldetix.Library.CE.SerialPort.WR
{
  //
  //
  public sealed class SerialPortStandardProvider : SerialPortBase, ISerialPortProvider
  {
    //
    // Driver SerialNET
    //
    SerialNET.Port    _port = null;

    //
    //
    public System.IO.Ports.SerialPort   SerPort         { get { return null; } }


    //
    // Konstruktor triedy
    //
    public SerialPortStandardProvider()
    {
      // Inic drivera s defaultnou hodnotou licencneho klucia
      Init("SERIALNET_LICENSE_KEY_PLACEHOLDER");
    }

    //
    //
    //
    public SerialPortStandardProvider(string LicenseKey)
    {
      // Either constructor runs Init, so _port exists before any property is used.
      Init(LicenseKey);     
    }

    //
    //
    // deštruktor
    //
    ~SerialPortStandardProvider()
    {
      // Disposes the driver port when the object is collected, if Init created one.
      if (_port != null) _port.Dispose();
    }

    //
    // PROPERTIES 
    //

    int ISerialPortProvider.BaudRate
    {
      get
      {
        return _port.BaudRate;
      }
      set
      {
        _port.BaudRate = value;
      }
    }

    bool ISerialPortProvider.Break
    {
      set
      {
        _port.Break = value;
      }
    }

    int ISerialPortProvider.ComPort
    {
      get
      {
        return _port.ComPort;
      }
      set
      {
        _port.ComPort = value;
      }
    }
    
    bool ISerialPortProvider.CTS
    {
      get
      {
        return _port.CTS;
      }
    }

    int ISerialPortProvider.DataBits
    {
      get
      {
        // The interface's DataBits is the driver's ByteSize.
        return _port.ByteSize;
      }
      set
      {
        _port.ByteSize = value;
      }
    }

    bool ISerialPortProvider.DCD
    {
      get
      {
        return _port.DCD;
      }
    }

    bool ISerialPortProvider.DSR
    {
      get
      {
        return _port.DSR;
      }
    }

    bool ISerialPortProvider.DTR
    {
      set
      {
        _port.DTR = value;
      }
    }

    bool ISerialPortProvider.Enabled
    {
      get
      {
        return _port.Enabled;
      }
      set
      {
        _port.Enabled = value;
      }
    }
    
    Handshake ISerialPortProvider.Handshake
    {
      set
      {
        // Write-only mapping onto SerialNET.Handshake. Both XON/XOFF variants set XonXoff, and a
        // value outside the four cases leaves the driver setting unchanged.
        switch (value)
        {
          case Handshake.None:
            _port.Handshake = SerialNET.Handshake.None;
            break;
          case Handshake.RequestToSend:
            _port.Handshake = SerialNET.Handshake.RTS;
            break;
          case Handshake.RequestToSendXOnXOff:
            _port.Handshake = SerialNET.Handshake.XonXoff;
            break;
          case Handshake.XOnXOff:
            _port.Handshake = SerialNET.Handshake.XonXoff ;
            break;
        }
      }
    }

    int ISerialPortProvider.InBufferCount
    {
      get
      {
        // Reports the driver's BufferSize, the same property that InBufferSize writes.
        return _port.BufferSize;
      }
    }

    int ISerialPortProvider.OutBufferCount
    {
      get
      {
        return 0;
      }
    }

    int ISerialPortProvider.InBufferSize
    {
      set
      {
        _port.BufferSize = value;
      }
    }

    bool ISerialPortProvider.InfraRed
    {
      set
      {
        _port.InfraRed = value;
      }
    }

    Parity ISerialPortProvider.Parity
    {
      set
      {
        // Parity.None corresponds to SerialNET.Parity.No. A value outside the five cases changes
        // nothing.
        switch (value)
        {
          case Parity.Even:
            _port.Parity = SerialNET.Parity.Even;
            break;
          case Parity.Mark:
            _port.Parity = SerialNET.Parity.Mark;
            break;
          case Parity.None:
            _port.Parity = SerialNET.Parity.No;
            break;
          case Parity.Odd:
            _port.Parity = SerialNET.Parity.Odd;
            break;
          case Parity.Space:
            _port.Parity = SerialNET.Parity.Space;
            break;
        }
      }
    }

    bool ISerialPortProvider.RI
    {
      get
      {
        return _port.RI;
      }
    }

    bool ISerialPortProvider.RTS
    {
      set
      {
        _port.RTS = value;
      }
    }

    string ISerialPortProvider.StartTrigger
    {
      get
      {
        return _port.StartTrigger;
      }
      set
      {
        _port.StartTrigger = value;
      }
    }

    StopBits ISerialPortProvider.StopBits
    {
      get
      {
        // Any driver value other than the three known ones is reported as StopBits.None.
        switch (_port.StopBits)
        {
          case SerialNET.StopBits.One:
            return StopBits.One;
          case SerialNET.StopBits.OneAndOneHalf:
            return StopBits.OnePointFive;
          case SerialNET.StopBits.Two:
            return StopBits.Two;
          default:
            return StopBits.None;
        }
      }
      set
      {
        switch (value)
        {
          case StopBits.One:
            _port.StopBits = SerialNET.StopBits.One;
            break;
          case StopBits.OnePointFive:
            _port.StopBits = SerialNET.StopBits.OneAndOneHalf;
            break;
          case StopBits.Two:
            _port.StopBits = SerialNET.StopBits.Two;
            break;
          // StopBits.None and unknown values leave the driver's current stop bits as they are.
          default:;
            break;
        }
      }
    }

    int ISerialPortProvider.Timeout
    {
      get
      {
        return _port.Timeout;
      }
      set
      {
        _port.Timeout = value;
      }
    }

    /// <summary>
    /// Kept only in this object; it is not passed to _port.
    /// </summary>
    string ISerialPortProvider.EndTrigger { get; set; }

    // 
    // METHODS 
    //
    bool ISerialPortProvider.Open()
    {
       // An already enabled port counts as success without touching it. Otherwise, success is
       // whatever Enabled reads back after the driver was asked to enable.
       if (thisInstance.Enabled == true)
          return true;

       thisInstance.Enabled=true;
       return thisInstance.Enabled;
        }

    bool ISerialPortProvider.Open(int ComPort)
    {
      thisInstance.ComPort = ComPort;
      return thisInstance.Open();      
    }

    bool ISerialPortProvider.Open(int ComPort, int BaudRate)
    {
      // Each overload sets one value and calls the next, so baud rate and port number are both in
      // place before enabling: Open(ComPort, BaudRate) calls Open(ComPort), which calls Open().
      thisInstance.BaudRate = BaudRate;
      return thisInstance.Open(ComPort);
    }

    void ISerialPortProvider.ClearBuffers()
    {
      _port.Purge();
    }

    void ISerialPortProvider.ClearInBuffer()
    {
      _port.Purge(true, false);
    }

    void ISerialPortProvider.ClearOutBuffer()
    {
      _port.Purge(false, true);
    }

    void ISerialPortProvider.Close()
    {
      thisInstance.Enabled=false;
   }
       
    string ISerialPortProvider.Read()
    {
      // Same as Read(0, Timeout), using the port's configured Timeout.
      return _port.Read(0, thisInstance.Timeout);
    }

    string ISerialPortProvider.Read(int Timeout)
    {
      return _port.Read(0, Timeout);
    }

    string ISerialPortProvider.Read(int BufferSize, int Timeout)
    {
      return _port.Read(BufferSize, Timeout);
    }

    string ISerialPortProvider.ReadLineCR(int Timeout)
    {
      // The terminator string is handed to the driver's Read overload together with the timeout.
      return _port.Read(null, "\r", Timeout);
    }

    string ISerialPortProvider.ReadLineLF(int Timeout)
    {
      return _port.Read(null, "\n", Timeout);
    }

    string ISerialPortProvider.ReadLineCRLF(int Timeout)
    {
      return _port.Read(null, "\r\n", Timeout);
    }

    string ISerialPortProvider.ReadLineTR(char TerminatorFrom, char TerminatorTo, int Timeout)
    {
      // Reads one character at a time and stops after the first one whose code lies in the
      // inclusive range TerminatorFrom..TerminatorTo, or when Read returns null. The terminator
      // stays in the result, so with the range '\n'..'\r' the input "AB\r" returns "AB\r".
      string rv = String.Empty;
      string ch = String.Empty;
      do
      {
        ch = this.thisInstance.Read(1, Timeout);
        rv = rv + ch;
      } while (ch != null && (ch[0] < TerminatorFrom || ch[0] > TerminatorTo));
      return rv;
    }


    string ISerialPortProvider.ReadLineTRLimited(char TerminatorFrom, char TerminatorTo, int Timeout, int MaxChar)
    {
        throw new Exception("The method or operation is not implemented.");
    }

    int ISerialPortProvider.Write(string Data)
    {
      // CRLF pairs become NUL so Split cuts there, and a CRLF is written between pieces. For
      // example, "A\r\nB" becomes Write("A"), Write("\r\n"), Write("B"), and a trailing CRLF ends
      // with Write(""). A NUL already in Data is also a cut point and goes out as CRLF. The result
      // is the sum of the driver's counts.
      Data = Data.Replace("\r\n", ((char)0).ToString());
      string[] strings = Data.Split((char)0);
      int count = strings.Length;
      int byteswritten = 0;
      for (int i = 0; i < count; i++)
      {
         byteswritten += _port.Write(strings[i]);
         if (i < count - 1)
         {
            byteswritten += _port.Write("\r\n");
         }
      }
      return byteswritten;
    }

    int ISerialPortProvider.Write(string Format, params object[] DataArgs)
    {
      // Formats first, then sends the text through the CRLF-splitting Write above.
      string s = String.Format(Format, DataArgs);
      return thisInstance.Write(s);
    }

    int ISerialPortProvider.Write(byte Data)
    {
      // The byte is sent as the single character with the same code, so 0x41 goes out as "A".
      return _port.Write(((char)Data).ToString());
    }

    //
    // Privatne metody
    //
    void Init(string LicenseKey)
    {
      // Prvá vec musíme urobiť je odobrať lic. key.
      SerialNET.License l = new SerialNET.License();
      l.LicenseKey = LicenseKey;
      
      // Vytvorit objekt CommPortu
      _port = new SerialNET.Port();

      // Inicializacia noveho objektu defaultnymi hodnotami.
      InitDefaultValues();
    }

    void InitDefaultValues()
    {
      // Nastaveni prvotnych hodnot
      thisInstance.ComPort = 1;
      // Parity, Handshake and Timeout are not set here, so they keep the values SerialNET.Port
      // starts with.
      thisInstance.BaudRate = 9600;
      thisInstance.DataBits = 8;
      thisInstance.StopBits = StopBits.One;
    }
  }
}
