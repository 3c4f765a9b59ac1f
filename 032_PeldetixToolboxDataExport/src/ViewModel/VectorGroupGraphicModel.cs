/*
 * Turns a profile into one VectorGroupSymbolView, 70 units high, per individual vector diagram,
 * and collects them in an observable collection for binding.
 */
using System.Collections.ObjectModel;
using Peldetix.Toolbox.Component.Controls;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Common;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    class VectorGroupGraphicModel
    {
        public VectorGroupGraphicModel(Profile profile)
        {
            Graphic = new ObservableCollection<VectorGroupSymbolView>();

            // Reading Result blocks the constructor until the diagram extraction has finished.
            foreach (var item in VectorDiagramsExtractor.GetIndividualDiagramObjects(profile).Result)
            { 
                Graphic.Add(new VectorGroupSymbolView
                {
                    CurrentVectorDiagrams = item,
                    Height = 70
                });
            }
        }

        public ObservableCollection<VectorGroupSymbolView> Graphic { get; private set; }
    }
}
