/*
 * Tests TrControlModelHelper on the TR phase panels. HandleResult takes a measurement holding one
 * result tuple for phase b. It fills the precalculated result with the measured ratio and test
 * voltage, and sets the panel's ratio text and pass verdict. A panel of another phase keeps its
 * text. The second test covers the tap-text helper for plain strings, key-value items and null,
 * and CheckWsSettings on null.
 */
using System.Collections.Generic;
using Peldetix.Device.Driver.TR;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Xunit;

namespace ToolboxProfile.Tests
{
    /// <summary>
    /// TR results: a phase result from the device is put into its precalculated result and shown
    /// on the phase panel.
    /// </summary>
    public class TrResultTests
    {
        [Fact]
        public void A_phase_result_is_shown_on_its_panel_with_the_deviation()
        {
            // 10 kV : 0.4 kV, ratio 25, 0.5 % allowed
            var calculated = new TrResultCalculated(1, 7, "B", "10V", null, null, 10f, "Yn", 0.4f, "d", 1f, null, null, null, null, null, 0.5f, 2);
            var measurement = new TRMeasurement();
            measurement.Set("H,b,Yn,d,Yn1,10V,S1");
            measurement.Add(TRMeasurementTuple.Create(null, "R,25.05,-0.12,0.0123", "b"));
            var panel = new TrResultPanelViewModel("b");
            ExtendedDispatcher.Initialize();

            TrControlModelHelper.HandleResult(panel, measurement, calculated, 'b');

            Assert.Same(calculated, panel.CalculatedResult);
            Assert.Equal(calculated.RatioActual.Trim(), panel.MeasurementValue);
            // The measured ratio comes from the tuple's second field. 25.05 lies 0.2 % above ratio
            // 25, inside the 0.5 % allowed, so the panel shows OK.
            Assert.Equal(25.05f, calculated.TurnRatioActualValue);
            Assert.Equal("OK", panel.PassValue);
            Assert.Equal("10V", calculated.UTestNom);

            // A phase the measurement does not carry leaves the panel as it is.
            var other = new TrResultPanelViewModel("c");
            TrControlModelHelper.HandleResult(other, measurement, calculated, 'c');
            // "---" is the panel's text while no result has reached it.
            Assert.Equal("---", other.MeasurementValue);
        }

        [Fact]
        public void Tap_items_of_local_and_ATOS_views_give_their_text()
        {
            Assert.Equal("5", TrControlModelHelper.GetTapStringValue("5"));
            Assert.Equal("5", TrControlModelHelper.GetTapStringValue(new KeyValuePair<int, string>(3, "5")));
            Assert.Null(TrControlModelHelper.GetTapStringValue(null));
            Assert.False(TrControlModelHelper.CheckWsSettings(null));
        }
    }
}
