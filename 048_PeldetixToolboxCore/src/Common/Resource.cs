/*
 * Plain holder for a named value with an optional associated exception.
 */
using System;

namespace Peldetix.Toolbox.Core.Common
{
    internal class Resource
    {
        public Exception Exception { get; set; }
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
