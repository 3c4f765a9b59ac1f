// Stand-in for Resco.Controls.AdvancedTree (Resco MobileForms Toolkit tree control for the .NET
// Compact Framework). The CE code names only the namespace (a using); the tree control is the
// framework's TreeView.
namespace Resco.Controls.AdvancedTree
{
    public class AdvancedTree : System.Windows.Forms.TreeView
    {
    }
}
