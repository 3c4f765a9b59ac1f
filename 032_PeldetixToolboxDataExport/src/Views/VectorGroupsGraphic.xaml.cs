using System.Windows.Controls;
using Peldetix.Toolbox.DataExport.ViewModel;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.DataExport.Views
{
    /// <summary>
    /// The vector group symbols of a profile, one below the other, for the report's profile
    /// graphic.
    /// </summary>
    public partial class VectorGroupsGraphic : UserControl
    {
        public VectorGroupsGraphic(Profile profile)
        {
            InitializeComponent();
            DataContext = new VectorGroupGraphicModel(profile);
        }
    }
}
