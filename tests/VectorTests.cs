/*
 * Vector3f arithmetic, products, normalization and matrix transforms are checked with small
 * hand-worked numbers, along with the sign rules of Orientation.
 */
using System;
using Xunit;

namespace LORVEBEX.Tests
{
	public class VectorTests
	{
		[Fact]
		public void ArithmeticProductsNormalizeAndTransform()
		{
			Vector3f lA = new Vector3f(1, 2, 3), lB = new Vector3f(4, 5, 6);
			Assert.Equal(new Vector3f(5, 7, 9), lA + lB);
			Assert.Equal(new Vector3f(-3, -3, -3), lA - lB);
			// 2 * (1,2,3) / 4 gives (0.5,1,1.5).
			Assert.Equal(new Vector3f(0.5f, 1, 1.5f), 2 * lA / 4);
			// 1*4 + 2*5 + 3*6 = 32.
			Assert.Equal(32f, Vector3f.Dot(lA, lB));
			Assert.Equal(Vector3f.ZAxis, Vector3f.Cross(Vector3f.XAxis, Vector3f.YAxis));
			Assert.Equal(Vector3f.YAxis, Vector3f.Cross(Vector3f.ZAxis, Vector3f.XAxis));

			Vector3f lUnit = new Vector3f(0, 3, 4);
			// The length of (0,3,4) is 5, so the unit vector is (0,0.6,0.8).
			lUnit.Normalize();
			Assert.Equal(new Vector3f(0, 0.6f, 0.8f), lUnit);
			Assert.Throws<DivideByZeroException>(() => Vector3f.Zero.GetUnit());

			// Entry 0 scales x, while entries 12 and 14 add to x and z: x = 2*1+10 = 12, y stays
			// 2, z = 3-1 = 2.
			Matrix3f lMatrix = new Matrix3f();
			lMatrix[0] = 2;
			lMatrix[12] = 10;
			lMatrix[14] = -1;
			Assert.Equal(new Vector3f(12, 2, 2), lMatrix * lA);
			// Multiplying leaves the operand unchanged.
			Assert.Equal(new Vector3f(1, 2, 3), lA);
		}

		[Fact]
		public void OrientationGivesTheTurnOfATriangle()
		{
			Vector3f lA = Vector3f.Origin, lB = Vector3f.XAxis, lC = Vector3f.YAxis;
			// Swapping two vertices flips the sign, and collinear points give 0.
			int lTurn = Vector3f.Orientation(lA, lB, lC);
			Assert.NotEqual(0, lTurn);
			Assert.Equal(-lTurn, Vector3f.Orientation(lA, lC, lB));
			Assert.Equal(0, Vector3f.Orientation(lA, lB, 2 * lB));
		}
	}
}
