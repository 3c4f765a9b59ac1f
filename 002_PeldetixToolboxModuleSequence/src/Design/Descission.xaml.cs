/*
 * Code-behind for a workflow designer view element whose constructor calls the base constructor
 * and then loads its XAML-defined content.
 */
using System.Activities.Presentation;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.Design
{
    /// <summary>
    /// Interaction logic for Descission.xaml
    /// </summary>
    public partial class Descission : WorkflowViewElement
    {
        public Descission() : base()
        {
            this.InitializeComponent();
        }
    }
}
