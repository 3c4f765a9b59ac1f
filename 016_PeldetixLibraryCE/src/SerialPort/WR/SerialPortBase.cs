using System.IO.Ports;

namespace Peldetix.Library.CE.SerialPort.WR
{
  //
  // Spoločný předok drivera
  public abstract class SerialPortBase
  {
    //
    // referencia priamo na ISerialPortProvider interface
    //
    protected ISerialPortProvider   thisInstance        { get { return (ISerialPortProvider)this; } }

  }
}
