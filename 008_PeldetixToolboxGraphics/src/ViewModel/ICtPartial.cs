/*
 * Extends image export with a read-only title and a list of CTResult entries.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Common;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public interface ICtPartial: IImageExport
    {
        string Title { get; }

        IList<CTResult> Results { get; }
    }
}
