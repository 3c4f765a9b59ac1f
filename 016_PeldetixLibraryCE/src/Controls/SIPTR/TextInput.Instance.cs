/*
 * Holds one static TextInput reference, shared by all instances, initially null.
 */
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.Controls.SIPTR
{
	public partial class TextInput : PopUpForm
	{
        private static TextInput _this = null;
 
    }
}
