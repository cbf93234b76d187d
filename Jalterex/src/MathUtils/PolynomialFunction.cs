/*
 * Evaluates a polynomial whose coefficients are given in ascending power order, c0 + c1·x + c2·x².
 * Coefficient arrays are copied in and out, so callers cannot change the stored polynomial.
 */
using System;

namespace Jalterex.MathUtils
{
    public class PolynomialFunction
    {
        private double[] coefficients;

        public PolynomialFunction(params double[] coefficients)
        {
            if (coefficients == null)
                throw new ArgumentNullException("coefficients");

            this.coefficients = new double[coefficients.Length];
            for (int i = 0; i < coefficients.Length; i++)
                this.coefficients[i] = coefficients[i];
        }

        public double[] Coefficients
        {
            get
            {
                double[] coeff = new double[coefficients.Length];
                Buffer.BlockCopy(coefficients, 0, coeff, 0, coeff.Length * sizeof(double));
                return coeff;
            }
        }

        public virtual double Evaluate(double x)
        {
            // Powers of x build up in temp; for coefficients 1, 2, 3 and x = 2 the sum is 1 + 2·2
            // + 3·4 = 17. An empty coefficient array makes this index throw.
            double result = coefficients[0];
            double temp = x;
            for (int i = 1; i < coefficients.Length; i++)
            {
                result += coefficients[i] * temp;
                temp *= x;
            }
            return result;
        }
    }
}
