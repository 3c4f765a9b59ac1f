/*
 * Tests for the sequence module that build their objects directly and check the outcome through
 * commands, indexers and static converters. The notification tests fill a
 * NotificationSettingsViewModel, let validation run, and then read HasError, the field indexer and
 * whether SaveCommand and SendTestEmailCommand can execute. Settings.Default is shared, persisted
 * state: the only test that saves writes the old recipient back in a finally block. The remaining
 * tests check the ActionOnError text converter and the StrategyHelper row helpers on a small
 * hand-built DataTable.
 */
using System;
using System.Data;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.MeasurementStrategy;
using Peldetix.Toolbox.Module.Sequence.Properties;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;
using Peldetix.Toolbox.Module.Sequence.ViewModel;
using Xunit;

namespace ToolboxModules.Sequence.Tests
{
    /// <summary>
    /// Sequence module (002): e-mail notification settings, the on-error choice of the statements
    /// and the row rules of the WR automatic measurement. The settings of the module are reset
    /// after each test that writes them.
    /// </summary>
    public class SequenceTests
    {
        [Fact]
        public void NotificationSettings_ValidInput_EnablesSave_AndIsStored()
        {
            // Save persists the recipient to the user settings, so the old value is kept here for
            // the finally block.
            var saved = Settings.Default.MailToAddress;
            try
            {
                var model = new NotificationSettingsViewModel
                {
                    FromName = "Test bench",
                    FromEmail = "bench@example.org",
                    ToEmail = "operator@example.org",
                    CcEmailList = "a@example.org; b@example.org",
                    SmtpServer = "127.0.0.1",
                    Port = 25
                };

                // Validation runs before HasError and the Save command are read, because both
                // report its outcome.
                model.ForceValidation();

                Assert.False(model.HasError);
                Assert.True(model.SaveCommand.CanExecute(null));

                // Executing Save writes ToEmail into Settings.Default, which the next assertion
                // reads back.
                model.SaveCommand.Execute(null);
                Assert.Equal("operator@example.org", Settings.Default.MailToAddress);
                model.Cleanup();
            }
            finally
            {
                // Restoring and saving here puts the user's setting back even when an assertion
                // above has failed.
                Settings.Default.MailToAddress = saved;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Each case puts one value the model must reject into an otherwise valid model; for
        /// example, 65536 is one more than the largest TCP port number, 65535.
        /// </summary>
        [Theory]
        [InlineData("FromEmail", "bench@localhost")]
        [InlineData("ToEmail", "Operator <op@example.org>")]
        [InlineData("CcEmailList", "a@example.org;;b@example.org")]
        [InlineData("SmtpServer", "")]
        [InlineData("Port", "65536")]
        [InlineData("SmtpPasswordVerification", "other")]
        public void NotificationSettings_InvalidField_BlocksSaveAndTestMail(string field, string value)
        {
            // The password and its confirmation match here, so only the field under test can fail.
            var model = new NotificationSettingsViewModel
            {
                FromName = "Test bench",
                FromEmail = "bench@example.org",
                ToEmail = "operator@example.org",
                SmtpServer = "127.0.0.1",
                Port = 25,
                SmtpPassword = "secret",
                SmtpPasswordVerification = "secret"
            };
            // The property is set by name through reflection; Port is an int, so its text is
            // parsed first, "65536" becoming 65536.
            typeof(NotificationSettingsViewModel).GetProperty(field)
                .SetValue(model, field == "Port" ? (object)int.Parse(value) : value);

            // A non-null indexer result is that field's error text, and one bad field must disable
            // both Save and the test mail.
            Assert.NotNull(model[field]);
            Assert.True(model.HasError);
            Assert.False(model.SaveCommand.CanExecute(null));
            Assert.False(model.SendTestEmailCommand.CanExecute(null));

            model.Cleanup();
        }

        [Fact]
        public void NotificationSettings_ValidatingAField_RefreshesSave()
        {
            // The dialog's bindings validate a field through the indexer; the Save button must be
            // told each time, whether the field turns invalid or valid again.
            var model = new NotificationSettingsViewModel
            {
                FromName = "Test bench",
                FromEmail = "bench@localhost",
                ToEmail = "operator@example.org",
                SmtpServer = "127.0.0.1",
                Port = 25
            };
            // Counts how often the Save button would be told to query CanExecute again.
            var raised = 0;
            model.SaveCommand.CanExecuteChanged += (s, e) => raised++;

            // Reading the indexer validates FromEmail and raises CanExecuteChanged exactly once.
            Assert.NotNull(model["FromEmail"]);
            Assert.False(model.SaveCommand.CanExecute(null));
            Assert.Equal(1, raised);

            // After the valid address is set and the indexer is read again, the count reaches 2:
            // one raise as the field turns valid.
            model.FromEmail = "bench@example.org";
            Assert.Null(model["FromEmail"]);
            Assert.True(model.SaveCommand.CanExecute(null));
            Assert.Equal(2, raised);

            model.Cleanup();
        }

        [Fact]
        public void OnError_ChoiceText_MapsToTheAction()
        {
            // The statements' "On error" property is edited as text and stored as ActionOnError.
            Assert.Equal(ActionOnError.Ignore, ActionOnErrorTypeConverter.StaticConvertFrom(StaticUi.IGNORE));
            Assert.Equal(ActionOnError.Stop, ActionOnErrorTypeConverter.StaticConvertFrom(StaticUi.STOP));
            Assert.Equal(ActionOnError.Ask, ActionOnErrorTypeConverter.StaticConvertFrom(StaticUi.ASK));
            // Text that matches no choice maps to Default rather than failing.
            Assert.Equal(ActionOnError.Default, ActionOnErrorTypeConverter.StaticConvertFrom("unknown"));

            // Round trip: the text produced for each enum value converts back to that same value.
            foreach (ActionOnError action in Enum.GetValues(typeof(ActionOnError)))
            {
                var text = ActionOnErrorTypeConverter.StaticConvertTo(action);
                Assert.Equal(action, ActionOnErrorTypeConverter.StaticConvertFrom(text));
            }
        }

        [Fact]
        public void AutoMeasurement_TapChangerStep_OnlyBeforeALaterActiveRow()
        {
            // TAP and Tolerance are text; the two bool columns are the measurements. Rows 1 and 2
            // measure 1U-1V, row 3 measures nothing, and no row measures 1V-1W.
            var table = new DataTable();
            table.Columns.Add("TAP", typeof(string));
            table.Columns.Add("Tolerance", typeof(string));
            table.Columns.Add("1U-1V", typeof(bool));
            table.Columns.Add("1V-1W", typeof(bool));
            table.Rows.Add("1", "1", true, false);
            table.Rows.Add("2", "1", true, false);
            table.Rows.Add("3", "1", false, false);
            var rows = table.GetRowArray();

            // Only the two measurement captions come back, in column order, without TAP or
            // Tolerance.
            Assert.Equal(new[] { "1U-1V", "1V-1W" }, StrategyHelper.GetCaptionList(table));
            // A column is skipped only when no row has it set, as with 1V-1W here.
            Assert.False(rows.SkipColumn("1U-1V"));
            Assert.True(rows.SkipColumn("1V-1W"));

            // Row 0 is followed by the active row 1, so it is not last; row 1 is last because row
            // 2 is off, and row 2 has no active row after it either.
            Assert.False(table.Rows[0].IsLastActiveRow(rows, "1U-1V"));
            Assert.True(table.Rows[1].IsLastActiveRow(rows, "1U-1V"));
            Assert.True(table.Rows[2].IsLastActiveRow(rows, "1U-1V"));
        }
    }
}
