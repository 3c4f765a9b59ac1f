/*
 * Picks a WPF data template by item type. CtSummaryViewModel items get the resource keyed
 * summaryTemplate, and every other item, null included, gets tapGroupTemplate.
 */
using Peldetix.Toolbox.Graphics.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Graphics.Common
{
    public class CtContentTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            string templateResourceKey = null;
            if (item is CtSummaryViewModel)
            {
                templateResourceKey = "summaryTemplate";
            }
            else
            {
                templateResourceKey = "tapGroupTemplate";
            }
            // The container must be a FrameworkElement or the cast throws, and FindResource throws
            // if no resource with that key is found.
            return (DataTemplate)((FrameworkElement)container).FindResource(templateResourceKey);
        }
    }
}
