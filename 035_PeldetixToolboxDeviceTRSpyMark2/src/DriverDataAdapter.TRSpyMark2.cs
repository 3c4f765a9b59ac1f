/*
 * Reads transformer ratio records stored on a TR Mark II device and turns them into two report
 * tables. LoadHeaders runs first: it clears the data set and adds one dtHeader row per device
 * record, using the record index as Id. LoadDetail pulls the per-tap readings of one record index
 * into dtResults, keeping raw ratios beside formatted text. ReCalcDetails then derives nominal
 * voltages, ratios and percentage deviations for those rows from the header row at the same index.
 * PerformDeviceMethod moves a nameplate voltage between the secondary and tertiary columns.
 */
using Peldetix.Toolbox.Device.TRSpyMark2.Driver;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using System;
using System.Data;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Report adapter for one device. Its state is the driver instance plus the dsReport data set
    /// it assigns in the constructor, and while the base class reports _Busy both load methods
    /// return at once.
    /// </summary>
    public class TRSpyDataAdapter : ReportDataAdapter
    {
        #region " Declaration "

        /// <summary>
        /// One driver per adapter. Its COM port is set once in the constructor, and the load
        /// methods open it with connect and close it with disconnect around their reads.
        /// </summary>
        private Driver.TRSpyMark2 driver = new Driver.TRSpyMark2();

        /// <summary>
        /// Column layout handed to the report through getColumnsHeader. Each entry pairs a dtHeader
        /// column name that LoadHeaders writes with a caption, a type, a width of 80 and an
        /// alignment.
        /// </summary>
        private DataSetColumn[] HeaderColumns = new DataSetColumn[]
        {
            new DataSetColumn("Id", "ID", typeof(DateTime), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("MeasurementSet", "Measurement Set", typeof(DateTime), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Trafo_Type", "Trafo Type", typeof(string), 80, DataGridViewContentAlignment.MiddleLeft, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Serial_Transformer", "S/N", typeof(string), 80, DataGridViewContentAlignment.MiddleLeft, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Nameplate_Primary", "Nameplate Primary", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Nameplate_Secondary", "Nameplate Secondary", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Nameplate_Tertiary", "Nameplate Tertiary", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Manufacturer", "Manufacturer", typeof(string), 80, DataGridViewContentAlignment.MiddleLeft, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Trafo_Location", "Trafo Location", typeof(string), 80, DataGridViewContentAlignment.MiddleLeft, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Transformer_Rating", "Transformer Rating", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Date_Test", "Date Test", typeof(DateTime), 80, DataGridViewContentAlignment.MiddleLeft, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Date_Report", "Date Report", typeof(DateTime), 80, DataGridViewContentAlignment.MiddleLeft, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Taps", "No of Taps", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, false, string.Empty),
            new DataSetColumn("Operator", "Operator", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Test_Voltage", "Test Voltage", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, false, string.Empty),
            new DataSetColumn("TapChangerSide", "TapChangerSide", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("RefTap", "Reference Tap", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("TapStep", "Tap Step [%]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("RefTapStep2LL", "Tap Step 2 LL", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("RefTapStep2UL", "Tap Step 2 UL", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("TapStep2", "Tap Step2 [%]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Relative_Humidity", "Relative Humidity", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Max_Ratio_Deviation", "Max Ratio Deviation [%]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Standard", "Standard", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, true, true, true, string.Empty),
            new DataSetColumn("Fak_VoltTurn_Ratio", "Factor VR/TR", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Voltage_Ratio", "Nominal Voltage Ratio", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Turn_Ratio", "Nominal Turn Ratio", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Name_A", "Name A", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Name_B", "Name B", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Name_C", "Name C", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("RelaisConfig_A", "RelaisConfig A", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("RelaisConfig_B", "RelaisConfig B", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("RelaisConfig_C", "RelaisConfig C", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Serial_Device", "S/N TR Mark II", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Remarks", "Remarks", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Firmware", "Firmware", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty)
        };

        /// <summary>
        /// Layout for the per-tap dtResults columns. Header holds the record index that links a
        /// result row to its header row, and the voltage, nominal ratio and deviation columns are
        /// filled only by ReCalcDetails.
        /// </summary>
        private DataSetColumn[] ResultColumns = new DataSetColumn[]
        {
            new DataSetColumn("Id", "Id", typeof(int), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Header", "Header", typeof(int), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, false, false, string.Empty),
            new DataSetColumn("Tap", "Tap", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Ratio_Meas_A", "Ratio Meas A", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Ratio_Meas_B", "Ratio Meas B", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Ratio_Meas_C", "Ratio Meas C", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Phase_A", "Phase A [°]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Phase_B", "Phase B [°]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Phase_C", "Phase C [°]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Current_A", "Current A [mA]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Current_B", "Current B [mA]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Current_C", "Current C [mA]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("NomTurnRatio", "Nominal Turn Ratio", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("NomVoltRatio", "Nominal Volt Ratio", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Volts_Primary", "Volts Primary [kV]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Volts_Secondary", "Volts Secondary [kV]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Ratio_Dev_A", "Ratio Dev A [%]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Ratio_Dev_B", "Ratio Dev B [%]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty),
            new DataSetColumn("Ratio_Dev_C", "Ratio Dev C [%]", typeof(string), 80, DataGridViewContentAlignment.MiddleRight, string.Empty, false, true, true, string.Empty)
        };

        /// <summary>
        /// Device-specific actions published through _Functions. The first argument of each entry
        /// is the name PerformDeviceMethod compares against, so the two must stay in step.
        /// </summary>
        private FunctionDefinition[] SpyFunctions = new FunctionDefinition[]
        {
            new FunctionDefinition("SecToTer", "Secondary to Tertiary", string.Empty),
            new FunctionDefinition("TerToSec", "Tertiary to Secondary", string.Empty)
        };

        /// <summary>
        /// Parameterless construction always ends in an exception, so an instance can only be built
        /// with an IDriver that supplies the port settings.
        /// </summary>
        public TRSpyDataAdapter()
        {
            throw new Exception("Bitte den Konstruktor mit der IDriver Schnittstelle wählen");
        }

        /// <summary>
        /// Builds the empty report data set, points the driver at the configured port and routes
        /// both driver error events to the base Event_Error. The port is not opened here.
        /// </summary>
        public TRSpyDataAdapter(IDriver driverSettings) : base(driverSettings)
        {
            dsReport = new DataStruct();
            driver.ComPort = _DriverSettings.PortName;
            // The event arguments are dropped; only the fact that an error happened reaches the
            // base class.
            driver.OnDriverError += (s, e) => Event_Error();

            driver.OnCommunicationError += (s, e) => Event_Error();

            // Lets the host offer SecToTer and TerToSec, and later call PerformDeviceMethod with
            // one of these names.
            _Functions = SpyFunctions;
        }
        #endregion

        #region " Error Behandlung "

        /// <summary>
        /// Raises the base error event. The number, description and function name are not passed
        /// on, just as with the lambdas registered in the constructor.
        /// </summary>
        private void drv_Error(int ErrorNumber, string ErrorDescription, string ErrorFunction)
        {
            Event_Error();
        }

        private void drv_CommunicationError()
        {
            Event_Error();
        }
        #endregion

        #region " Functions "

        /// <summary>
        /// Returns true only when OpenPort reports OPS_OK. Any other open status counts as failure,
        /// without an exception.
        /// </summary>
        private bool connect()
        {
            return driver.OpenPort() == DriverParams.OPEN_STATUS.OPS_OK;
        }

        /// <summary>
        /// Called on both the normal and the exception path of LoadDetail, and at the end of
        /// LoadHeaders.
        /// </summary>
        private void disconnect()
        {
            driver.ClosePort();
        }

        /// <summary>
        /// Reads one element of a driver array and turns a null array or an index out of range into
        /// DBNull.Value instead of an exception. Convert.ToSingle on that result still throws,
        /// while ToString on it gives an empty string.
        /// </summary>
        private object getArrayValue(Array arr, int Id)
        {
            try
            {
                return arr.GetValue(Id);
            }
            catch
            {
                return DBNull.Value;
            }
        }

        private string FormatNumber(string Number)
        {
            if (string.IsNullOrEmpty(Number)) return string.Empty; return FormatNumber((float)Convert.ToDouble(Number));
        }

        /// <summary>
        /// Values below 10, including every negative value, keep one decimal; the rest are rounded
        /// to whole numbers. For example, 3.14 gives "3.1" and 42.7 gives "43".
        /// </summary>
        private string FormatNumber(float Number)
        {
            return Number < 10f ? Number.ToString("#0.0") : Number.ToString("#0");
        }

        /// <summary>
        /// Converts the value through double to float and rounds it to a whole number, so 12.6
        /// gives "13". Unlike the string overload of FormatNumber, it has no empty-input case.
        /// </summary>
        private string FormatCurrent(object Number)
        {
            return ((float)Convert.ToDouble(Number)).ToString("#0");
        }

        /// <summary>
        /// Percentage deviation of a measured ratio from a nominal ratio, computed as 100 / nominal
        /// × measured − 100 and shown with two decimals. With a nominal 12.5 and a measured 12.6
        /// this gives "0.80"; a measured ratio below nominal gives a negative value.
        /// </summary>
        private string CalcRatioDev(float NomVoltRatio, float Ratio_Meas)
        {
            try
            {
                float fDiv = 100f / NomVoltRatio * Ratio_Meas - 100f;
                // A nominal ratio of 0 yields infinity, or NaN when the measured value is also 0.
                // Throwing here sends both cases to the catch, which returns the "-" placeholder
                // instead of a number.
                if (float.IsInfinity(fDiv) || float.IsNaN(fDiv))
                    throw new Exception();
                return fDiv.ToString("#0.00");
            }
            catch
            {
                return "-";
            }
        }

        /// <summary>
        /// 3 Nachkommastellen bis 100V     bei größeren 2 Nachommastellen
        /// </summary>
        private string FormatVoltage(float Number)
        {
            // Zero is treated as no value and shown as "-". Below 100 three decimals are kept,
            // otherwise two, so 63.5 gives "63.500" and 110 gives "110.00". ReCalcDetails later
            // parses these strings back, and "-" does not convert there.
            if (Number == 0f)
                return "-";
            if (Number < 100f)
            {
                return Number.ToString("#0.000");
            }
            else
            {
                return Number.ToString("#0.00");
            }
        }

        /// <summary>
        /// 4 Nachkommastellen unter 10, 3 unter 100, 2 unter 1000, sonst 1
        /// </summary>
        private string FormatRatio(float Number)
        {
            // Zero means no value and returns "-". The thresholds are 10, 100 and 1000: 2.5 gives
            // "2.5000", 25 gives "25.000", 250 gives "250.00" and 2500 gives "2500.0", so five
            // significant digits are kept up to 9999.
            if (Number == 0f)
                return "-";
            if (Number < 10f)
                return Number.ToString("#0.0000");
            if (Number < 100f)
                return Number.ToString("#0.000");
            if (Number < 1000f)
                return Number.ToString("#0.00");
            else
                return Number.ToString("#0.0");
        }

        /// <summary>
        /// 2 Nachkommastellen bis 10°     sonst 1 Nachkommastelle
        /// </summary>
        private string FormatPhase(float Number)
        {
            // Negative angles always fall in the first branch. For example, 0.123 gives "0.12" and
            // 12.34 gives "12.3". Zero is shown as "0.00", not as "-" as in the voltage and ratio
            // formats.
            return Number < 10f ? Number.ToString("#0.00") : Number.ToString("#0.0");
        }

        /// <summary>
        /// Appends a side digit to each of the letters N, U, V and W. Upper-case letters get 1, and
        /// lower-case ones become the upper-case letter with 2, so "UVn" becomes "U1V1N2". Null or
        /// empty input gives an empty string.
        /// </summary>
        public string ConvertToIECANSI(string strConvert)
        {
            if (string.IsNullOrEmpty(strConvert))
                return string.Empty;
            // The upper-case replacements must run first. They only add digits, which the later
            // lower-case passes leave alone, whereas running them afterwards would turn the "N2"
            // produced below into "N12".
            strConvert = strConvert.Replace("N", "N1");
            strConvert = strConvert.Replace("U", "U1");
            strConvert = strConvert.Replace("V", "V1");
            strConvert = strConvert.Replace("W", "W1");
            strConvert = strConvert.Replace("n", "N2");
            strConvert = strConvert.Replace("u", "U2");
            strConvert = strConvert.Replace("v", "V2");
            strConvert = strConvert.Replace("w", "W2");
            return strConvert;
        }
        #endregion

        #region " Report "

        /// <summary>
        /// Returns the layout array itself, not a copy, so a caller that changes an entry changes
        /// it for this adapter too.
        /// </summary>
        public override DataSetColumn[] getColumnsHeader()
        {
            return HeaderColumns;
        }

        public override DataSetColumn[] getColumnsDetails()
        {
            return ResultColumns;
        }

        /// <summary>
        /// Loads the per-tap results of one stored record into dtResults. MeasurementId is used
        /// both as the device record index and as the value written to each row's Header column.
        /// Nothing happens while the base class reports busy, and a record whose rows are already
        /// present is not read again.
        /// </summary>
        public override void LoadDetail(int MeasurementId)
        {
            if (_Busy)
                return;

            Event_Loading(true);
            try
            {
                // If the port cannot be opened, all reading is skipped and only the loading state
                // is reset, without any error.
                if (connect())
                {
                    // details of this measurement are already loaded
                    foreach (DataRow row in dsReport.Tables["dtResults"].Rows)
                    {
                        // The check compares the Header column of existing rows, so a record is
                        // skipped only until LoadHeaders clears the data set.
                        if (Convert.ToInt16(row["Header"]) == MeasurementId)
                        {
                            Event_Loading(false);
                            return;
                        }
                    }

                    // Both driver calls fill arrays inside this local struct through its public
                    // fields passed by ref. Only the DatabaseTrafoData arrays are copied into rows
                    // below.
                    DataBaseResults results = new DataBaseResults();
                    driver.GetDatabaseTrafoData(MeasurementId, ref results.DatabaseTrafoData.RecordCount, ref results.DatabaseTrafoData.Tap
                                               , ref results.DatabaseTrafoData.RatioA, ref results.DatabaseTrafoData.PhaseA, ref results.DatabaseTrafoData.CurrentA
                                               , ref results.DatabaseTrafoData.RatioB, ref results.DatabaseTrafoData.PhaseB, ref results.DatabaseTrafoData.CurrentB
                                               , ref results.DatabaseTrafoData.RatioC, ref results.DatabaseTrafoData.PhaseC, ref results.DatabaseTrafoData.CurrentC);
                    driver.GetDatabaseTrafoNominalDataTapChanger(MeasurementId, ref results.DatabaseTrafoNominalDataTapChanger.RecordCount, ref results.DatabaseTrafoNominalDataTapChanger.Tap
                                               , ref results.DatabaseTrafoNominalDataTapChanger.PrimVolt, ref results.DatabaseTrafoNominalDataTapChanger.SecVolt
                                               , ref results.DatabaseTrafoNominalDataTapChanger.NomTurnRatio, ref results.DatabaseTrafoNominalDataTapChanger.NomVoltRatio);

                    // The loop count comes from the RecordCount the device returned, not from the
                    // array lengths. If an array is shorter, getArrayValue returns DBNull.Value
                    // and the Convert.ToSingle calls throw into the catch below.
                    for (int i = 0; i < results.DatabaseTrafoData.RecordCount; i++)
                    {
                        DataRow row = dsReport.Tables["dtResults"].NewRow();
                        float ratioA = Convert.ToSingle(getArrayValue(results.DatabaseTrafoData.RatioA, i));
                        float ratioB = Convert.ToSingle(getArrayValue(results.DatabaseTrafoData.RatioB, i));
                        float ratioC = Convert.ToSingle(getArrayValue(results.DatabaseTrafoData.RatioC, i));

                        row["Header"] = MeasurementId;
                        // The unformatted ratios are kept next to their display strings because
                        // ReCalcDetails computes deviations from these numeric values, not from
                        // the rounded text.
                        row["Ratio_Meas_Value_A"] = ratioA;
                        row["Ratio_Meas_Value_B"] = ratioB;
                        row["Ratio_Meas_Value_C"] = ratioC;
                        row["Ratio_Meas_A"] = FormatRatio(ratioA);
                        row["Ratio_Meas_B"] = FormatRatio(ratioB);
                        row["Ratio_Meas_C"] = FormatRatio(ratioC);
                        row["Phase_A"] = FormatPhase(Convert.ToSingle(getArrayValue(results.DatabaseTrafoData.PhaseA, i)));
                        row["Phase_B"] = FormatPhase(Convert.ToSingle(getArrayValue(results.DatabaseTrafoData.PhaseB, i)));
                        row["Phase_C"] = FormatPhase(Convert.ToSingle(getArrayValue(results.DatabaseTrafoData.PhaseC, i)));
                        // Currents go through the string overload of FormatNumber, so a missing
                        // element becomes an empty cell rather than an exception.
                        row["Current_A"] = FormatNumber(getArrayValue(results.DatabaseTrafoData.CurrentA, i).ToString());
                        row["Current_B"] = FormatNumber(getArrayValue(results.DatabaseTrafoData.CurrentB, i).ToString());
                        row["Current_C"] = FormatNumber(getArrayValue(results.DatabaseTrafoData.CurrentC, i).ToString());
                        // The tap number is stored unformatted. ReCalcDetails converts it back
                        // with Convert.ToInt16 to get that tap's nominal voltages.
                        row["Tap"] = getArrayValue(results.DatabaseTrafoData.Tap, i);
                        dsReport.Tables["dtResults"].Rows.Add(row);
                    }

                    disconnect();
                }
            }
            catch (Exception)
            {
                // The device or conversion error is replaced by a generic message, after the
                // port is closed and the loading state is reset.
                disconnect();
                Event_Loading(false);
                throw new Exception("Failed to load details");
            }

            Event_Loading(false);
        }

        /// <summary>
        /// Rebuilds dtHeader with one row per record stored on the device, giving each row the
        /// record's zero-based index as Id. MaxRatioDev is copied as text into every row. Any
        /// failure raises the error event instead of throwing, and the port is closed and the
        /// loading state reset at the end.
        /// </summary>
        public override void LoadHeaders(float MaxRatioDev)
        {
            if (_Busy)
                return;

            Event_Loading(true);
            // The result of connect is not checked here, so reading goes ahead and any exception
            // from the driver calls ends in the catch below.
            connect();
            try
            {
                // Clear empties every table of the data set, including dtResults. The details
                // cached by LoadDetail are dropped and are read again on the next LoadDetail call.
                if (dsReport.Tables["dtHeader"].Rows.Count > 0)
                    dsReport.Clear();

                if (Convert.ToDouble(driver.GetFirmwareVersion()) >= 2.38f)
                {
                    // The record count is read once, before the loop starts.
                    for (int count = driver.GetDatabaseRecordCount(), index = 0; index < count; index++)
                    {
                        // A fresh struct for each record keeps the previous record's values out of
                        // any field that a driver call leaves untouched.
                        DataBaseHeader header = new DataBaseHeader();
                        // The five driver calls that follow fill the nested structs through ref
                        // fields, all for the same record index.
                        driver.GetDatabaseGeneralInfo(index, ref header.DataBaseGeneralInfo.Deleted, ref header.DataBaseGeneralInfo.DateTime, ref header.DataBaseGeneralInfo.Standard);
                        driver.GetDatabaseAddInfo(index, ref header.DatabaseAddInfo.DeviceType, ref header.DatabaseAddInfo.SerialNumber, ref header.DatabaseAddInfo.Operator, ref header.DatabaseAddInfo.Location, ref header.DatabaseAddInfo.Remarks);
                        driver.GetDatabaseTrafoType(index, ref header.DatabaseTrafoType.PrimaryGroup, ref header.DatabaseTrafoType.PrimaryUnit, ref header.DatabaseTrafoType.SecondaryGroup, ref header.DatabaseTrafoType.SecondaryUnit
                                                   , ref header.DatabaseTrafoType.VectorGroup, ref header.DatabaseTrafoType.Voltage, ref header.DatabaseTrafoType.Taps, ref header.DatabaseTrafoType.FirstTap);
                        driver.GetDatabaseRefInfo2(index, ref header.DatabaseRefInfo.ReturnType, ref header.DatabaseRefInfo.TurnRatio, ref header.DatabaseRefInfo.VoltageRatio, ref header.DatabaseRefInfo.PrimaryVoltage, ref header.DatabaseRefInfo.SecondaryVoltage
                                                  , ref header.DatabaseRefInfo.TapChangerSide, ref header.DatabaseRefInfo.RefTap, ref header.DatabaseRefInfo.TapStep1
                                                  , ref header.DatabaseRefInfo.RefTapStep2LowerLimit, ref header.DatabaseRefInfo.RefTapStep2UpperLimit, ref header.DatabaseRefInfo.TapStep2);
                        driver.GetDatabaseTrafoRelaisConfig(index, ref header.DatabaseTrafoRelaisConfig.RelaisConfig_PhA, ref header.DatabaseTrafoRelaisConfig.RelaisConfig_PhB, ref header.DatabaseTrafoRelaisConfig.RelaisConfig_PhC, ref header.DatabaseTrafoRelaisConfig.WindingSystem);

                        DataRow row = dsReport.Tables["dtHeader"].NewRow();
                        // Rows are added in device index order right after the clear, so row
                        // position, Id and device index are the same number. ReCalcDetails and
                        // PerformDeviceMethod rely on this when they index Rows[MeasurementId].
                        // MeasurementSet is the one-based number for display.
                        row["Id"] = index;
                        row["MeasurementSet"] = index + 1;
                        row["Date_Test"] = header.DataBaseGeneralInfo.DateTime;
                        row["Date_Report"] = DateTime.Now;
                        row["Serial_Transformer"] = header.DatabaseAddInfo.SerialNumber;
                        // The serial number and firmware are requested from the device again for
                        // each row, so every row repeats the same values.
                        row["Serial_Device"] = driver.GetSerialNumber();
                        row["Remarks"] = header.DatabaseAddInfo.Remarks;
                        row["Firmware"] = driver.GetFirmwareVersion();

                        // Only a non-zero return type formats the stored primary and secondary
                        // voltages. With zero, all three nameplate cells become DBNull.Value,
                        // which stops ReCalcDetails at its first conversion. Tertiary starts
                        // empty, so ReCalcDetails uses the secondary value until SecToTer moves
                        // it.
                        if (header.DatabaseRefInfo.ReturnType != 0)
                        {
                            row["Nameplate_Primary"] = FormatVoltage(Convert.ToSingle(header.DatabaseRefInfo.PrimaryVoltage));
                            row["Nameplate_Secondary"] = FormatVoltage(Convert.ToSingle(header.DatabaseRefInfo.SecondaryVoltage));
                            row["Nameplate_Tertiary"] = string.Empty;
                        }
                        else
                        {
                            row["Nameplate_Primary"] = DBNull.Value;
                            row["Nameplate_Secondary"] = DBNull.Value;
                            row["Nameplate_Tertiary"] = DBNull.Value;
                        }

                        row["Manufacturer"] = header.DatabaseAddInfo.DeviceType;
                        row["Operator"] = header.DatabaseAddInfo.Operator;
                        row["Relative_Humidity"] = string.Empty;
                        row["Test_Voltage"] = header.DatabaseTrafoType.Voltage;
                        row["Transformer_Rating"] = string.Empty;
                        row["Name_A"] = "A";
                        row["Name_B"] = "B";
                        row["Name_C"] = "C";
                        row["RelaisConfig_A"] = ConvertToIECANSI(header.DatabaseTrafoRelaisConfig.RelaisConfig_PhA);
                        row["RelaisConfig_B"] = ConvertToIECANSI(header.DatabaseTrafoRelaisConfig.RelaisConfig_PhB);
                        row["RelaisConfig_C"] = ConvertToIECANSI(header.DatabaseTrafoRelaisConfig.RelaisConfig_PhC);
                        row["Standard"] = header.DataBaseGeneralInfo.Standard;
                        // Factor between turn ratio and voltage ratio; for example, 10 / 8 gives
                        // 1.25. ReCalcDetails multiplies each tap's nominal voltage ratio by it.
                        // Because this is float division, a zero voltage ratio gives infinity or
                        // NaN rather than an exception.
                        row["Fak_VoltTurn_Ratio"] = header.DatabaseRefInfo.TurnRatio / header.DatabaseRefInfo.VoltageRatio;
                        row["Voltage_Ratio"] = header.DatabaseRefInfo.VoltageRatio;
                        row["Turn_Ratio"] = header.DatabaseRefInfo.TurnRatio;

                        // Maps the side to 1 or 2, and any other enum value leaves the cell unset.
                        // ReCalcDetails subtracts one before casting the number back to the enum.
                        switch (header.DatabaseRefInfo.TapChangerSide)
                        {
                            case DriverParams.TAP_CHANGER_SIDE.TCS_PRIMARY:
                                row["TapChangerSide"] = 1;
                                break;

                            case DriverParams.TAP_CHANGER_SIDE.TCS_SECONDARY:
                                row["TapChangerSide"] = 2;
                                break;
                        }

                        row["RefTap"] = header.DatabaseRefInfo.RefTap;
                        // Tap steps are stored as percentages, so 0.0125 is written as 1.25.
                        // ReCalcDetails passes this percent value on to CalcResults.
                        row["TapStep"] = header.DatabaseRefInfo.TapStep1 * 100f;
                        row["TapStep2"] = header.DatabaseRefInfo.TapStep2 * 100f;
                        row["Max_Ratio_Deviation"] = MaxRatioDev.ToString();
                        row["Taps"] = header.DatabaseTrafoType.Taps;
                        row["FirstTap"] = header.DatabaseTrafoType.FirstTap;
                        // Joined as primary group, colon, secondary group, dash, vector group.
                        // Groups "D" and "y" with vector "5" give "D:y-5".
                        row["Trafo_Type"] = string.Format("{0}:{1}-{2}", header.DatabaseTrafoType.PrimaryGroup, header.DatabaseTrafoType.SecondaryGroup, header.DatabaseTrafoType.VectorGroup);
                        row["Trafo_Location"] = header.DatabaseAddInfo.Location;
                        row["RefTapStep2LL"] = header.DatabaseRefInfo.RefTapStep2LowerLimit;
                        row["RefTapStep2UL"] = header.DatabaseRefInfo.RefTapStep2UpperLimit;
                        // True only for the one return type that marks invalid nominal values.
                        // Every other return type writes false.
                        row["InvalidNominalValues"] = header.DatabaseRefInfo.ReturnType == DriverParams.REF_INFO_RETURN_TYPE.RIRT_INVALID_NOMINAL_VALUES;
                        dsReport.Tables["dtHeader"].Rows.Add(row);
                    }
                }
                else
                {
                    MessageBox.Show("Firmwareversion is smaller than 2.38 - please update first");
                }
            }
            catch
            {
                // A failure part way through keeps the rows already added, and the error is
                // reported only through the event, not thrown.
                Event_Error();
            }

            disconnect();
            Event_Loading(false);
        }

        /// <summary>
        /// Fills the calculated columns of every result row that belongs to one header, taking
        /// nameplate voltages, tap steps and tap limits from the header row at position
        /// MeasurementId. CalcResults gives each tap its primary and secondary voltage. These yield
        /// the nominal voltage ratio, the nominal turn ratio and the deviation of each measured
        /// phase.
        /// </summary>
        public override void ReCalcDetails(int MeasurementId)
        {
            DataRow headerRow = dsReport.Tables["dtHeader"].Rows[MeasurementId];
            CalcResults.HeaderData headerData = new CalcResults.HeaderData();

            // The conversions run in order, and the empty catch stops at the first one that fails.
            // That field and all later ones keep their struct defaults, for example when the
            // nameplate cells hold DBNull.Value or "-".
            try
            {
                headerData.dPrimVolt = Convert.ToSingle(headerRow["Nameplate_Primary"]);
                // A non-empty tertiary voltage, as left by SecToTer, takes the place of the
                // secondary one as the second-side voltage.
                if (headerRow["Nameplate_Tertiary"].ToString() == string.Empty)
                    headerData.dSecVolt = Convert.ToSingle(headerRow["Nameplate_Secondary"]);
                else
                    headerData.dSecVolt = Convert.ToSingle(headerRow["Nameplate_Tertiary"]);
                headerData.dTapRefTab = Convert.ToInt32(headerRow["RefTap"]);
                headerData.dTapStepL = Convert.ToSingle(headerRow["TapStep"]);
                headerData.dTapStepS = Convert.ToSingle(headerRow["TapStep2"]);
                // Reverses the 1 or 2 written by LoadHeaders by subtracting one before the cast.
                headerData.dTapType = (DriverParams.TAP_CHANGER_SIDE)(Convert.ToInt16(headerRow["TapChangerSide"]) - 1);
                headerData.FirstTap = Convert.ToInt32(headerRow["FirstTap"]);
                headerData.sStepSLower = Convert.ToInt32(headerRow["RefTapStep2LL"]);
                headerData.sStepSUpper = Convert.ToInt32(headerRow["RefTapStep2UL"]);
                headerData.TapCount = Convert.ToInt32(headerRow["Taps"]);
            }
            catch
            {
            }

            // The conversions in this loop are outside any try, so a bad Tap or ratio value throws
            // to the caller.
            foreach (DataRow row in dsReport.Tables["dtResults"].Rows)
            {
                if (Convert.ToInt16(row["Header"]) == MeasurementId)
                {
                    float factor = Convert.ToSingle(headerRow["Fak_VoltTurn_Ratio"]);
                    float primVolt = CalcResults.GetTapChangerUH(headerData, Convert.ToInt16(row["Tap"]));
                    float secVolt = CalcResults.GetTapChangerUX(headerData, Convert.ToInt16(row["Tap"]));
                    // With a primary of 110 and a secondary of 11 the nominal voltage ratio is 10.
                    // A secondary of 0 gives infinity or NaN, which is replaced by 0, so
                    // FormatRatio shows "-" and CalcRatioDev returns "-".
                    float nomVoltRatio = primVolt / secVolt;
                    if (float.IsInfinity(nomVoltRatio) || float.IsNaN(nomVoltRatio))
                        nomVoltRatio = 0f;
                    // With a factor of 1.25, the ratio 10 becomes a nominal turn ratio of 12.5,
                    // and a measured 12.6 then shows a deviation of "0.80".
                    float nomTurnRatio = nomVoltRatio * factor;

                    row["Volts_Primary"] = FormatVoltage(primVolt);
                    row["Volts_Secondary"] = FormatVoltage(secVolt);
                    row["NomTurnRatio"] = FormatRatio(nomTurnRatio);
                    // The nominal voltage ratio is stored unformatted, unlike the nominal turn
                    // ratio next to it.
                    row["NomVoltRatio"] = nomVoltRatio;
                    row["Ratio_Dev_A"] = CalcRatioDev(nomTurnRatio, Convert.ToSingle(row["Ratio_Meas_Value_A"]));
                    row["Ratio_Dev_B"] = CalcRatioDev(nomTurnRatio, Convert.ToSingle(row["Ratio_Meas_Value_B"]));
                    row["Ratio_Dev_C"] = CalcRatioDev(nomTurnRatio, Convert.ToSingle(row["Ratio_Meas_Value_C"]));
                }
            }
        }

        /// <summary>
        /// Runs one of the actions listed in SpyFunctions on the header row at position
        /// MeasurementId; any other name does nothing. Each action moves the nameplate voltage text
        /// to the other column and leaves DBNull.Value behind. It does nothing when the source cell
        /// is empty, so running the same action twice changes nothing more. Results are not
        /// recalculated here; ReCalcDetails has to run again to use the new values.
        /// </summary>
        public override void PerformDeviceMethod(string MethodName, int MeasurementId)
        {
            // An index outside the header rows throws before any name is checked.
            DataRow row = dsReport.Tables["dTHeader"].Rows[MeasurementId];

            if (MethodName == "SecToTer")
            {
                string secondary = row["Nameplate_Secondary"].ToString();
                if (secondary != string.Empty)
                {
                    row["Nameplate_Tertiary"] = secondary;
                    row["Nameplate_Secondary"] = DBNull.Value;
                }
            }
            else if (MethodName == "TerToSec")
            {
                string tertiary = row["Nameplate_Tertiary"].ToString();
                if (tertiary != string.Empty)
                {
                    row["Nameplate_Secondary"] = tertiary;
                    row["Nameplate_Tertiary"] = DBNull.Value;
                }
            }
        }

        #endregion

        #region " Read Data "

        /// <summary>
        /// Collects the five per-record structs that LoadHeaders fills. Their members are public
        /// fields, so each can be passed by ref to the driver.
        /// </summary>
        public struct DataBaseHeader
        {
            public GetDatabaseGeneralInfo DataBaseGeneralInfo;
            public GetDatabaseAddInfo DatabaseAddInfo;
            public GetDatabaseTrafoType DatabaseTrafoType;
            public GetDatabaseRefInfo2 DatabaseRefInfo;
            public GetDatabaseTrafoRelaisConfig DatabaseTrafoRelaisConfig;
        }

        /// <summary>
        /// Collects the two array sets that LoadDetail requests for one record.
        /// </summary>
        public struct DataBaseResults
        {
            public GetDatabaseTrafoData DatabaseTrafoData;
            public GetDatabaseTrafoNominalDataTapChanger DatabaseTrafoNominalDataTapChanger;
        }

        public struct GetDatabaseGeneralInfo
        {
            public bool Deleted;
            public DateTime DateTime;
            public string Standard;
        }

        public struct GetDatabaseTrafoType
        {
            public string PrimaryGroup;
            public string PrimaryUnit;
            public string SecondaryGroup;
            public string SecondaryUnit;
            public string VectorGroup;
            public int Voltage;
            public int Taps;
            public int FirstTap;
        }

        public struct GetDatabaseTrafoRelaisConfig
        {
            public string RelaisConfig_PhA;
            public string RelaisConfig_PhB;
            public string RelaisConfig_PhC;
            public short WindingSystem;
        }

        public struct GetDatabaseAddInfo
        {
            public string DeviceType;
            public string SerialNumber;
            public string Operator;
            public string Location;
            public string Remarks;
        }

        /// <summary>
        /// Holds only the first five members of GetDatabaseRefInfo2.
        /// </summary>
        public struct GetDatabaseRefInfo // old TR Mark2 Firmware
        {
            public DriverParams.REF_INFO_RETURN_TYPE ReturnType;
            public float TurnRatio;
            public float VoltageRatio;
            public float PrimaryVoltage;
            public float SecondaryVoltage;
        }

        /// <summary>
        /// Filled by GetDatabaseRefInfo2. TapStep1 and TapStep2 are multiplied by 100 in
        /// LoadHeaders, and the two step-2 limits reach CalcResults as sStepSLower and sStepSUpper.
        /// </summary>
        public struct GetDatabaseRefInfo2 // actual TR Mark2 Firmware
        {
            public DriverParams.REF_INFO_RETURN_TYPE ReturnType;
            public float TurnRatio;
            public float VoltageRatio;
            public float PrimaryVoltage;
            public float SecondaryVoltage;
            public DriverParams.TAP_CHANGER_SIDE TapChangerSide;
            public short RefTap;
            public float TapStep1;
            public short RefTapStep2LowerLimit;
            public short RefTapStep2UpperLimit;
            public float TapStep2;
        }

        /// <summary>
        /// Parallel arrays with one element per measured tap, all indexed by the same position.
        /// They start null in a new struct, and RecordCount sets how many positions LoadDetail
        /// reads.
        /// </summary>
        public struct GetDatabaseTrafoData
        {
            public int RecordCount;
            public int[] Tap;
            public float[] RatioA;
            public float[] PhaseA;
            public float[] CurrentA;
            public float[] RatioB;
            public float[] PhaseB;
            public float[] CurrentB;
            public float[] RatioC;
            public float[] PhaseC;
            public float[] CurrentC;
        }

        /// <summary>
        /// Same layout for the nominal tap-changer values, with one element per tap.
        /// </summary>
        public struct GetDatabaseTrafoNominalDataTapChanger
        {
            public int RecordCount;
            public int[] Tap;
            public float[] PrimVolt;
            public float[] SecVolt;
            public float[] NomTurnRatio;
            public float[] NomVoltRatio;
        }

        #endregion
    }

}
