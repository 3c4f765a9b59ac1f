/*
 * Supplies default terminal labels for the numbered slots 1 to 4 of a winding system under the
 * ANSI, Australian or IEC standard. GetDefaultTerminalNames picks one per-standard method by the
 * standard. That method returns a fixed table for the named WS cases and otherwise derives the
 * labels from the numeric value of WS. Every table property is expression-bodied, so each read
 * builds a fresh dictionary, and callers may change what they get without affecting later reads.
 */
using System.Collections.Generic;
using static Peldetix.DataAdapter.DataAdapter;

namespace Peldetix.Toolbox.Library.Device
{
    public static class CombinationFactory
    {
        /// <summary>
        /// Slot 4 takes the 0 suffix, while slots 1 to 3 take the matching digit; the other ANSI
        /// tables follow the same pattern.
        /// </summary>
        public static IDictionary<int, string> AnsiPrimary => new Dictionary<int, string>
        {
            { 1, "H1" },
            { 2, "H2" },
            { 3, "H3" },
            { 4, "H0" }
        };

        public static IDictionary<int, string> AnsiSecondary => new Dictionary<int, string>
        {
            { 1, "X1" },
            { 2, "X2" },
            { 3, "X3" },
            { 4, "X0" }
        };

        public static IDictionary<int, string> AnsiTertiary => new Dictionary<int, string>
        {
            { 1, "Y1" },
            { 2, "Y2" },
            { 3, "Y3" },
            { 4, "Y0" }
        };

        public static IDictionary<int, string> AustralianPrimary => new Dictionary<int, string>
        {
            { 1, "A" },
            { 2, "B" },
            { 3, "C" },
            { 4, "N" }
        };

        public static IDictionary<int, string> AustralianSecondary => new Dictionary<int, string>
        {
            { 1, "a" },
            { 2, "b" },
            { 3, "c" },
            { 4, "n" }
        };

        public static IDictionary<int, string> AustralianTertiary => new Dictionary<int, string>
        {
            { 1, "3a" },
            { 2, "3b" },
            { 3, "3c" },
            { 4, "3n" }
        };

        public static IDictionary<int, string> IecPrimary => new Dictionary<int, string>
        {
            { 1, "1U" },
            { 2, "1V" },
            { 3, "1W" },
            { 4, "1N" }
        };

        public static IDictionary<int, string> IecSecondary => new Dictionary<int, string>
        {
            { 1, "2U" },
            { 2, "2V" },
            { 3, "2W" },
            { 4, "2N" }
        };

        public static IDictionary<int, string> IecTertiary => new Dictionary<int, string>
        {
            { 1, "3U" },
            { 2, "3V" },
            { 3, "3W" },
            { 4, "3N" }
        };

        /// <summary>
        /// Holds one summary string of the label scheme for each of the three standards, not
        /// per-slot labels.
        /// </summary>
        public static IDictionary<Standards, string> TerminalNameDictionary => new Dictionary<Standards, string>
        {
            { Standards.IEC, "U V W N" },
            { Standards.ANSI, "Hn / Xn" },
            { Standards.Australian, "A B C N" }
        };

        public static IDictionary<int, string> GetAnsiCollection(WS ws)
        {
            IDictionary<int, string> combinations = null;

            switch (ws)
            {
                case WS.Primary:
                    combinations = AnsiPrimary;
                    break;
                case WS.Secondary:
                    combinations = AnsiSecondary;
                    break;
                case WS.Tertiary:
                    combinations = AnsiTertiary;
                    break;
                default:
                    // Maps the WS value to a letter by position, value minus one: a WS whose
                    // numeric value is 4 gives index 3, letter Z, and labels Z1, Z2, Z3, Z0.
                    string[] WsLetters = { "H", "X", "Y", "Z", "x", "y", "z", "u", "v", "w" };
                    var index = (int)ws - 1;
                    // Values past the end of the array, from 11 upward, fall back to a question
                    // mark, so the labels become ?1, ?2, ?3, ?0.
                    var letter = index > WsLetters.Length - 1 ? "?" : WsLetters[index];
                    combinations = new Dictionary<int, string>
                    {
                        [1] = letter + "1",
                        [2] = letter + "2",
                        [3] = letter + "3",
                        [4] = letter + "0"
                    };
                    break;
            }

            return combinations;
        }

        public static IDictionary<int, string> GetAustralianCollection(WS ws)
        {
            switch (ws)
            {
                case WS.Primary:
                    return AustralianPrimary;
                case WS.Secondary:
                    return AustralianSecondary;
                default:
                    // Unlike the ANSI fallback, the raw WS value becomes a numeric prefix: a value
                    // of 3 yields 3a, 3b, 3c, 3n.
                    var index = (int) ws;
                    return new Dictionary<int, string>
                    {
                        {1, $"{index}a"},
                        {2, $"{index}b"},
                        {3, $"{index}c"},
                        {4, $"{index}n"}
                    };
            }
        }

        public static IDictionary<int, string> GetDefaultTerminalNames(Standards standard, WS ws)
        {
            // Stays null when the standard matches none of the three cases, so callers must handle
            // a null result.
            IDictionary<int, string> names = null;

            switch (standard)
            {
                case Standards.ANSI:
                    names = GetAnsiCollection(ws);
                    break;
                case Standards.Australian:
                    names = GetAustralianCollection(ws);
                    break;
                case Standards.IEC:
                    names = GetIecCollection(ws);
                    break;
            }

            return names;
        }

        public static IDictionary<int, string> GetIecCollection(WS ws)
        {
            // IEC labels are always computed with the numeric WS value as the prefix, so a value
            // of 2 gives 2U, 2V, 2W, 2N.
            var index = (int)ws;
            return new Dictionary<int, string>
            {
                {1, $"{index}U" },
                {2, $"{index}V" },
                {3, $"{index}W" },
                {4, $"{index}N" }
            };
        }
    }
}
