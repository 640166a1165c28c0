/*
 * A dense matrix of doubles stored as a list of TVector rows, with its row and column counts kept
 * in separate fields set by the constructor. Scalar arithmetic is handed to each row's own TVector
 * method. Transposition works in place, while the products build and return new objects. The
 * explicit IMyList members expose the rows as list items, so generic list code sees one item per
 * row.
 */
using System;
using System.Collections.Generic;

namespace Ralnotec
{
    public class TMatrix : IMyList
    {
        /// <summary>
        /// Each entry is one row: the outer list index is the row index, and indexing that row
        /// gives the column.
        /// </summary>
        private List<TVector> m_myMatrix = new List<TVector>();
        int m_numRows;
        int m_numCols;

        //Constructor for m_numRows x m_numCols matrix
        public TMatrix(int numRows, int numColumns)
        {
            m_myMatrix.Clear();
            m_numCols = numColumns;
            m_numRows = numRows;
            for (int i = 0; i < m_numRows; i++)
            {
                // Every row is created with m_numCols entries, so the matrix starts rectangular.
                TVector row = new TVector(m_numCols);
                m_myMatrix.Add(row);
            }
        }

        public TVector this[int rowIndex]
        {
            get
            {
                if (rowIndex > m_myMatrix.Count)
                {
                    throw new Exception("Exception: Row index outside of matrix.");
                }
                return m_myMatrix[rowIndex];
            }
            set
            {
                if (rowIndex > m_myMatrix.Count)
                {
                    throw new Exception("Exception: Row index outside of matrix.");
                }
                m_myMatrix[rowIndex] = value;
            }
        }

        //Returns m_numRows
        public int GetNumberOfRows()
        {
            return m_numRows;
        }

        //Returns m_numCols
        public int GetNumberOfColumns()
        {
            return m_numCols;
        }

        //Sets component in this[rowIndex][columnIndex]
        public void SetComponent(int rowIndex, int columnIndex, double value)
        {
            if (rowIndex > m_myMatrix.Count)
            {
                throw new Exception("Exception: Wrong row index for matrix");
            }
            if (columnIndex > m_myMatrix[rowIndex].Count())
            {
                throw new Exception("Exception: Wrong column index for matrix");
            }
            m_myMatrix[rowIndex][columnIndex] = value;
        }

        //Multiple matrix by scalar
        public void MultipleByScalar(double value)
        {
            // The scalar operations walk the rows and leave the per-element work to TVector.
            for (int i = 0; i < m_myMatrix.Count; i++)
            {
                m_myMatrix[i].MultipleByScalar(value);
            }
        }

        //Add scalar to matrix
        public void AddScalar(double value)
        {
            for (int i = 0; i < m_myMatrix.Count; i++)
            {
                m_myMatrix[i].AddScalar(value);
            }
        }

        //Substrack scalar to matrix
        public void SubstractScalar(double value)
        {
            for (int i = 0; i < m_myMatrix.Count; i++)
            {
                m_myMatrix[i].SubtractScalar(value);
            }
        }

        //Divide matrix by scalar
        public void DivideByScalar(double value)
        {
            for (int i = 0; i < m_myMatrix.Count; i++)
            {
                m_myMatrix[i].DivideByScalar(value);
            }
        }

        //Transpose matrix if only square matrix!
        public void Transpose()
        {
            // Only square matrices are accepted because the swap is done in place, and a
            // non-square transpose would change the dimensions.
            if (m_numCols != m_numRows)
            {
                throw new Exception("Exception: It is not possible transpose non square matrix.");
            }
            for (int i = 0; i < m_numRows; i++)
            {
                // Starting j at i visits each pair above the diagonal once; for a 3x3 matrix that
                // is (0,1), (0,2) and (1,2), three swaps. Starting from 0 would swap each pair
                // twice and leave the matrix unchanged, and the i != j test skips the diagonal.
                for (int j = i; j < m_numCols; j++)
                {
                    if (i != j)
                    {
                        var tempx = m_myMatrix[i][j];
                        m_myMatrix[i][j] = m_myMatrix[j][i];
                        m_myMatrix[j][i] = tempx;
                    }
                }
            }
        }

        //Multiple matrix by matrix
        public TMatrix MultiplyByMatrix(TMatrix secMatrix)
        {
            // A p x q matrix can multiply only a q x r one and the product is p x r: 2x3 times 3x4
            // gives 2x4, each entry a sum of three products.
            if (m_numCols != secMatrix.GetNumberOfRows())
            {
                throw new Exception("Exception: These matrices cannot be multiplied - diff. sizes");
            }
            //Result matrix
            TMatrix result = new TMatrix(m_numRows, secMatrix.GetNumberOfColumns());
            // Zeroing first lets each entry be built by adding one product per k.
            result.Zero();

            for (int i = 0; i < m_numRows; i++)
            {
                for (int j = 0; j < secMatrix.GetNumberOfColumns(); j++)
                {
                    for (int k = 0; k < secMatrix.GetNumberOfRows(); k++)
                    {
                        result[i][j] = result[i][j] + m_myMatrix[i][k] * secMatrix[k][j];
                    }
                }
            }
            return result;
        }

        //Multiple matrix by row vector (vector * matrix = vector)
        public TVector MultiplyByRowVector(TVector vector)
        {
            // Treats the vector as a row on the left: its length must equal the row count, and the
            // result has one entry per column. For v = [1, 2] and rows [3, 4], [5, 6] the result
            // is [1*3 + 2*5, 1*4 + 2*6] = [13, 16].
            if (m_numRows != vector.Count())
            {
                throw new Exception("Exception: Matrix cannot be multiplied with vector - different size");
            }
            TVector result = new TVector(m_numCols); //result is row vector

            for (int i = 0; i < m_numCols; i++)
            {
                result[i] = 0;
                for (int k = 0; k < m_numRows; k++)
                {
                    result[i] += vector[k] * m_myMatrix[k][i];
                }
            }
            return result;
        }

        //Multiple matrix by column vector (matrix * vector = vecor)
        public TVector MultipleByColumnVector(TVector vector)
        {

            // Treats the vector as a column on the right: its length must equal the column count.
            // With rows [3, 4], [5, 6] and v = [1, 2] the result is [3 + 8, 5 + 12] = [11, 17].
            if (m_numCols != vector.Count())
            {
                throw new Exception("Exception: Matrix cannot be multiplied with vector - different size");
            }
            TVector result = new TVector(m_numRows); //result is also column vector

            for (int i = 0; i < m_numRows; i++)
            {
                result[i] = 0;
                for (int j = 0; j < m_numCols; j++)
                {
                    result[i] += m_myMatrix[i][j] * vector[j];
                }
            }
            return result;
        }

        //Zero matrix
        public void Zero()
        {
            for (int i = 0; i < m_numRows; i++)
            {
                for (int j = 0; j < m_numCols; j++)
                {
                    m_myMatrix[i][j] = 0;
                }
            }
        }

        /// <summary>
        /// Through IMyList, Count is the number of rows in the list, not the number of elements.
        /// </summary>
        int IMyList.Count => m_myMatrix.Count;

        void IMyList.SetValue(int rowIndex, object value)
        {
            // The value must be a TVector, or the cast throws.
            this[rowIndex] = (TVector) value;
        }

        object IMyList.GetValue(int rowIndex)
        {
            return this[rowIndex];
        }
    }
}
