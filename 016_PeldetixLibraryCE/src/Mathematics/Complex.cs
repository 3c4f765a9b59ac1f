using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;


namespace Peldetix.Library.CE.Mathematics
{
    /// <summary>
    /// A encapsulation of a basic complex number type, with simple arithmetic operators
    /// </summary>
    public class Complex
    {
        /// <summary>
        /// The real part of the complex number
        /// </summary>
        public float Re;
        /// <summary>
        /// The imaginary part, without the "i"
        /// </summary>
        public float Im;

        /// <summary>
        /// The default constructor sets the real and imaginary parts both to zero
        /// </summary>
        public Complex()
        {
            Re = 0;
            Im = 0;
        }

        /// <summary>
        /// Construction from the real and imaginary parts of a complex number
        /// </summary>
        /// <param name="re">The real component of the number.</param>
        /// <param name="im">The imaginary component of the number.</param>
        public Complex(float re, float im)
        {
            Re = re;
            Im = im;
        }

        /// <summary>
        /// Copy constructor, makes a copy with the same real and imaginary components as the original
        /// </summary>
        /// <param name="x">The complex number to copy from.</param>
        public Complex(Complex x)
        {
            Re = x.Re;
            Im = x.Im;
        }

        public static Complex operator +(Complex c1, float c2)
        {
            Complex c = new Complex() { Re = c1.Re + c2, Im = c1.Im };
            return c;
        }
        public static Complex operator +(float f1, Complex c2)
        {
            Complex c = new Complex() { Re = c2.Re + f1, Im = c2.Im };
            return c;
        }
        public static Complex operator +(Complex c1, Complex c2)
        {
            Complex c = new Complex() { Re = c1.Re + c2.Re, Im = c1.Im + c2.Im };
            return c;
        }
        public static Complex operator -(Complex c1, Complex c2)
        {
            Complex c = new Complex() { Re = c1.Re - c2.Re, Im = c1.Im - c2.Im };
            return c;
        }
        public static Complex operator -(float f1, Complex c2)
        {
            Complex c = new Complex() { Re = f1 - c2.Re, Im = -c2.Im };
            return c;
        }
        public static Complex operator -(Complex c1, float f2)
        {
            Complex c = new Complex() { Re = c1.Re - f2, Im = c1.Im };
            return c;
        }
        /// <summary>
        /// (a+bi)(c+di) = (ac-bd) + (ad+bc)i; for example (1+2i)(3+4i) gives -5+10i.
        /// </summary>
        public static Complex operator *(Complex c1, Complex c2)
        {
            Complex c = new Complex()
            {
                Re = (c1.Re * c2.Re) - (c1.Im * c2.Im),
                Im = c1.Re * c2.Im + c1.Im * c2.Re 
            };
            return c;
        }
        public static Complex operator *(Complex c1, float f2)
        {
            // Works on a copy so c1, which callers may share by reference, is left unchanged.
            Complex c = new Complex(c1);
            c.Re *= f2;
            c.Im *= f2;
            return c;
        }
        public static Complex operator *(float f1, Complex c2)
        {
            Complex c = c2 * f1;
            return c;
        }
        public static Complex operator /(Complex c1, Complex c2)
        {
            Complex c = new Complex();
            float denominator = c2.Re * c2.Re + c2.Im * c2.Im;
            // A zero divisor returns both parts as positive infinity whatever the dividend is,
            // even 0/0, where plain float division would give NaN.
            if (denominator == 0)
            {
                return new Complex(float.PositiveInfinity, float.PositiveInfinity);
            }
            // Multiplies through by the conjugate of c2: (1+2i)/(3+4i) has denominator 25 and
            // gives 0.44+0.08i.
            c.Re = (c1.Re * c2.Re + c1.Im * c2.Im) / denominator;
            c.Im = (c1.Im * c2.Re - c1.Re * c2.Im) / denominator;
            return c;
        }
        public static Complex operator /(Complex c1, float f2)
        {
            // No zero check here: a zero divisor follows float rules, giving infinity or NaN in
            // each part.
            Complex c = new Complex() { Re = c1.Re / f2, Im = c1.Im / f2 };
            return c;
        }
        public static Complex operator /(float f1, Complex c2)
        {
            // Routed through complex division so a zero divisor gets the same infinity result.
            Complex c = new Complex((float)f1, 0) / c2;
            return c;
        }

        /// <summary>
        /// Returns the absolute value of the current complex number
        /// </summary>
        /// <returns>Returns a float number containing the absolute value</returns>
        public float abs()
        {
            return (float)Math.Sqrt(absSq());
        }
        /// <summary>
        /// The squares overflow to infinity once a part exceeds about 1.8e19, so abs does too.
        /// </summary>
        public float absSq()
        {
            return Re * Re + Im * Im;
        }

        public override string ToString()
        {
            string result;
            // A negative Im prints its own minus sign, giving "3 -4i"; otherwise a plus is added,
            // giving "3 +4i".
            if (Im < 0)
            {
                result = string.Format("{0} {1}i", Re, Im);
            }
            else
            {
                result = string.Format("{0} +{1}i", Re, Im);
            }
            return result;
        }
    }
}
