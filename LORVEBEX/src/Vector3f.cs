using System;

namespace LORVEBEX
{
   /// <summary>
   /// Value type: assignment copies all three fields, and mutating methods called on a copy, such
   /// as an element read from a list, change only that copy.
   /// </summary>
   public struct Vector3f : ICloneable
    {
      public float X;
      public float Y;
      public float Z;

      /// <summary>
      /// Calling a mutating method such as Normalize on these readonly fields acts on a temporary
      /// copy and leaves the field unchanged. Zero and Origin hold equal values.
      /// </summary>
      public static readonly Vector3f Zero = Vector3f.FromXYZ(0.0f, 0.0f, 0.0f);
      public static readonly Vector3f Origin = Vector3f.FromXYZ(0.0f, 0.0f, 0.0f);
      public static readonly Vector3f XAxis = Vector3f.FromXYZ(1.0f, 0.0f, 0.0f);
      public static readonly Vector3f YAxis = Vector3f.FromXYZ(0.0f, 1.0f, 0.0f);
      public static readonly Vector3f ZAxis = Vector3f.FromXYZ(0.0f, 0.0f, 1.0f);
      #region Constructors
      /// <summary>
      /// Initialize a new instance of the <see cref="Vector3f"/> class.
      /// </summary>
      /// <param name="x">X axis Value.</param>
      /// <param name="y">Y axis Value</param>
      /// <param name="z">Z axis Value.</param>
      public Vector3f(float x, float y, float z)
         {
           X = x;
           Y = y;
           Z = z;
         }

      /// <summary>
      /// Initialize a new instance of the <see cref="Vector3f"/> class.
      /// </summary>
      /// <param name="elements"></param>
      public Vector3f(float[] elements)
         {
           // Needs at least three elements; any beyond index 2 are ignored.
           X = elements[0];
           Y = elements[1];
           Z = elements[2];
         }

      /// <summary>
      ///   Initialize a new instance of the <see cref="Vector3f" /> class.
      /// </summary>
      /// <param name="vec">vector to copy.</param>
      public Vector3f(Vector3f vec)
         {
           X = vec.X;
           Y = vec.Y;
           Z = vec.Z;
         }
      #endregion

      #region Factory Methods
      /// <summary>
      /// a new Vector3f of the passed in values
      /// </summary>
      /// <param name="x">X axis Value.</param>
      /// <param name="y">Y axis Value.</param>
      /// <param name="z">Z axis Value.</param>
      /// <returns></returns>
      public static Vector3f FromXYZ(float x, float y, float z)
         {
           return new Vector3f(x, y, z);
         }

      /// <summary>
      /// a new Vector3f of the passed in values
      /// </summary>
      /// <param name="elements"></param>
      /// <returns></returns>
      public static Vector3f FromXYZ(float[] elements)
         {
           return new Vector3f(elements);
         }

      /// <summary>
      /// Convenience method for setting all the values in one shot.
      /// </summary>
      /// <param name="x">X axis Value.</param>
      /// <param name="y">Y axis Value.</param>
      /// <param name="z">Z axis Value.</param>
      public void Set(float x, float y, float z)
         {
           X = x;
           Y = y;
           Z = z;
         }

      /// <summary>
      ///   Convenience method for setting all the values in one shot.
      /// </summary>
      /// <param name="vec">the vector to copy from.</param>
      public void Set(Vector3f vec)
         {
           X = vec.X;
           Y = vec.Y;
           Z = vec.Z;
         }
      #endregion

      #region Clone code

      /// <summary>
      ///   Returns a deep copy of this object.
      /// </summary>
      /// <returns></returns>
      object ICloneable.Clone()
      {
         return new Vector3f(this);
      }

      /// <summary>
      ///   Returns a typed copy of this vector.
      /// </summary>
      /// <returns></returns>
      public Vector3f Clone()
      {
         return new Vector3f(this);
      }

      #endregion

      #region Properties

      /// <summary>Gets or sets the indexed value of the vector object.</summary>
      public float this[int index]
         {
           get
            {
              // There is no range check. Index 0 maps to X, 1 and every negative index to Y, and
              // every index above 1 to Z, for both reading and writing.
              if (index <= 1)
               {
                  if (index == 0)
                   {
                     return X;
                   }
                  return Y;
               }
              return Z;
            }
           set
            {
              if (index <= 1)
               {
                  if (index == 0)
                   {
                     X = value;
                     return;
                   }
                  Y = value;
                  return;
               }
              Z = value;
            }
         }
      #endregion

      #region Static Access Utilities

      /// <summary>
      ///   Computes this vector's magnitude (vector length).
      /// </summary>
      /// <returns></returns>
      public float GetMagnitude()
      {
         // (3, 4, 0) gives 5. The squares are summed as float, the root is taken as double, then
         // narrowed back to float.
         return (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
      }

      /// <summary>
      ///   Computes this vector's square magnitude (vector length).
      /// </summary>
      /// <returns></returns>
      public float GetMagnitudeSquared()
      {
         // Avoids the square root and suits comparing lengths; (3, 4, 0) gives 25.
         return ((X * X) + (Y * Y) + (Z * Z));
      }

      /// <summary>
      ///  Returns the "smaller" vector.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f Min(Vector3f a, Vector3f b)
      {
          // Compares lengths only. On equal lengths Min returns b, while Max returns a.
          return a.GetMagnitude() < b.GetMagnitude() ? a : b;
      }

      /// <summary>
      ///   Returns the "larger" vector.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f Max(Vector3f a, Vector3f b)
      {
         return a.GetMagnitude() >= b.GetMagnitude() ? a : b;
      }

      /// <summary>
      ///   Returns the minimum value (each member) of the vectors
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f MinXYZ(Vector3f a, Vector3f b)
      {
         // Chosen per component, so the result may equal neither input: (1, 5, 0) and (4, 2, 0)
         // give (1, 2, 0).
         return new Vector3f(System.Math.Min( a.X, b.X ), System.Math.Min( a.Y, b.Y ), System.Math.Min( a.Z, b.Z ));
      }

      /// <summary>
      ///   Returns the maximum value (each member) of the vectors
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f MaxXYZ(Vector3f a, Vector3f b)
      {
         return new Vector3f(System.Math.Max( a.X, b.X ), System.Math.Max( a.Y, b.Y ), System.Math.Max( a.Z, b.Z ));
      }

      #endregion

      #region Operation Utilities

      /// <summary>
      ///   Returns a copy of this vector that has a magnitude of 1.
      /// </summary>
      /// <returns></returns>
      public Vector3f GetUnit()
      {
         // Works on a copy, so this vector is left unchanged. Like Normalize, it throws for a zero
         // vector.
         Vector3f result = new Vector3f( this );
         result.Normalize();
         return result;
      }

      /// <summary>
      ///   Normalizes this vector to a magnitude of 1.
      /// </summary>
      public void Normalize()
      {
         float fMag = GetMagnitude();
         // Only an exact zero length is rejected. For example, (0, 3, 4) becomes (0, 0.6, 0.8).
         if (fMag == 0.0f)
            throw new DivideByZeroException("Can not normalize a vector when it's magnitude is zero.");

         this.X /= fMag;
         this.Y /= fMag;
         this.Z /= fMag;
      }

      /// <summary>
      ///   Applies a <see cref="Matrix3f"/> to this vector.
      /// </summary>
      /// <param name="xfrm"></param>
      public void Transform(Matrix3f xfrm)
      {
         // The old components are kept because X is overwritten before Y and Z are computed from
         // it.
         float x = X, y = Y, z = Z;
         // Entries 12 to 14 are added unscaled, acting as a translation. Entries 3, 7, 11 and 15
         // are never read, so no perspective divide takes place.
         X = x * xfrm[0] + y * xfrm[4] + z * xfrm[8] + xfrm[12];
         Y = x * xfrm[1] + y * xfrm[5] + z * xfrm[9] + xfrm[13];
         Z = x * xfrm[2] + y * xfrm[6] + z * xfrm[10] + xfrm[14];
      }

      #endregion

      #region Conversion Operators

      /// <summary>
      ///   Converts the value of this instance to an array of floats.
      /// </summary>
      /// <param name="vec"></param>
      /// <returns></returns>
      public static explicit operator float[] (Vector3f vec)
      {
          float[] result = new float[3];
          result[0] = vec.X;
          result[1] = vec.Y;
          result[2] = vec.Z;

          return result;
      }

      /// <summary>
      ///   Converts the value of this instance to a string.
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         return String.Format("( x={0}, y={1}, z={2} )", X, Y, Z );
      }

      #endregion

      #region Comparison Operators

      /// <summary>
      ///   Determines whether two <see cref="Vector3f"/> instance are equal.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static bool operator == (Vector3f a, Vector3f b)
      {
        // An exact comparison with no tolerance. A NaN component makes == false and != true, and 0
        // equals -0.
        return ((a.X == b.X) &&
                  (a.Y == b.Y) &&
                  (a.Z == b.Z));
      }

      /// <summary>
      ///  Determines whether two <see cref="Vector3f"/> instances are not equal.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static bool operator != (Vector3f a, Vector3f b)
      {
         return ((a.X != b.X) ||
                  (a.Y != b.Y) ||
                  (a.Z != b.Z));
      }

      /// <summary>
      ///   Determines whether the specified Object is equal to the current Object.
      /// </summary>
      /// <param name="o"></param>
      /// <returns></returns>
      public override bool Equals(Object o)
      {
         if (o is Vector3f)
         {
            Vector3f v = (Vector3f)o;
            // Uses float ==, so a vector holding NaN is not Equal to itself.
            return ((X == v.X) && (Y == v.Y) && (Z == v.Z));
         }
         return false;
      }

      /// <summary>
      ///   Serves as a hash function for a particular type.
      /// </summary>
      /// <returns></returns>
      public override int GetHashCode()
      {
         // Swapping X and Y gives the same hash, which only adds collisions.
         return X.GetHashCode() ^ Y.GetHashCode() ^ ~Z.GetHashCode();
      }

      #endregion

      #region Unary Operators

      /// <summary>
      /// Returns the specified vector
      /// </summary>
      /// <param name="vec"></param>
      /// <returns></returns>
      public static Vector3f operator+(Vector3f vec)
      {
         return Vector3f.FromXYZ(vec.X, vec.Y, vec.Z);
      }

      /// <summary>
      /// Returns the negation of the specified vector.
      /// </summary>
      /// <param name="vec"></param>
      /// <returns></returns>
      public static Vector3f operator -(Vector3f vec)
      {
         return Vector3f.FromXYZ(-vec.X, -vec.Y, -vec.Z);
      }

      #endregion

      #region Vector Multiply by Float Operators

      /// <summary>
      /// Returns the result of multiplying a vector by a scalar.
      /// </summary>
      /// <param name="f"></param>
      /// <param name="vec"></param>
      /// <returns></returns>
      public static Vector3f operator *(float f, Vector3f vec)
      {
         return Vector3f.FromXYZ(vec.X * f, vec.Y * f, vec.Z * f);
      }

      /// <summary>
      /// Returns the result of multiplying a vector by a scalar.
      /// </summary>
      /// <param name="vec"></param>
      /// <param name="f"></param>
      /// <returns></returns>
      public static Vector3f operator *(Vector3f vec, float f)
      {
         return Vector3f.FromXYZ(vec.X * f, vec.Y * f, vec.Z * f);
      }

      /// <summary>
      /// Returns the result of dividing a vector by a scalar.
      /// </summary>
      /// <param name="vec"></param>
      /// <param name="f"></param>
      /// <returns></returns>
      public static Vector3f operator /(Vector3f vec, float f)
      {
         // This operator throws DivideByZeroException, while Divide throws ArgumentException for
         // the same zero.
         if (f == 0.0f)
            throw new DivideByZeroException("can not divide a vector by zero");

         return Vector3f.FromXYZ(vec.X / f, vec.Y / f, vec.Z / f);
      }

      #endregion

      #region Vector Add/Subtract Vector Operators

      /// <summary>
      /// Adds two vectors and returns the result.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f operator +(Vector3f a, Vector3f b)
      {
         return Vector3f.FromXYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
      }

      /// <summary>
      /// Subtract the second vector from the first vector it.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f operator -(Vector3f a, Vector3f b)
      {
         return Vector3f.FromXYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
      }


      /// <summary>
      /// Multiples a vector by the <see cref="Matrix3f"/> and returns the result.
      /// </summary>
      /// <param name="xfrm"></param>
      /// <param name="vec"></param>
      /// <returns></returns>
      public static Vector3f operator*(Matrix3f xfrm, Vector3f vec)
      {
         // Leaves vec unchanged. Only matrix-on-the-left multiplication is defined.
         Vector3f result = vec.Clone();
         result.Transform(xfrm);
         return result;
      }

      /// <summary>
      /// Adds the specified <paramref name="vec">right-hand operand</paramref>
      /// to this vector and assigns the value back to this one.
      /// </summary>
      /// <param name="vec"></param>
      public void Add(Vector3f vec)
      {
         // Changes this instance; when called on a temporary copy, the result is lost.
         X += vec.X;
         Y += vec.Y;
         Z += vec.Z;
      }

      /// <summary>
      /// Subtract the specified right-hand operand <paramref name="vec"> from this one
      /// and assigns the value back to this one.</paramref>
      /// </summary>
      /// <param name="vec"></param>
      public void Subtract(Vector3f vec)
      {
         X -= vec.X;
         Y -= vec.Y;
         Z -= vec.Z;
      }

      /// <summary>
      /// Multiplies this vector by the scalar <paramref name="f"> right-hand operand
      /// and assigns the value back to this one.</paramref>
      /// </summary>
      /// <param name="f"></param>
      public void Multiply(float f)
      {
         X *= f;
         Y *= f;
         Z *= f;
      }

      /// <summary>
      /// Divides this vector by the scalar <paramref name="f"> right-hand operand
      /// and assigns the value back to this one.</paramref>
      /// </summary>
      /// <param name="f"></param>
      public void Divide(float f)
      {
         if ( f == 0.0f )
            throw new ArgumentException("can not divide a vector by zero");

         X /= f;
         Y /= f;
         Z /= f;
      }

      #endregion
      #region Vector Operators

      /// <summary>
      /// Computes the dot product (inner product) of two vectors.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static float Dot(Vector3f a, Vector3f b)
      {
         return DotProduct(a, b);
      }

      /// <summary>
      /// Computes the dot product (inner product) of two vectors.
      /// Same as <see cref="Dot"/>.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static float DotProduct(Vector3f a, Vector3f b)
         {
           float ax = a.X, ay = a.Y, az = a.Z;
           float bx = b.X, by = b.Y, bz = b.Z;
           // For example, (1, 2, 3)·(4, 5, 6) = 4 + 10 + 18 = 32.
           return ax * bx + ay * by + az * bz;
         }

      /// <summary>
      /// Computes the cross product (outer product) of two vectors.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f Cross(Vector3f a, Vector3f b)
      {
         return CrossProduct(a, b);
      }

      /// <summary>
      /// Computes the cross product (outer product) of two vectors.
      /// Same as <see cref="Cross"/>
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <returns></returns>
      public static Vector3f CrossProduct(Vector3f a, Vector3f b)
         {
            float ax = a.X, ay = a.Y, az = a.Z;
            float bx = b.X, by = b.Y, bz = b.Z;

            // Right-handed: XAxis × YAxis gives ZAxis, and swapping a and b negates the result.
            return FromXYZ(
                    ay * bz - az * by,
                    az * bx - ax * bz,
                    ax * by - ay * bx );
         }

      /// <summary>
      ///  Computes the vector orientation in 2D plane
      /// </summary>
      /// <param name="a"></param>
      /// <param name="b"></param>
      /// <param name="c"></param>
      /// <returns></returns>
      public static int Orientation(Vector3f a, Vector3f b, Vector3f c)
      {
          float r = CrossProduct(b - a, b - c).Z;

          if (r > 0.0f) return 1;
          if (r < 0.0f) return -1;
          if (r == 0.0f) return 0;

          return 0;
      }
      #endregion
   }
}
