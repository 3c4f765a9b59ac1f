/*
 * Models oil temperature over time. Each constructor picks the model from the number of arguments
 * and computes its coefficient once, and CalcTemp then evaluates the chosen model at any time t.
 */
using System;

namespace Peldetix.Firmware.WR50.MeasurementData
{
    public class HrtModelOilTemp
    {
        /// <summary>
        /// "no" makes CalcTemp return 0. Values outside the enum make it return NaN.
        /// </summary>
        public enum ModelOilTemp { no = 0, Oil_const = 1, Oil_lin = 2, Oil_exp = 3 };

        public ModelOilTemp Model;

        public double T0; //Oil Starttemperature
        public double Tend; //Oil Endtemperature
        public double Tamb; // Ambiant Temperature
        public double Duration; //Heatingtime of the Oil
        public double k; //linear heating per second in °C/sec
        public double tau; // time constant


        public HrtModelOilTemp()
        {
            Model = ModelOilTemp.no;
        }

        public HrtModelOilTemp(double T0)
        {
            Model = ModelOilTemp.Oil_const;
            this.T0 = T0;
        }

        /// <summary>
        /// k is set so that CalcTemp(duration) returns Tend. With T0=80, Tend=60 and duration=100,
        /// k=0.2 and CalcTemp(50)=70.
        /// </summary>
        public HrtModelOilTemp(double T0, double Tend, double duration)
        {
            Model = ModelOilTemp.Oil_lin;
            this.T0 = T0;
            this.Tend = Tend;
            this.Duration = duration;
            this.k = Calc_k(T0, Tend, duration);
        }

        public HrtModelOilTemp(double T0, double Tend, double duration, double Tamb)
        {
            Model = ModelOilTemp.Oil_exp;
            this.T0 = T0;
            this.Tend = Tend;
            this.Duration = duration;
            this.Tamb = Tamb;
            this.tau = Calc_Tau(T0, Tend, duration, Tamb);
        }

        /// <summary>
        /// This reads the Duration field, which the constructor assigns just before calling it. A
        /// zero duration gives an infinite or NaN k.
        /// </summary>
        private double Calc_k(double T0, double Tend, double duration)
        {
            return (T0 - Tend) / Duration;
        }

        /// <summary>
        /// Solves Tend = Tamb + (T0-Tamb)·e^(-duration/tau) for tau. With T0=80, Tamb=20 and
        /// Tend=50 the ratio is 0.5, so tau = duration/ln 2. If Tend and T0 lie on opposite sides
        /// of Tamb, the ratio is negative and tau is NaN.
        /// </summary>
        private double Calc_Tau(double T0, double Tend, double duration, double Tamb)
        {
            double Xnom = T0 - Tamb;
            double Xdenom = Tend - Tamb;
            return (-duration / Math.Log((Xdenom / Xnom)));
        }

        public double CalcTemp(double t)
        {
            switch (Model)
            {
                case ModelOilTemp.no:
                    return 0;
                case ModelOilTemp.Oil_const:
                    return T0;
                case ModelOilTemp.Oil_lin:
                    return T0 - (k * t);
                case ModelOilTemp.Oil_exp:
                    // The exponential term is cast to float, so this result carries single
                    // precision.
                    return Tamb + (T0 - Tamb) * (float)Math.Exp(-t / tau);
                default:
                    return double.NaN;
            }
        }
    }
}
