/*
 * A 3×3 matrix of doubles held in M, with wrap-around indexing, a determinant, and products with
 * vectors and other matrices. Inverse builds the adjugate from cofactors and divides it by Det.
 */
using System;

namespace Peldetix.Library.CE.Mathematics
{
    public class Matrix3
    {
        public double[,] M = new double[3,3];

        public double this[int i, int j]
        {
            get
            {
                // Indices wrap modulo 3, so [3,4] reads M[0,1]. Negative indices still throw,
                // because C# % keeps the sign (-1 % 3 is -1).
                return M[i % 3, j % 3];
            }
            set
            {
                M[i%3,j%3] = value;
            }
        }

        public Matrix3()
        {
        }

        public Matrix3(double[,] Mat)
        {
            // On a wrong shape it returns silently and leaves the zero matrix. A valid array is
            // stored by reference, so later changes to Mat show up here.
            if (Mat.Rank != 2 || Mat.GetLength(0) != 3 || Mat.GetLength(1) != 3) return;
            M = Mat;
        }

        public Matrix3(float[,] Mat)
        {
            // Unlike the double constructor, each value is converted and copied into the matrix's
            // own array.
            if (Mat.Rank != 2 || Mat.GetLength(0) != 3 || Mat.GetLength(1) != 3) return;
            for (int i=0;i<3;i++)
                for (int j = 0; j < 3; j++)
                    M[i,j] = Mat[i,j];
        }

        public double Det()
        {
            double det;
            det = M[0, 0] * M[1, 1] * M[2, 2] + M[0, 1] * M[1, 2] * M[2, 0] + M[0, 2] * M[1, 0] * M[2, 1] - M[2, 0] * M[1, 1] * M[0, 2] - M[2, 1] * M[1, 2] * M[0, 0] - M[2, 2] * M[1, 0] * M[0, 1];
            return det;
         }

        public static Vector3 operator *(Matrix3 m, Vector3 v)
        {
            Vector3 r = new Vector3();

            // Entry i is row i of m dotted with v, so a vector is treated as a column.
            r[0] = v[0] * m[0, 0] + v[1] * m[0, 1] + v[2] * m[0, 2];
            r[1] = v[0] * m[1, 0] + v[1] * m[1, 1] + v[2] * m[1, 2];
            r[2] = v[0] * m[2, 0] + v[1] * m[2, 1] + v[2] * m[2, 2];


            return r;
        }

        public static Matrix3 operator *(Matrix3 m1, Matrix3 m2)
        {
            Matrix3 m = new Matrix3();

            for (int j = 0; j < 3; j++)
                for (int i = 0; i < 3; i++)
                    m[i, j] = m1[i, 0] * m2[0, j] + m1[i, 1] * m2[1, j] + m1[i, 2] * m2[2, j];

            return m;
        }

        /// <summary>
        /// Gives the same result as the Matrix3 * Vector3 operator.
        /// </summary>
        public static Vector3 Mult(Matrix3 m, Vector3 v)
        {
            Vector3 r = new Vector3();

            r[0] = v[0] * m[0, 0] + v[1] * m[0, 1] + v[2] * m[0, 2];
            r[1] = v[0] * m[1, 0] + v[1] * m[1, 1] + v[2] * m[1, 2];
            r[2] = v[0] * m[2, 0] + v[1] * m[2, 1] + v[2] * m[2, 2];


            return r;
       }

        public Matrix3 Inverse()
        {
            double det = Det();

            Matrix3 u = new Matrix3();

            // Only an exactly zero determinant is rejected. Values near zero still go through to
            // the division.
            if (det == 0) throw new DivideByZeroException();

            // Cofactors are placed transposed (the adjugate). For example, u[0,1] is the cofactor
            // of M[1,0].
            u[0,0] = M[1,1] * M[2,2] - M[2,1] * M[1,2];
            u[0,1] = M[0,2] * M[2,1] - M[2,2] * M[0,1];
            u[0,2] = M[0,1] * M[1,2] - M[1,1] * M[0,2];
            u[1,0] = M[1,2] * M[2,0] - M[2,2] * M[1,0];
            u[1,1] = M[0,0] * M[2,2] - M[2,0] * M[0,2];
            u[1,2] = M[0,2] * M[1,0] - M[1,2] * M[0,0];
            u[2,0] = M[1,0] * M[2,1] - M[2,0] * M[1,1];
            u[2,1] = M[0,1] * M[2,0] - M[2,1] * M[0,0];
            u[2,2] = M[0,0] * M[1,1] - M[1,0] * M[0,1]; 

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // For diag(2,2,2), det is 8 and the adjugate is diag(4,4,4), so the result is
                    // diag(0.5,0.5,0.5).
                    u[i, j] = u[i, j] / det;
                }
            }

            return u;
        }

    }
}
