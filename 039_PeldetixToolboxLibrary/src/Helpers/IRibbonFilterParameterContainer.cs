/*
 * Holds filter settings: two profile column names, each with a keyword, an optional date range for
 * trafo checks, and a flag to exclude templates.
 */
using System;

namespace Peldetix.Toolbox.Library.Helpers
{
    public interface IRibbonFilterParameterContainer
    {
        string FirstProfileColumn { get; set; }
        string FirstProfileColumnKeyword { get; set; }
        string SecondProfileColumne { get; set; }
        string SecondProfileColumntKeyword { get; set; }
        DateTime? TrafoCheckEndDate { get; set; }
        DateTime? TrafoCheckStartDate { get; set; }
        bool ExcludeTemplatesFromFilter { get; set; }
    }
}
