/*
 * Holds a VectorGroupsGraphic built from the given profile and exposes it through a read-only
 * property.
 */
using Peldetix.Toolbox.DataExport.Views;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    public class VectorGraphicsPlotter
    {
        public VectorGraphicsPlotter(Profile profile)
        {
          Graphic = new VectorGroupsGraphic(profile);

        }

        public VectorGroupsGraphic Graphic { get; private set; }
    }
}
