/*
 * Holds the ribbon's filter choices: two profile column names with a keyword each, an optional
 * check date range and a flag for excluding templates.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    #region Type definitions

    using System;

    public class RibbonFilterParameterContainer : IRibbonFilterParameterContainer
    {
        #region Properties

        public string FirstProfileColumn { get; set; }

        public string FirstProfileColumnKeyword { get; set; }

        public string SecondProfileColumne { get; set; }

        public string SecondProfileColumntKeyword { get; set; }

        public DateTime? TrafoCheckStartDate { get; set; }

        public DateTime? TrafoCheckEndDate { get; set; }

        /// <summary>
        /// Builds a new instance on each call, with null strings and dates and a false flag, so
        /// changing one result never affects another.
        /// </summary>
        public static IRibbonFilterParameterContainer Empty
        {
            get { return new RibbonFilterParameterContainer(); }
        }

        public bool ExcludeTemplatesFromFilter { get; set; }

        #endregion
    }

    #endregion
}
