using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.View
{
    /// <summary>
    /// Sequenz-Ansicht eines Profils: Werkzeugkasten, Workflow-Designer, Eigenschaften und das
    /// Ablaufprotokoll. Tag trägt den Profil-Controller (die Editoren suchen ihn über den Namen
    /// "sequenceView"); Uid ist die Id der Instanz.
    /// </summary>
    public partial class ApplicationView : UserControl
    {
        public ApplicationView(string id)
        {
            InitializeComponent();
            Uid = id;
        }
    }
}
