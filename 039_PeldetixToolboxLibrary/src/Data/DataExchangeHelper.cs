/*
 * Reorders a semicolon-separated list of terminal names between an export order and an import
 * order. Export moves the fourth field to the front and import moves the first field to the back,
 * so for four-field strings the two modes undo each other.
 */
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Peldetix.Toolbox.Library.Data
{
    internal static class DataExchangeHelper
    {
        public static string RebuildTerminalNamesString(string termNames, TerminalNameRebuildMode mode)
        {
            // Null or empty input yields null rather than an empty string, in either mode.
            if (string.IsNullOrEmpty(termNames))
            {
                return null;
            }
            var names = termNames.Split(';');
            switch (mode)
            {
                case TerminalNameRebuildMode.Export:
                    // Only the first four fields are written, so "a;b;c;d;e" becomes "d;a;b;c".
                    // Strings with fewer than four fields pass through unchanged.
                    if (names.Length > 3)
                    {
                        StringBuilder selNamesb = new StringBuilder();
                        selNamesb.Append(names[3]);
                        selNamesb.Append(';');
                        selNamesb.Append(names[0]);
                        selNamesb.Append(';');
                        selNamesb.Append(names[1]);
                        selNamesb.Append(';');
                        selNamesb.Append(names[2]);
                        return selNamesb.ToString();
                    }
                    else
                    {
                        return termNames;
                    }
                case TerminalNameRebuildMode.Import:
                    if (names.Length > 3)
                    {
                        // A string whose first field contains 1, u, U, a or A, and whose fourth
                        // field contains N, n or 0, is returned as it is instead of being rotated.
                        if (names[0].Contains('1') || names[0].Contains('u') || names[0].Contains('U') || names[0].Contains('a') || names[0].Contains('A'))
                        {
                            if (names[3].Contains('N') || names[3].Contains('n') || names[3].Contains('0'))
                            {
                                return termNames;
                            }
                        }
                        // Otherwise "d;a;b;c" becomes "a;b;c;d", and any fields past the fourth
                        // are again dropped.
                        StringBuilder selNamesb = new StringBuilder();
                        selNamesb.Append(names[1]);
                        selNamesb.Append(';');
                        selNamesb.Append(names[2]);
                        selNamesb.Append(';');
                        selNamesb.Append(names[3]);
                        selNamesb.Append(';');
                        selNamesb.Append(names[0]);
                        return selNamesb.ToString();
                    }
                    else
                    {
                        return termNames;
                    }
            }
            // Reached only for a mode value outside the two handled cases.
            return null;
        }
    }
}
