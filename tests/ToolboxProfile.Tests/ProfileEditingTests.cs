/*
 * Profile editing tests that drive ProfileSettingsDialogViewModel the way the dialog does: they
 * drop winding types on numbered positions, edit tap fields, the name and the template flag, and
 * check OkCommand.CanExecute after each step. Tap and field errors are read back through GetErrors
 * with the exact message texts. ModuleController tests count its events after messenger messages
 * and setter calls, and they show that setting a state it already has raises no second event. The
 * logging test hooks a log4net MemoryAppender onto the controller's logger, and it and
 * Helper.CreateControllerInstance share static helper state set up by Helper.Initialize.
 */
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Validation;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Xunit;

namespace ToolboxProfile.Tests
{
    /// <summary>
    /// Profile editing: the new-profile dialog (windings, taps, validation) and the module
    /// controller's edit state.
    /// </summary>
    public class ProfileEditingTests
    {
        /// <summary>
        /// Single throws when the list holds no selection model or more than one for the winding,
        /// which fails the calling test.
        /// </summary>
        private static WindingTypeSelectionModel Type(ProfileSettingsDialogViewModel model, ProfilTypes.strWinding winding)
        {
            return model.AllWindingTypes.Single(t => t.WindingType == winding);
        }

        [Fact]
        public void New_profile_dialog_fills_the_windings_from_the_dropped_types()
        {
            // A new dialog has two empty windings, and OK stays off until each winding has a type.
            var model = new ProfileSettingsDialogViewModel();
            Assert.Equal(2, model.Windings.Count);
            Assert.False(model.OkCommand.CanExecute(null));

            var yn = Type(model, ProfilTypes.strWinding.Winding_Yn);
            var d = Type(model, ProfilTypes.strWinding.Winding_D_);
            // Positions are 1-based: position 1 fills Windings[0].
            Assert.True(model.CheckIfDropIsPossible(1, yn));
            model.SetWindingTypeSelection(1, yn);
            // After a third winding is added, a drop on position 3 is refused while position 2 is
            // empty and allowed once it has a type, so positions fill in order.
            model.AddWindingCommand.Execute(null);
            Assert.False(model.CheckIfDropIsPossible(3, d));
            model.SetWindingTypeSelection(2, d);
            Assert.True(model.CheckIfDropIsPossible(3, d));
            Assert.False(model.OkCommand.CanExecute(null));
            model.SetWindingTypeSelection(3, d);

            Assert.True(model.OkCommand.CanExecute(null));
            // The primary Yn winding offers no voltage choice, while the secondary ∆ winding gets
            // "10V" and a single tap named "1".
            Assert.Equal("Yn", model.Windings[0].WindingDescription);
            Assert.Equal("∆", model.Windings[1].WindingDescription);
            Assert.Equal("10V", model.Windings[1].VoltageSelectionValue);
            Assert.Null(model.Windings[0].VoltageSelectionValue);
            Assert.Equal(new[] { "1" }, model.Windings[1].WindingType.GetTapInfos().Select(t => t.Description));
        }

        [Fact]
        public void Tap_range_errors_block_the_dialog()
        {
            var model = new ProfileSettingsDialogViewModel();
            model.SetWindingTypeSelection(1, Type(model, ProfilTypes.strWinding.Winding_Yn));
            model.SetWindingTypeSelection(2, Type(model, ProfilTypes.strWinding.Winding_D_));
            WindingTypeModel secondary = model.Windings[1].WindingType;

            // A last tap of 17 gives 17 tap entries and keeps OK enabled.
            secondary.LastTap = "17";
            Assert.True(model.OkCommand.CanExecute(null));
            Assert.Equal(17, secondary.GetTapInfos().Length);

            // 100 is above the limit of 99, so LastTap carries exactly this one message and OK
            // turns off.
            secondary.LastTap = "100";
            Assert.Equal(new[] { "Taps cannot exceed 99." }, secondary.GetErrors(nameof(WindingTypeModel.LastTap)).Cast<string>());
            Assert.False(model.OkCommand.CanExecute(null));

            // With FirstTap 6 and LastTap 5, the error is reported on LastTap and names the first
            // tap as the lower bound.
            secondary.FirstTap = "6";
            secondary.LastTap = "5";
            Assert.Equal(new[] { "Taps must be equal or greater than 6." }, secondary.GetErrors(nameof(WindingTypeModel.LastTap)).Cast<string>());

            // Text that is not a number adds "Invalid value.", possibly among other messages, and
            // makes the whole winding invalid.
            secondary.LastTap = "x";
            Assert.Contains("Invalid value.", secondary.GetErrors(nameof(WindingTypeModel.LastTap)).Cast<string>());
            Assert.False(model.Windings[1].IsValid);
        }

        [Fact]
        public void Name_and_template_rules_of_the_dialog()
        {
            var model = new ProfileSettingsDialogViewModel();
            model.SetWindingTypeSelection(1, Type(model, ProfilTypes.strWinding.Winding_Yn));
            model.SetWindingTypeSelection(2, Type(model, ProfilTypes.strWinding.Winding_D_));

            // A name of blanks only counts as empty and blocks OK.
            model.ProfileName = " ";
            Assert.False(model.OkCommand.CanExecute(null));
            model.ProfileName = "T1";

            // Turning on IsTemplate clears a serial number that was already entered, and entering
            // one again afterwards is an error that blocks OK.
            model.SerialNumber = "4711";
            model.IsTemplate = true;
            Assert.Equal(string.Empty, model.SerialNumber);
            Assert.True(model.OkCommand.CanExecute(null));
            model.SerialNumber = "4711";
            Assert.Equal(new[] { "Field must be empty for template." }, model.GetErrors(nameof(model.SerialNumber)).Cast<string>());
            Assert.False(model.OkCommand.CanExecute(null));
        }

        [Fact]
        public void The_CT5_preset_gives_two_current_windings_with_fixed_taps()
        {
            var model = new ProfileSettingsDialogViewModel();
            // Dropping the CT5 preset on position 1 alone sets up both windings.
            model.SetWindingTypeSelection(1, model.SpecialWindingTypes.OfType<WindingTypeSelectionModelCt5>().Single());

            Assert.Equal(2, model.Windings.Count);
            // With the preset, no winding can be added and the secondary taps are fixed at 10
            // steps, the last one named X4-X5, so OK needs no further input.
            Assert.False(model.AddWindingCommand.CanExecute(null));
            WindingTypeModel secondary = model.Windings[1].WindingType;
            Assert.False(secondary.CanEditTaps);
            Assert.Equal("10", secondary.LastTap);
            Assert.Equal("X4-X5", secondary.GetTapInfos().Last().Description);
            Assert.Equal("CT", model.Windings[0].WindingDescription);
            Assert.True(model.OkCommand.CanExecute(null));
        }

        [Fact]
        public void Float_rule_checks_range_and_decimals()
        {
            // Range 0 to 100 with at most 2 decimals: "12.257" has three decimals and "100.5" is
            // above the maximum; "NaN" and empty text fail, and empty passes only with canBeNull.
            var rule = new FloatValidationRule(0, 100, 2);
            Assert.True(rule.Validate("12.25").IsValid);
            Assert.False(rule.Validate("12.257").IsValid);
            Assert.False(rule.Validate("100.5").IsValid);
            Assert.False(rule.Validate("NaN").IsValid);
            Assert.False(rule.Validate("").IsValid);
            Assert.True(new FloatValidationRule(canBeNull: true).Validate("").IsValid);
        }

        [Fact]
        public void Module_controller_tracks_edit_mode_changes_and_close()
        {
            var controller = new ModuleController(new Profile { Name = "T1" }, "edit", NavigationAction.Open);
            int editEvents = 0, changeEvents = 0;
            controller.EditModeChanged += (s, e) => editEvents++;
            controller.HasChangesChanged += (s, e) => changeEvents++;

            // The SET_EDIT_MODE message switches edit mode, and together with the following
            // SetModuleEditMode(true) EditModeChanged is raised only once.
            controller.ModuleMessenger.Send(new NotificationMessage(ProfileModuleNotifications.SET_EDIT_MODE));
            Assert.True(controller.IsInEditMode);
            controller.SetModuleEditMode(true);
            Assert.Equal(1, editEvents);

            // Setting HasChanges to true a second time raises no second HasChangesChanged.
            controller.SetHasChanges(true);
            controller.SetHasChanges(true);
            Assert.True(controller.HasChanges);
            Assert.Equal(1, changeEvents);

            // CanClose stays true until a CheckAndSaveChanges handler sets Cancel.
            Assert.True(controller.CanClose());
            controller.CheckAndSaveChanges += (s, e) => e.Cancel = true;
            Assert.False(controller.CanClose());

            bool closing = false;
            controller.ModuleClosing += (s, e) => closing = true;
            controller.SetModuleIsClosing(true);
            Assert.True(closing && controller.IsClosing);
        }

        [Fact]
        public void The_log_names_the_mode_a_profile_is_opened_in()
        {
            // An unconfigured log4net repository drops every event, so Configured is set before
            // the appender starts collecting.
            var logger = (Logger)LogManager.GetLogger(typeof(ModuleController)).Logger;
            var appender = new MemoryAppender();
            logger.Repository.Configured = true;
            logger.AddAppender(appender);
            try
            {
                // as the profile module opens a profile the host sends with Open
                Helper.Initialize();
                // Creating the controller logs one line naming its id, the profile name and the
                // navigation mode.
                Helper.CreateControllerInstance(new Profile { Name = "T1" }, "log", NavigationAction.Open);
                Assert.Contains("Module controller created, id log, profile T1, mode Open", appender.GetEvents().Select(e => e.RenderedMessage));
            }
            finally
            {
                // The appender is removed in the finally block so that it does not keep collecting
                // events from later tests.
                logger.RemoveAppender(appender);
            }
        }

        [Fact]
        public void Voltages_come_from_the_primary_winding_type()
        {
            var controller = new ModuleController(new Profile(), "voltages", NavigationAction.Open);
            bool changed = false;
            controller.VoltageValuesListChanged += (s, e) => changed = true;

            // The ∆ type gives the five choices and raises VoltageValuesListChanged; CT gives a
            // list without 250V.
            controller.SetVoltageValues("∆");
            Assert.True(changed);
            Assert.Equal(new[] { "10V", "40V", "100V", "250V", "Auto" }, controller.VoltageValues);
            controller.SetVoltageValues("CT");
            Assert.DoesNotContain("250V", controller.VoltageValues);

            // " °C" is stripped to leave the number, and CheckIsValidFloat rejects text with a
            // trailing letter.
            Assert.Equal("180", ModuleController.RemoveTemperatureLabel("180 °C"));
            Assert.True(ModuleController.CheckIsValidFloat("234.5"));
            Assert.False(ModuleController.CheckIsValidFloat("234,5x"));
        }
    }
}
