/*
 * Fits and evaluates a frequency model for one impedance component with up to three parameters a,
 * b and c. The X models use a + b/f + c/f², the N models use a·f + b + c/f, and the S model uses
 * 0.005·a·(f − 200). CalcNewModelValues builds a 3×3 matrix whose rows hold the model's terms at
 * three frequencies, then multiplies its inverse by three measured values so the fitted curve
 * passes through those points. LoadModelVales instead copies a, b and c from a device record, and
 * Calc evaluates the chosen formula at any frequency.
 */
using System;
using System.Linq;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CE.Helper.Int32;

namespace Peldetix.Library.CTD.Devices {
    /// <summary>
    /// Impedanz Freqenz Abhängigkeit von Komponenten
    /// </summary>
    public class CapoModelIFComp {

        /// <summary>
        /// Frequency Model Component x(a b/f c/f²)
        /// </summary>
        public string Caption { get; set; }
        
        /// <summary>
        /// generates a matrix the can be used to calculate the model parameters
        /// </summary>
        /// <param name="freq">3 Frequencies</param>
        /// <returns>3x3 matrix</returns>
        private Matrix3 GetModelMatrix(Vector3 freq) {
            // Vector entries 0..2 become f1..f3.
            return GetModelMatrix(freq[0], freq[1], freq[2]);
        }

        /// <summary>
        /// generates a matrix the can be used to calculate the model parameters
        /// </summary>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <param name="f3"></param>
        /// <returns>3x3 matrix</returns>
        private Matrix3 GetModelMatrix(double f1, double f2, double f3) {
            // Row i holds the model's terms at fi, so multiplying by the parameter vector gives
            // the model values at the three frequencies. Two-parameter models replace one row with
            // a unit row, which copies the third input value straight into one parameter and
            // leaves f3 unused. Two equal frequencies in rows that use them make the matrix
            // singular.
            switch (Model) {
                case eFCompModel.X__a__bf__cff: {
                        return new Matrix3(new double[,] 
                     {{1,1/f1,1/(f1*f1)},
                      {1,1/f2,1/(f2*f2)},
                      {1,1/f3,1/(f3*f3)}});
                    }

                // Example with f1 50, f2 100 and values (3, 2, 0): a + b/50 = 3 and a + b/100 = 2
                // give b = 100 and a = 1, and the unit row gives c = 0.
                case eFCompModel.X__a__bf_____: {
                        return new Matrix3(new double[,] 
                     {{1,1/f1,0},
                      {1,1/f2,0},
                      {0,0,1}});
                    }
                case eFCompModel.N__fa__b__cf_:{
                        return new Matrix3(new double[,] 
                     {{f1,1,1/f1},
                      {f2,1,1/f2},
                      {f3,1,1/f3}});
                    }
                case eFCompModel.N__fa__b_____: {
                        return new Matrix3(new double[,] 
                     {{f1,1,0},
                      {f2,1,0},
                      {0,0,1}});
                    }
                // The unit row in the first column sets a to the third input value.
                case eFCompModel.N______b__cf_: {
                        return new Matrix3(new double[,] 
                     {{0,1,1/f1},
                      {0,1,1/f2},
                      {1,0,0}});
                    }
                // Solving from the top down, the first row alone fixes a, the second row then
                // gives b, and c equals the third input value.
                case eFCompModel.S__fa________: {
                        // This matrix is lower triangular with a diagonal of (0.005 * (f1 - 200), 1, 1), so
                        // it is singular when f1 is 200.
                        return new Matrix3(new double[,] 
                     {{0.005f * (f1 - 200),0,0},
                      { 0.005f * (f2 - 200),1,0},
                      {  0,0,1}});
                    }
                default: throw new NotImplementedException();

            }
        }
        
        /// <summary>
        /// Order, ModelName and Caption are derived from the model only in the constructor, so
        /// assigning Model later leaves them unchanged.
        /// </summary>
        public eFCompModel Model { get; set; }

        /// <summary>
        /// The three side properties group the models by their leading letter.
        /// </summary>
        public bool isSSide {
            get {
                return this.Model == eFCompModel.S__fa________;
            }
        }

        public bool isXSide {
            get {
                return (this.Model == eFCompModel.X__a__bf_____) || (this.Model == eFCompModel.X__a__bf__cff);
            }
        }

        public bool isNSide {
            get {
                return (this.Model == eFCompModel.N__fa__b__cf_) || (this.Model == eFCompModel.N______b__cf_) || (this.Model == eFCompModel.N__fa__b_____);
            }
        }

        /// <summary>
        /// Name of the model
        /// </summary>
        public string ModelName { get; set; }
        
        /// <summary>
        /// Parameters
        /// </summary>
        public Vector3 IFR_f = new Vector3();

        /// <summary>
        /// Frequency Points
        /// </summary>
        public Vector3 FreqPts = new Vector3();

        /// <summary>
        /// Order of the function
        /// </summary>
        public int Order = 3;

        /// <summary>
        /// All three switches accept the same six models; any other value throws
        /// NotImplementedException.
        /// </summary>
        public CapoModelIFComp(eFCompModel Model,Vector3 Freq) {
            this.Model = Model;
            this.FreqPts = Freq;
            switch (Model) {
                case eFCompModel.X__a__bf__cff: {
                        Order = 3;
                        break;
                    }
                case eFCompModel.X__a__bf_____: {
                        Order = 2;
                        break;
                    }
                case eFCompModel.S__fa________: {
                        Order = 2;
                        break;
                    }
                case eFCompModel.N______b__cf_: {
                        Order = 2;
                        break;
                    }
                case eFCompModel.N__fa__b_____: {
                        Order = 2;
                        break;
                    }
                case eFCompModel.N__fa__b__cf_: {
                        Order = 3;
                        break;
                    }
                default: throw new NotImplementedException();
            };
            switch (Model) {
                case eFCompModel.X__a__bf__cff: {
                        ModelName = "a b/f c/ff";
                        break;
                    }
                case eFCompModel.X__a__bf_____: {
                        ModelName = "a b/f ";
                        break;
                    }
                case eFCompModel.N__fa__b__cf_: {
                        ModelName = "af b c/f ";
                        break;
                    }
                case eFCompModel.N__fa__b_____: {
                        ModelName = "af b ";
                        break;
                    }
                case eFCompModel.N______b__cf_: {
                        ModelName = "b c/f";
                        break;
                    }
                case eFCompModel.S__fa________: {
                        ModelName = "fa ";
                        break;
                    }
                default: throw new NotImplementedException();
            }
            string caption;
            switch (Model) {
                case eFCompModel.X__a__bf__cff: {
                        caption = "X {0} {1} {2}Hz";
                        break;
                    }
                case eFCompModel.X__a__bf_____: {
                        caption = "X {0} {1}Hz";
                        break;
                    }
                case eFCompModel.N__fa__b__cf_: {
                        caption = "N {0} {1} {2}Hz";
                        break;
                    }
                case eFCompModel.N__fa__b_____: {
                        caption = "N {0} {1}Hz";
                        break;
                    }
                case eFCompModel.N______b__cf_: {
                        caption = "N {0} {1}Hz";
                        break;
                    }
                case eFCompModel.S__fa________: {
                        caption = "S {0} {1}Hz";
                        break;
                    }
                default: throw new NotImplementedException();
            }
            // The two-parameter captions contain only {0} and {1}, so string.Format ignores the
            // third frequency there.
            this.Caption = string.Format(caption, FreqPts[0], FreqPts[1], FreqPts[2]);

        }
        /// <summary>
        /// Runs the frequency-based setup first, then copies the parameters from eq.
        /// </summary>
        public CapoModelIFComp(eFCompModel Model, Vector3 Freq, sParameter.clEq eq):this(Model,Freq) {
            LoadModelVales(eq);
        }

        /// <summary>
        /// calculates the complex Part of an Impedance using the model
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        public double Calc(double freq) {
            // Frequencies below 1 return 0, which also keeps the 1/f terms from dividing by zero.
            if (freq < 1) {
                return 0;
            }
            switch (this.Model) {
                // The two X models share one formula, so for the two-parameter model c still
                // enters through c/f².
                case eFCompModel.X__a__bf__cff:
                case eFCompModel.X__a__bf_____: {
                        return this.IFR_f[0] + this.IFR_f[1] / freq + this.IFR_f[2] / (freq * freq);
                    }
                case eFCompModel.N__fa__b__cf_:
                case eFCompModel.N______b__cf_:
                case eFCompModel.N__fa__b_____: {
                        return this.IFR_f[0] * freq + this.IFR_f[1] + this.IFR_f[2] / freq;
                    }
                // Uses only a; the result is zero at 200.
                case eFCompModel.S__fa________: {
                        return 0.005f * this.IFR_f[0] * (freq - 200.0);
                    }

                default: return 0;
            }
        }
        
        /// <summary>
        /// Load Model Parameters from device
        /// </summary>
        /// <param name="eq">Parameters a, b and c in a b/f c/ff</param>
        public void LoadModelVales(sParameter.clEq eq) {
            // A null record leaves the current parameters unchanged.
            if (eq == null) {
                return;
            }
            IFR_f[0] = eq.a;
            IFR_f[1] = eq.b;
            IFR_f[2] = eq.c;
           
        }

        /// <summary>
        /// Fits at the frequencies given to the constructor.
        /// </summary>
        public void CalcNewModelValues(Vector3 IFR) {
            CalcNewModelValues(IFR, this.FreqPts);                    
        }

        /// <summary>
        /// Solves M·p = IFR for the parameters p by inverting M. freq must hold the frequencies at
        /// which the IFR values were taken, in the same order.
        /// </summary>
        public void CalcNewModelValues(Vector3 IFR, Vector3 freq) {

            Matrix3 M = this.GetModelMatrix(freq).Inverse();

            IFR_f = M * IFR;
        }
        
        public override string ToString() {
           return Caption;
        }
    }
}
