/*
 * Narrows a profile query by up to two keyword conditions taken from the ribbon filter settings,
 * then passes it on to the trafo-check filtering. Each condition is a substring match on one
 * chosen profile column, added to source with Where. The two conditions therefore combine with
 * AND, and nothing runs against the database until the query is enumerated. When templates are not
 * excluded, every template row passes each keyword condition whatever its column values are.
 */
using System;
using System.Linq;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Data.Resources;


namespace Peldetix.Toolbox.Module.Data.Common
{
    internal static partial class DataFilterBuilder
    {
        #region Public Methods

        /// <summary>
        /// Builds the filter set based on the given input parameters.
        /// </summary>
        /// <param name="context">The Database context to use as the initial query base.</param>
        /// <param name="filterParams">The container with the filter settings.</param>
        /// <param name="source">The original source query which will be updated with the additional filters.</param>
        public static void BuildFilter(ToolboxDatabaseEntities context, IRibbonFilterParameterContainer filterParams, ref IQueryable<Profile> source)
        {
            // StaticUi.SELECT marks a column choice that was left unset. When both choices are
            // unset, only FilterTrafoCheck changes the query.
            if (filterParams.FirstProfileColumn != StaticUi.SELECT)
            {
                // ExcludeTemplatesFromFilter is inverted here to become showAllTemplates. For
                // example, FirstProfileColumn PROFILE_NAME with keyword "T1" and
                // SecondProfileColumne PROFILE_OWNER with keyword "ab" keep the profiles whose
                // Name contains "T1" and whose Owner contains "ab". If templates are not excluded,
                // every template is kept as well.
                Filter(filterParams.FirstProfileColumn, filterParams.FirstProfileColumnKeyword, !filterParams.ExcludeTemplatesFromFilter, ref source);
            }

            if (filterParams.SecondProfileColumne != StaticUi.SELECT)
            {
                Filter(filterParams.SecondProfileColumne, filterParams.SecondProfileColumntKeyword, !filterParams.ExcludeTemplatesFromFilter, ref source);
            }

            // Runs after the column conditions, so it receives the already narrowed source. It
            // also gets context and the full filter settings for its own conditions.
            FilterTrafoCheck(context, filterParams, ref source);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Compares columne with each column constant in turn, and only the first match adds a
        /// condition. A columne that matches none of them leaves source unchanged.
        /// </summary>
        private static void Filter(string columne, string keyword, bool showAllTemplates, ref IQueryable<Profile> source)
        {
            if (columne == StaticUi.PROFILE_NAME)
            {
                if (showAllTemplates)
                {
                    // IsTemplate is nullable and a null counts as not a template, so such a row
                    // has to match the keyword like any ordinary profile.
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.Name.Contains(keyword));
                }
                else
                {
                    // With templates excluded from the bypass, templates stay in the result only
                    // if their own Name contains the keyword.
                    source = source.Where(p => p.Name.Contains(keyword));
                }
            }
            else if (columne == StaticUi.PROFILE_TYPE)
            {
                if (showAllTemplates)
                {
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.AddInfoTrafoType.Contains(keyword));
                }
                else
                {
                    source = source.Where(p => p.AddInfoTrafoType.Contains(keyword));
                }
            }
            else if (columne == StaticUi.PROFILE_SN)
            {
                if (showAllTemplates)
                {
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.AddInfoTrafoSN.Contains(keyword));
                }
                else
                {
                    source = source.Where(p => p.AddInfoTrafoSN.Contains(keyword));
                }
            }
            else if (columne == StaticUi.PROFILE_LOCATION)
            {
                if (showAllTemplates)
                {
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.AddInfoTrafoLocation.Contains(keyword));
                }
                else
                {
                    source = source.Where(p => p.AddInfoTrafoLocation.Contains(keyword));
                }
            }
            else if (columne == StaticUi.PROFILE_MANUFACTERER)
            {
                if (showAllTemplates)
                {
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.AddInfoTrafoManufacturer.Contains(keyword));
                }
                else
                {
                    source = source.Where(p => p.AddInfoTrafoManufacturer.Contains(keyword));
                }
            }
            else if (columne == StaticUi.PROFILE_CREATOR)
            {
                if (showAllTemplates)
                {
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.Creator.Contains(keyword));
                }
                else
                {
                    source = source.Where(p => p.Creator.Contains(keyword));
                }
            }
            else if (columne == StaticUi.PROFILE_OWNER)
            {
                if (showAllTemplates)
                {
                    source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || p.Owner.Contains(keyword));
                }
                else
                {
                    source = source.Where(p => p.Owner.Contains(keyword));
                }
            }
        }

        #endregion Private Methods
    }
}
