// Stand-in for Resco.Controls.AdvancedList (Resco MobileForms Toolkit list control for the .NET
// Compact Framework). The CE code names only the namespace (a using); the list control is the
// framework's ListView.
namespace Resco.Controls.AdvancedList
{
    public class AdvancedList : System.Windows.Forms.ListView
    {
    }
}
