/*
 * Private static helpers that fill arrays supplied by the caller with consecutive values read from
 * a BinaryReader, either 4-byte floats or unsigned 32-bit integers.
 */
using System.IO;

namespace TEDDY
{
    public class Read_Reference
    {
        #region fuctions
        /// <summary>
        /// Fills in row-major order: for _index1 = 2 and _index2 = 3, reads go to a[0,0], a[0,1],
        /// a[0,2], a[1,0] and so on. A stream that ends too soon throws EndOfStreamException.
        /// </summary>
        private static void read_2darray_from_file(ref BinaryReader br, ref float[,] a, int _index1, int _index2)
        {
            for (int ii1 = 0; ii1 < _index1; ii1++)
                for (int ii2 = 0; ii2 < _index2; ii2++)
                {
                    a[ii1, ii2] = br.ReadSingle();
                }
        }


        private static void read_array_from_file(ref BinaryReader br, ref float[] a, int _index1)
        {
            for (int ii1 = 0; ii1 < _index1; ii1++) a[ii1] = br.ReadSingle();
        }

        private static void read_intarray_from_file(ref BinaryReader br, ref uint[] a, int _index1)
        {
            for (int ii1 = 0; ii1 < _index1; ii1++)
            {
                a[ii1] = br.ReadUInt32();
            }
        }
        #endregion
    }
}
