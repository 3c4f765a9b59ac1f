using System.Windows.Controls;
using Peldetix.DataAdapter.Diagramm;

namespace Peldetix.Toolbox.Component.Controls
{
    /// <summary>
    /// Draws the vector group symbols of one VectorDiagrams: the lines and labels its
    /// VectorGroupSymbolViewModel (Context) calculates. Scales are set on Context before the
    /// diagram is assigned.
    /// </summary>
    public partial class VectorGroupSymbolView : UserControl
    {
        private VectorDiagrams currentVectorDiagrams;

        public VectorGroupSymbolView()
        {
            Context = new VectorGroupSymbolViewModel();
            InitializeComponent();
        }

        public VectorGroupSymbolViewModel Context { get; }

        public VectorDiagrams CurrentVectorDiagrams
        {
            get => currentVectorDiagrams;
            set
            {
                currentVectorDiagrams = value;
                Context.Calculate(value);
            }
        }
    }
}
