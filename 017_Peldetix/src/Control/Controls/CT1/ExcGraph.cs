/*
 * Declares an empty class that holds no state and whose constructor does nothing.
 */
using System.Windows.Forms;

namespace Peldetix.Control.Controls.CT1
{
  public class ExcGraph
  {
    public ExcGraph()
    {
    }
  }
}
