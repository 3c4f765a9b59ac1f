/*
 * Checks that report data flows from database entities into the typed report data set and into the
 * CAPO header row, and that upgrading each library's settings leaves the expected report defaults.
 * Each test builds its own ReportingSource, so the data set state is not shared. The settings test
 * writes the process-wide default settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.DataExport.Reporting;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Xunit;
using CapoFormat = Peldetix.Device.Driver.CAPO.Format.FormatCapo;

namespace ToolboxComponent.Tests
{
    /// <summary>
    /// 032: the report data set is filled from the entities, the CAPO values are formatted into the
    /// CAPO header row, and 048's start-up upgrades the settings of the three libraries.
    /// </summary>
    public class ReportDataTests
    {
        [Fact]
        public async Task EntityValuesReachTheReportColumnsOfTheSameName()
        {
            // The data set is new, so Rows[0] below can only be the row added in this test.
            var source = new ReportingSource();
            var header = new TRHeader { Id = 4, TrafoCheckId = 9, DeviceName = "TR Mark III", Vector = "Dyn5", Date = new DateTime(2020, 1, 2) };
            var row = source.TrHeader.NewTrHeaderRow();
            // The row is filled while it is still detached and is added to the table only
            // afterwards, so the copy works on a row outside the table.
            await Cloner.CopyValuesAsync(header, row, true, true);
            source.TrHeader.AddTrHeaderRow(row);

            // Reading by column name through the table proves that the added row holds the copied
            // values, not just the detached object.
            Assert.Equal("TR Mark III", source.TrHeader.Rows[0]["DeviceName"]);
            Assert.Equal("Dyn5", row.Vector);
            Assert.Equal(9, row.TrafoCheckId);
            Assert.Equal(new DateTime(2020, 1, 2), row.Date);
            // a value left null stays empty instead of failing the copy
            Assert.True(row.IsNull("Remarks"));
        }

        [Fact]
        public void CtResultsBelongToTheirGroupAndHeader()
        {
            var source = new ReportingSource();
            var header = source.CTHeader.NewCTHeaderRow();
            header.Id = 12;
            source.CTHeader.AddCTHeaderRow(header);
            var group = source.CtGroup.NewCtGroupRow();
            // The relation is set through the parent row rather than an id, and CTHeaderId follows
            // from it: header id 12 gives group.CTHeaderId 12.
            group.CTHeaderRow = header;
            source.CtGroup.AddCtGroupRow(group);
            var result = source.CtResults.NewCtResultsRow();
            result.CtGroupRow = group;
            source.CtResults.AddCtResultsRow(result);

            Assert.Equal(12, group.CTHeaderId);
            Assert.Same(group, result.CtGroupRow);
            Assert.Same(header, result.CtGroupRow.CTHeaderRow);
        }

        [Fact]
        public void InductiveCapoValuesAreFormattedIntoTheHeaderRow()
        {
            // A negative FCx is the case the test name calls inductive. FromResult yields seven
            // values with result types 1, 0, 2, 4, 5, 5, 6 in that order, so type 5 appears twice.
            var capo = new CAPOResult { Freq = 50, FCx = -2e-6f, FTand = 0.5f, Utest = 10000, Ix = 0.1f, In = 0.002f };
            var values = CapoReportResult.FromResult(capo).ToList();
            Assert.Equal(new[] { 1, 0, 2, 4, 5, 5, 6 }, values.Select(v => v.ResultType));

            var source = new ReportingSource();
            var row = source.CAPOHeader.NewCAPOHeaderRow();
            // Single throws unless type 2 occurs exactly once, so this also checks that only one
            // tand value is produced.
            var tand = values.Single(v => v.ResultType == 2);
            // GetValue takes the raw value, its exponent, a factory for the format object, a value
            // mapping and the row. The assertions show that it writes formatted text into the
            // matching column: Tand here and I_NX below.
            Peldetix.Toolbox.Graphics.Helpers.UnitConvertHelper.GetValue(tand.ResultRawValue, tand.Exponent, c => new CapoFormat.Tand<double>(c), v => v, row);
            var inx = values.Single(v => v.ResultType == 6);
            Peldetix.Toolbox.Graphics.Helpers.UnitConvertHelper.GetValue(inx.ResultRawValue, inx.Exponent, c => new CapoFormat.I_NX<double>(c), v => v, row);

            var tandFormat = new CapoFormat.Tand<double>(v => v);
            // The expected text is built from the formatter's own number and unit for 0.5, joined
            // by a space, so the test does not fix the exact digits.
            Assert.Equal(tandFormat.Format(0.5) + " " + tandFormat.Unit(0.5), row.Tand);
            Assert.False(string.IsNullOrEmpty(row.I_NX));
            // To scales by a power of ten: 125 with exponent -3 gives 0.125, compared to 12
            // decimal places.
            Assert.Equal(0.125, Peldetix.Toolbox.Graphics.Helpers.UnitConvertHelper.To(125, -3), 12);
        }

        [Fact]
        public void StartUpUpgradesTheSettingsOfTheThreeLibraries()
        {
            // Upgrade carries each library's user settings over from an earlier installed version,
            // before the defaults are read below.
            Peldetix.Toolbox.DataExport.Properties.Settings.Default.Upgrade();
            Peldetix.Toolbox.Graphics.Properties.Settings.Default.Upgrade();
            Peldetix.Toolbox.Component.Properties.Settings.Default.Upgrade();

            // relative templates are resolved against the library folder before loading
            var settings = Peldetix.Toolbox.DataExport.Properties.Settings.Default;
            // The template paths are relative: the turn ratio report starts with the Reporting
            // folder, and the CAPO report is a .rpt file.
            Assert.StartsWith(@"Reporting\", settings.TurnRationReportFile);
            Assert.EndsWith(".rpt", settings.CAPOReportFile);
            Assert.Equal("TAND", Peldetix.Toolbox.Graphics.Properties.Settings.Default.CapoDissipation);
        }
    }
}
