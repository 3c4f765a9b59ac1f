/*
 * Builds workflow activities for an automated WRMeasurement. GetCoreActivity turns on the channels
 * whose winding system matches a letter and wraps the measurement according to the tap changer's
 * load mode. The DataTable helpers read a tap table in which the "TAP" column names taps and each
 * later column is a per-channel bool flag. They use it to add GoToTap and TapChanger steps to a
 * Sequence. Every channel-dependent helper applies the same rule: the first channel switched on,
 * in A, B, C, D order, decides.
 */
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements;
using System;
using System.Activities;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    static class StrategyHelper
    {
        public static Activity GetCoreActivity(WrAutoMeasurement master, GlobalSettings root, string ws)
        {
            Activity activity = null;

            // Builds a fresh measurement each call. Returns null when no channel matched, and also
            // for any load mode other than the two cases below.
            GetWrMeasurementActivity(master, root, ws, out WRMeasurement core, out var mode, out var initialized);

            if (initialized)
            {
                switch (mode)
                {
                    // no tap changer
                    case TapChangerLtcMode.NLTC:
                    {
                        // Without a tap changer, one single-mode measurement is run once inside a
                        // Sequence.
                        core.MeasurmentMode.IsSingleModeChecked = true;

                        core.MeasurmentMode.IsContiniousModeChecked = false;
                        core.MeasurmentMode.IsIntervalModeChecked = false;

                        activity = new System.Activities.Statements.Sequence() { Activities = { core } };
                        break;
                    }
                    // on-load tap changer
                    case TapChangerLtcMode.OLTC:
                    {
                        // With an on-load tap changer, the measurement runs continuously inside a
                        // Parallel.
                        core.MeasurmentMode.IsContiniousModeChecked = true;

                        core.MeasurmentMode.IsSingleModeChecked = false;
                        core.MeasurmentMode.IsIntervalModeChecked = false;

                        activity = new Parallel() { Branches = { core } };
                        break;
                    }
                }
            }

            return activity;
        }

        public static void GetWrMeasurementActivity(WrAutoMeasurement master, GlobalSettings root, string ws, out WRMeasurement wrm, out TapChangerLtcMode ltcMode, out bool initialized)
        {
            wrm = new WRMeasurement { FirstDeviceRange = master.Range, Action = StartStopAction.Start };
            // Matches strings that start with the first character of ws and do not start with "O".
            // For example, ws "H2" gives "^(?!O)^H", which matches "HV" but not "LV". A ws
            // starting with "O" can match nothing, and an empty ws throws
            // IndexOutOfRangeException. Matching is case sensitive.
            var pattern = "^(?!O)" + "^" + ws[0].ToString(System.Globalization.CultureInfo.InvariantCulture);
            var regex = new Regex(pattern, RegexOptions.Compiled);

            // These defaults are returned unchanged when no channel matches.
            ltcMode = TapChangerLtcMode.NLTC;
            initialized = false;

            // Channels are tested in order A to D. Every matching channel is switched on, but each
            // match overwrites ltcMode, so the last matching channel's load mode is the one
            // returned.
            if (regex.Match(root.WindingSystemChannelA).Success)
            {
                wrm.SwitchA = Switch.On;

                var mode = root.TapChangerModeChannelA;
                ltcMode = root.LoadModeTapChangerChannelA;
                initialized = true;
            }

            if (regex.Match(root.WindingSystemChannelB).Success)
            {
                wrm.SwitchB = Switch.On;

                var mode = root.TapChangerModeChannelB;
                ltcMode = root.LoadModeTapChangerChannelB;
                initialized = true;
            }

            if (regex.Match(root.WindingSystemChannelC).Success)
            {
                wrm.SwitchC = Switch.On;

                var mode = root.TapChangerModeChannelC;
                ltcMode = root.LoadModeTapChangerChannelC;
                initialized = true;
            }

            if (regex.Match(root.WindingSystemChannelD).Success)
            {
                wrm.SwitchD = Switch.On;

                var mode = root.TapChangerModeChannelD;
                ltcMode = root.LoadModeTapChangerChannelD;
                initialized = true;
            }
        }

        public static IEnumerable<string> GetCaptionList(DataTable table)
        {
            var captionList = new List<string>();

            foreach (DataColumn column in table.Columns)
            {
                captionList.Add(column.Caption);
            }

            // skiping first 2 column as "TAP" and "Tolerance"
            return captionList.Skip(2);
        }

        /// <summary>
        /// Only the first switched-on channel in A to D order gets the caption; the others keep
        /// theirs.
        /// </summary>
        public static void SetCaption(WRMeasurement wrm, string caption)
        {
            if (wrm.SwitchA == Switch.On)
            {
                wrm.CaptionChannelA = caption;
            }
            else if (wrm.SwitchB == Switch.On)
            {
                wrm.CaptionChannelB = caption;
            }
            else if (wrm.SwitchC == Switch.On)
            {
                wrm.CaptionChannelC = caption;
            }
            else if (wrm.SwitchD == Switch.On)
            {
                wrm.CaptionChannelD = caption;
            }
        }

        public static WRMeasurement GetWrMeasurementActivityCopy(WRMeasurement source)
        {
            // MeasurmentMode uses a nested object initializer. It sets flags on the instance the
            // new WRMeasurement already holds rather than assigning a new one, so the copy and the
            // source never share that object.
            return new WRMeasurement
            {
                Action = source.Action,
                AutoSwitch = source.AutoSwitch,
                CaptionChannelA = source.CaptionChannelA,
                CaptionChannelB = source.CaptionChannelB,
                CaptionChannelC = source.CaptionChannelC,
                CaptionChannelD = source.CaptionChannelD,
                Error = source.Error,
                FirstDeviceRange = source.FirstDeviceRange,
                SecondDeviceRange = source.SecondDeviceRange,
                ThirdDeviceRange = source.ThirdDeviceRange,
                SwitchA = source.SwitchA,
                SwitchB = source.SwitchB,
                SwitchC = source.SwitchC,
                SwitchD = source.SwitchD,
                MeasurmentMode =
                {
                    IsContiniousModeChecked = source.MeasurmentMode.IsContiniousModeChecked,
                    IsIntervalModeChecked = source.MeasurmentMode.IsIntervalModeChecked,
                    IsSingleModeChecked = source.MeasurmentMode.IsSingleModeChecked
                }
            };
        }

        public static void SetTapChangerChannelPerReflection(Activity changer, WRMeasurement wrm)
        {
            if (changer is null)
            {
                return;
            }

            // Dynamic binding sets Channel at run time on any activity type that has such a
            // property. This overload assigns the WrChannel enum value, whereas SetTapChanger
            // assigns its string name. When no switch is on, nothing is set.
            dynamic tapChanger = changer;

            if (wrm.SwitchA == Switch.On)
            {
                tapChanger.Channel = WrChannel.A;
            }
            else if (wrm.SwitchB == Switch.On)
            {
                tapChanger.Channel = WrChannel.B;
            }
            else if (wrm.SwitchC == Switch.On)
            {
                tapChanger.Channel = WrChannel.C;
            }
            else if (wrm.SwitchD == Switch.On)
            {
                tapChanger.Channel = WrChannel.D;
            }
        }

        public static ICollection<DataRow> GetRowArray(this DataTable table)
        {
            // Takes a snapshot, so rows added to or removed from the table later do not change the
            // returned collection.
            var rows = new DataRow[table.Rows.Count];
            table.Rows.CopyTo(rows, 0);
            return rows;
        }

        public static bool SkipColumn(this ICollection<DataRow> rows, string caption)
        {
            // True when no row has the caption's flag set. This includes an empty row collection,
            // because All returns true on no elements.
            return rows.All(r => !r.Field<bool>(caption));
        }

        public static bool IsLastActiveRow(this DataRow current, ICollection<DataRow> rows, string caption)
        {
            // The final row is always the last active one, whatever its flag.
            if (rows.Last().Equals(current))
            {
                return true;
            }

            // IndexOf returns -1 for a row not in the collection, giving index 0, so every row is
            // then checked. For flags [true, false, true, false], row 0 sees a later true and
            // gives false, while row 2 sees only [false] and gives true.
            var index = rows.ToList().IndexOf(current) + 1;
            return rows.Skip(index).All(r => !r.Field<bool>(caption));
        }

        public static TapChanger SetTapChanger(ICollection<DataRow> rows, string caption, WRMeasurement wrm, DataRow row, System.Activities.Statements.Sequence tapPart)
        {
            TapChanger part = null;
            // A TapChanger step follows every active row except the last one, so no tap change is
            // added after the final measured tap. In that case null is returned and tapPart is
            // left unchanged.
            if (!IsLastActiveRow(row, rows, caption))
            {
                part = new TapChanger();

                tapPart.Activities.Add(part);

                SetTapChanger(wrm, part);
            }

            return part;
        }

        public static void SetTapChanger(WRMeasurement wrm, Activity tapChanger)
        {
            dynamic part = tapChanger;
            if (wrm.SwitchA == Switch.On)
            {
                // The channel is written as the enum's name, for example "A", with the same A to D
                // priority as SetCaption.
                part.Channel = WrChannel.A.ToString();
            }
            else if (wrm.SwitchB == Switch.On)
            {
                part.Channel = WrChannel.B.ToString();
            }
            else if (wrm.SwitchC == Switch.On)
            {
                part.Channel = WrChannel.C.ToString();
            }
            else if (wrm.SwitchD == Switch.On)
            {
                part.Channel = WrChannel.D.ToString();
            }
        }

        public static void HandleTapChanger(ICollection<DataRow> rows, string caption, WRMeasurement wrm, DataRow row, System.Activities.Statements.Sequence tapPart)
        {
            // Moves to the tap named in the row's "TAP" column, on the first switched-on channel.
            // The step is appended to the end of tapPart, so call order decides step order.
            var goTo = new GoToTap { Error = ActionOnError.Default };
            SetTapChanger(wrm, goTo);

            goTo.Tap = row.Field<string>("TAP");
            tapPart.Activities.Add(goTo);
        }
    }
}
