/*
 * Holds the description of an optimization run and its collected output: TDescriptor pairs a kind
 * with a set of dimensions, TResult adds a table that gets one row per recorded point, and
 * TEventArgs carries a result, a fitness and a constraint flag between an optimizer and the object
 * being optimized. AddValues reads the current index of every dimension at the moment of the call,
 * so it has to run while the dimensions still sit on the point being recorded.
 */
using System;
using System.Data;
using System.ComponentModel;

using LORVEBEX.Classes;

namespace LORVEBEX.Optimization
{
	#region TDescriptor

	public class TDescriptor : TObject
	{
        private EKind mKind;

        public override string Name { get { return base.Name; } set { base.Name = value;  } }

        [Stored]
        public EKind Kind { get { return mKind; } set { mKind = value; } }

        [Stored]
        public TDimensions Dimensions { get { return mDimensions; } }

		#region Assign

		public override void Assign(object aSource)
		{
			TDescriptor mSource = aSource as TDescriptor;
			// Only another TDescriptor is accepted; any other source, null included, throws before
			// anything is copied.
			if (mSource == null) throw new ArgumentException("LORVEBEX.Optimization.TOptimizationDescriptor.Assign: ArgumentException");
			base.Assign(aSource);
			this.Kind = mSource.Kind;
			// Dimensions has no setter, so the source's set is brought in through Assign on the
			// existing collection rather than by replacing the reference.
			this.Dimensions.Assign(mSource.Dimensions);
		}

		#endregion

		#region Constructor/Destructor

		private TDimensions mDimensions = new TDimensions();

		#endregion
	}

	#endregion

	#region TResult

	public class TResult : TDescriptor
	{
        private DataTable mResults = new DataTable("Results");

        [Browsable(false)]
        public DataTable Results { get { return mResults; } }

		#region Utils

		public void AddValues(double aFitness, double[] aValues)
		{
			int[] mIndexes = Dimensions.GetCurrentIndexes();
			// A row holds the fitness, then the values, then one cell per dimension index: with 3
			// values and 2 dimensions it has 6 cells.
			object[] mRowValues = new object[1 + aValues.Length + mIndexes.Length];
			mRowValues[0] = aFitness;
			Array.Copy(aValues, 0, mRowValues, 1, aValues.Length);
			Array.Copy(Arrays.ConvertToDouble(mIndexes), 0, mRowValues, 1 + aValues.Length, mIndexes.Length);
			while (Results.Columns.Count < mRowValues.Length) Results.Columns.Add(Tools.IntToAbc(Results.Columns.Count), typeof(double));
			// Columns are added, named by Tools.IntToAbc from their position, until the table is
			// at least as wide as this row.
			Results.Rows.Add(mRowValues);
		}

		public override string ToString()
		{
			// Shows the kind and the number of dimensions, for example "Genetic; 3".
			return Kind.ToString() + "; " + Dimensions.Count;
		}

		#endregion
	}
	
	#endregion

	#region TEventArgs

	public class TEventArgs : EventArgs
	{
		public bool HasСonstraints = false;
		public double Fitness = 0.0;
		/// <summary>
		/// The field is readonly, so an event-args object keeps the same TResult for its whole life
		/// and only its contents change.
		/// </summary>
		public readonly TResult Result = new TResult();
    }
	
	#endregion
}
