/*
 * Holds a single public integer field and nothing else.
 */
namespace Peldetix.Library.CT1
{
  public class DeviceControl_Glb
  {
    public int abc;
  }
}
