/*
 * Turns a VectorDiagrams object into positioned text and line containers for binding. Each of
 * three symbol columns is translated to its own x origin and shifted vertically by an alignment
 * factor. Each Calculate call replaces the previous contents of both collections.
 */
using System.Collections.ObjectModel;
using Peldetix.DataAdapter.Diagramm;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Component.Controls
{
    public class VectorGroupSymbolViewModel
    {
        /// <summary>
        /// Column origins are -70, 0 and 70. When the third label set is null, all three move right
        /// by 35, giving -35, 35 and 105.
        /// </summary>
        private const float VD_Origin_X = -70f;
        private const float VD_Origin_Y = 0f;
        private const float VD_Origin_dX = 70f;

        // Default values
        private const float DEFAULT_LABEL_SCALE = 20.0f;
        private const float DEFAULT_LINE_SCALE = 20.0f;
        private const float DEFAULT_LINE_THICKNESS = 2.0f;

        public VectorGroupSymbolViewModel()
        {
            LabelScale = DEFAULT_LABEL_SCALE;
            LineScale = DEFAULT_LINE_SCALE;
            LineThickness = DEFAULT_LINE_THICKNESS;
            Lines = new ObservableCollection<ConfigurationLineParameterContainer>();
            Labels = new ObservableCollection<ConfigurationTextParameterContainer>();
        }

        // Scaling factors
        public float LabelScale { get; set; }
        public float LineScale { get; set; }
        public float LineThickness { get; set; }

        // Collections for UI binding
        public ObservableCollection<ConfigurationLineParameterContainer> Lines { get; }
        public ObservableCollection<ConfigurationTextParameterContainer> Labels { get; }

        /// <summary>
        /// Calculates vector positions using the existing VectorDiagram logic
        /// </summary>
        public void Calculate(VectorDiagrams vd)
        {
            // Clearing comes first, so a null diagram or null label array leaves both collections
            // empty.
            Lines.Clear();
            Labels.Clear();

            if (vd == null || vd.VDLabels == null) { return; }

            // Calculate origin of dX
            float x = VD_Origin_X;

            // Check if high voltage does have a jump
            if (vd.VDLabels[2] == null)
            {
                x += VD_Origin_dX / 2;
            }

            // Assumes VDLabels, VDLines and AlignY() each have at least three entries, and that
            // VDLines itself is non-null.
            for (int i = 0; i < 3; i++)
            {
                // Align the symbol in Y direction
                float yAlign = vd.AlignY()[i] * LabelScale;

                // Calculate origin according to x position
                float tx = x + VD_Origin_dX * i;
                float ty = VD_Origin_Y;

                // Build dynamic labels
                if (vd.VDLabels[i] != null)
                {
                    foreach (var label in vd.VDLabels[i])
                    {
                        if (!string.IsNullOrEmpty(label.Text))
                        {
                            // Example: PosX 1, PosY 0.5, LabelScale 20, column 1 with origin 0 and
                            // an alignment value of 0.5 (yAlign 10). Then px = 20 + 0 - 10 = 10
                            // and py = 10 + 0 - 10 - 6 = -6. Labels with empty text are skipped.
                            float px = (label.xy.PosX * LabelScale) + tx;
                            float py = ((label.xy.PosY * LabelScale) + ty) - yAlign;

                            py -= 6;
                            px -= 10; // Some magic numbers for alignment

                            Labels.Add(new ConfigurationTextParameterContainer { X = px, Y = py, Text = label.Text });

                        }
                    }
                }

                // Build lines to symbol
                if (vd.VDLines[i] != null)
                {
                    foreach (var line in vd.VDLines[i])
                    {
                        // Line points use LineScale, but the vertical shift yAlign is always
                        // computed with LabelScale.
                        float x1 = (line.P1.PosX * LineScale) + tx;
                        float y1 = (line.P1.PosY * LineScale) + ty;
                        float x2 = (line.P2.PosX * LineScale) + tx;
                        float y2 = (line.P2.PosY * LineScale) + ty;

                        y1 -= yAlign;
                        y2 -= yAlign;

                        Lines.Add(new ConfigurationLineParameterContainer { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 });

                    }
                }
            }
        }
    }
}
