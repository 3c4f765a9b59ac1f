// Stand-in for OxyPlot.Wpf.PlotView (OxyPlot's WPF control): a Control that holds the PlotModel
// it shows (Model) and is registered for the xmlns "http://oxyplot.org/wpf". It attaches itself to
// the model as the model's view, so PlotModel.InvalidatePlot reaches it; it draws nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf
{
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            "Model", typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, OnModelChanged));

        private PlotModel currentModel;

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public PlotModel ActualModel => currentModel;

        Model IView.ActualModel => currentModel;

        /// <summary>
        /// OxyPlot's PlotView returns its Controller, or a default PlotController when none is set,
        /// so mouse and key input reach the plot; this stub gives null.
        /// </summary>
        public IController ActualController => null;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        public void InvalidatePlot(bool updateData = true)
        {
            if (currentModel != null)
            {
                lock (currentModel.SyncRoot)
                {
                    ((IPlotModel)currentModel).Update(updateData);
                }
            }
        }

        public void HideTracker()
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void SetClipboardText(string text)
        {
            Clipboard.SetText(text);
        }

        public void SetCursorType(CursorType cursorType)
        {
        }

        /// <summary>
        /// This stub does nothing here, while OxyPlot's PlotView shows the tracker at the hit
        /// point.
        /// </summary>
        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (PlotView)d;
            if (view.currentModel != null)
            {
                ((IPlotModel)view.currentModel).AttachPlotView(null);
            }

            view.currentModel = (PlotModel)e.NewValue;
            if (view.currentModel != null)
            {
                ((IPlotModel)view.currentModel).AttachPlotView(view);
                view.InvalidatePlot();
            }
        }
    }
}
