/*
 * Feeds SerialParser hand-written board packets split at commas, the way the board sends them. The
 * tests check the classification each packet type gets, the values an excitation packet yields,
 * and how a negative turns ratio is reported. The first field is a header holding type, taps, flag
 * characters and temperature, joined by underscores.
 */
using System;
using Peldetix.Library.CT1.Controller;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.MeasurementData;
using Xunit;

/// <summary>
/// Board packets: "TYPE_taps_flags_temp,field,..." (the header fields are split by '_').
/// </summary>
public class SerialParserTests
{
    /// <summary>
    /// Only commas split the packet, so the header stays whole in field 0.
    /// </summary>
    private static string[] P(string packet) { return packet.Split(','); }

    [Fact]
    public void PacketsAreClassifiedByTheirType()
    {
        SerialParser sp = SerialParser.GetInstance();

        Assert.Equal(SerialParserMeasurementMessageClassification.Degauss, sp.ProcessSerial(P("MDG_12_@@@@_25,0.5,0.001,250,250,0,1,0,0,0,0,,,,0,0")));
        Assert.Equal(SerialParserMeasurementMessageClassification.Excitation, sp.ProcessSerial(P("MEX_34_@@@@_25,1")));
        Assert.Equal(SerialParserMeasurementMessageClassification.Turnsratio, sp.ProcessSerial(P("MTR_12_@@@@_25,1")));
        Assert.Equal(SerialParserMeasurementMessageClassification.MeasLimitIx, sp.ProcessSerial(P("EIL_12_@@@@_25,1")));
        Assert.Equal(SerialParserMeasurementMessageClassification.SelfTest, sp.ProcessSerial(P("SELFTEST_12_@@@@_25,1")));
        // This MF packet is the last one with a header, so its taps 3 and 4 and its temperature 31
        // are what GetWinding and PtTemp report below; the ERR and unknown packets after it leave
        // those values as they were.
        Assert.Equal(SerialParserMeasurementMessageClassification.Finished, sp.ProcessSerial(P("MF_34_@@@@_31")));
        Assert.Equal(SerialParserMeasurementMessageClassification.Err_UhLimit, sp.ProcessSerial(P("ERR,UhLim")));
        Assert.Equal(SerialParserMeasurementMessageClassification.Err_Emerg, sp.ProcessSerial(P("ERR,Emerg")));
        // An ERR with an unknown reason and an unknown packet type are both classed as a
        // communication error.
        Assert.Equal(SerialParserMeasurementMessageClassification.CommError, sp.ProcessSerial(P("ERR,Whatever")));
        Assert.Equal(SerialParserMeasurementMessageClassification.CommError, sp.ProcessSerial(P("XYZ,1")));

        // the header of a measurement packet names the winding and the transformer temperature
        Assert.Equal("X3-X4", sp.GetWinding().ToString());
        Assert.Equal(31.0, SerialParser.PtTemp);
    }

    [Fact]
    public void ExcitationPacketGivesAbsoluteValuesAndAResult()
    {
        // After the header come time, Ix, Ux, UxSet, slope, range, UhInt, IxInt, Uearth and KP45,
        // then the <45, <30 and <11 marks, phase and angle; in this packet only the <45 mark is
        // set.
        GotResultEventArgs r = SerialParser.GetInstance().SerialParserDegaussExci(
            P("MEX_23_@@@@_25,1.5,-0.010625,-100.00004,100,0.5,1,0.1,0.0106,0,100,45,,,45,80.5"));

        Assert.Equal(MeasurementState.Excitation, r.MeasureState);
        // Ux and Ix are made positive: Ux_V is 100.0, while Ux_Vsign keeps the raw -100.00004.
        Assert.Equal(100.0, r.Ux_V);
        Assert.Equal(-100.00004, r.Ux_Vsign);
        Assert.Equal(0.010625, r.Ix_A);
        Assert.Equal(100.0, r.UxSet_V);
        Assert.True(r.BelowKP45);
        Assert.False(r.BelowKP30);
        Assert.Equal("X2-X3", r.Setup);
        var v = Assert.IsType<MeasurementResultValuesAsExcitation>(r.ResultValues);
        Assert.Equal(100.0, v.MeasurementResultUx.ValueMeasurement);
        Assert.Equal(0.010625, v.MeasurementResultIx.ValueMeasurement);
        Assert.Equal(80.5, v.AngleValue);
        Assert.Equal("X2-X3", v._Winding.ToString());

        // too short: no result
        Assert.Null(SerialParser.GetInstance().SerialParserDegaussExci(P("MEX_23_@@@@_25,1.5,0.01")));
    }

    [Fact]
    public void NegativeRatioTurnsTheAngleByHalfATurn()
    {
        // A TR field of -25.714 with an angle field of 10 sets TRPolarityNeg and turns the angle
        // to 10 - 180 = -170 degrees, while Uh keeps its sign.
        GotResultEventArgs r = SerialParser.GetInstance().SerialParserTurnsratio(
            P("MTR_12_@@@@_25,0.2,-0.3889,10.0,10,-25.714,0,0.001,0,0.05,10"));

        Assert.Equal(MeasurementState.Turnsratio, r.MeasureState);
        Assert.Equal(-25.714, r.TR);
        Assert.True(r.TRPolarityNeg);
        Assert.Equal(-170.0, r.Angle, 6);
        var v = Assert.IsType<MeasurementResultValuesAsTurnsratio>(r.ResultValues);
        Assert.Equal(10.0, v.MeasurementResultUx.ValueMeasurement);
        Assert.Equal(-0.3889, v.MeasurementResultUh.ValueMeasurement);
        Assert.Equal(-170.0, v.AngleValue, 6);
    }
}
