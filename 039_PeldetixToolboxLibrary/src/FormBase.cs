using System.Windows.Forms;

namespace Peldetix.Toolbox.Library
{
    /// <summary>
    /// Base class of the add-in dialogs.
    /// </summary>
    public class FormBase : Form
    {
    }
}
