/*
 * OxyPlot annotation that runs the base rendering and then passes the render context to a
 * caller-supplied drawing callback.
 */
using OxyPlot;
using OxyPlot.Annotations;
using System;

namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// Rendering liegt in Plot Control
    /// </summary>
    internal class DelegateAnnotation : Annotation
    {
        private readonly PlotModel model;

        public DelegateAnnotation(Action<IRenderContext> rendering, PlotModel model)
        {
            this.model = model;
            Rendering = rendering;
        }

        public Action<IRenderContext> Rendering { get; private set; }

        public override void Render(IRenderContext rc)
        {
            base.Render(rc);
            // If the constructor received a null callback, every render throws here.
            Rendering.Invoke(rc);
        }
    }
}
