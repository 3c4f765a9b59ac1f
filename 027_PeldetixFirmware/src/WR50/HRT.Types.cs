/*
 * Declares the settings and result types of the heat run test view and the MeasurementData struct
 * that loads one recording. Fill selects the header row and detail rows of one DBF name, turns
 * each detail row's time into seconds and its channel columns into per-channel arrays, and seeds
 * one Approximation per channel with the raw minimum and maximum. HRT then fills in the fits and
 * uses TxData for temperature conversion.
 */
using System;
using System.Data;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50
{
    #region HRT calculations in WR110A-like world
    public partial class HRT : ExtendedForm
    {
        public enum CurveType
        {
            Linear  = 0,
            Exp     = 1
        }
        public enum HRTMode
        {
            Rx = 0,
            Tx = 1
        }
        public struct CurveFit
        {
            public CurveType Type;
            public HRTMode ShowMode;
            public bool ShowInfo;
        }
        public struct TxData
        {
            public float[] Rcold;
            public float Tref;
            public float Tk;
        }
        /// <summary>
        /// Fit result for one channel. The …A range starts as the raw range and is widened by
        /// AnalyzeMeasurements to take in the fitted start value. dFactor 0 means the display unit
        /// is not chosen yet.
        /// </summary>
        public struct Approximation
        {
            public bool Valid;
            public LevenbergMarquardt.Curve curve;
            public double dRt0;
            public string strRt0;
            public char cUnit;
            public double dRMax;
            public double dRMin;
            public double dRMaxA;
            public double dRMinA;
            public double dFactor;
            public double Cor;
            public string strFormula;
        }

        /// <summary>
        /// Because this is a struct, copies share its arrays: writes to Approx elements through a
        /// copy reach the original, but writes to plain fields do not.
        /// </summary>
        private struct MeasurementData
        {
            public byte byChannels;
            public int nDataCount;
            public float fRange;
            public double[] fT;
            public double[][] fR;
            public double[][] fTx;

            public TxData Tx;
            public Approximation[] Approx;

            public CurveFit Fit;
            
            public void Fill(DataTable dtHeader, DataTable dtDetail, string strDBF)
            {
                // General Data
                byChannels = Config.GetInstance().UChannels;
                // Single quotes are doubled so the name can sit inside the DataTable filter
                // literal.
                string dbfFilter = "DBF = '" + (strDBF ?? string.Empty).Replace("'", "''") + "'";
                // At least one header row must match; an empty Select result makes the indexing
                // throw.
                DataRow headerRow = dtHeader.Select(dbfFilter)[0];
                fRange = Convert.ToSingle(headerRow["Range"]);

                DataRow[] arrayDetailRows = 
                    dtDetail.Select(dbfFilter);
                nDataCount = arrayDetailRows.Length;

                Fit.Type = CurveType.Exp;
                // With no detail rows the arrays stay null.
                if (nDataCount > 0)
                {
                    fT = new double[nDataCount];
                    fR = new double[byChannels][];
                    Tx.Rcold = new float[byChannels];
                    fTx = new double[byChannels][];
                    Approx = new Approximation[byChannels];

                    // Missing or unconvertible header values leave Tref and Tk at 0, which HRT
                    // then replaces with Config values.
                    try
                    {
                        Tx.Tref = Convert.ToSingle(headerRow["TCRef"]);
                        Tx.Tk = Convert.ToSingle(headerRow["TCCoeff"]);
                    }
                    catch { /*NOP*/ }
                    for (byte r = 0; r < byChannels; r++)
                    {
                        fR[r] = new double[nDataCount];
                    }
                    for (int i = 0; i < nDataCount; i++)
                    {
                        // The time text is turned into a TimeSpan and stored as total seconds.
                        TimeSpan t = (TimeSpan)XmlTextReader.GetType(typeof(TimeSpan), 
                            (string)arrayDetailRows[i]["Time"]);
                        fT[i] = t.TotalSeconds;
                        for (byte r = 0; r < byChannels; r++)
                        {
                            try
                            {
                                // Columns are named R1PreValue, R2PreValue and so on, one-based. A
                                // missing or unconvertible value is stored as 0, and zeros are
                                // skipped when plotting resistance.
                                string rIdx = string.Format("R{0}PreValue", r + 1);
                                fR[r][i] = Convert.ToDouble(arrayDetailRows[i][rIdx]);
                            }
                            catch
                            {
                                fR[r][i] = 0;
                            }
                        }
                    }
                    for (byte r = 0; r < byChannels; r++)
                    {
                        MinMax mm = new MinMax(fR[r]);
                        Approx[r].dRMin = mm.MinVal;
                        Approx[r].dRMax = mm.MaxVal;
                        Approx[r].dRMaxA = Approx[r].dRMax;
                        Approx[r].dRMinA = Approx[r].dRMin;
                        Approx[r].dFactor = 0;
                        Approx[r].cUnit = ' ';
                        Approx[r].strFormula = string.Empty;
                    }
                }
            }
        }
    }
    #endregion
}
