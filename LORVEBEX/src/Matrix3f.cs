using System;

namespace LORVEBEX
{
   /// <summary>
   /// A 4x4 float matrix stored by rows in 16 entries; entries 12 to 14 are the translation.
   /// A new matrix is the identity.
   /// </summary>
   public class Matrix3f
   {
      private float[] mValues = new float[16] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

      public float this[int aIndex]
      {
         get { return mValues[aIndex]; }
         set { mValues[aIndex] = value; }
      }
   }
}
