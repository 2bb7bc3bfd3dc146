/*
 * TProperty keeps a pair of stored values, InitialValue and TerminalValue. It turns the current
 * and optimal indexes of its TDimension parent into values along that pair, and GetIndexByValue
 * maps a value back to an index. TPropertys is the collection of them inside each dimension. The
 * index-based members cast Parent to TDimension, so they throw a NullReferenceException when the
 * parent is anything else.
 */
using System;
using System.ComponentModel;

using LORVEBEX.Classes;

namespace LORVEBEX.Optimization
{
	#region TProperty

	/// <summary>
	/// A value mapped linearly onto the owning dimension's index range; it reads indexes from its
	/// Parent, so it must belong to a TDimension.
	/// </summary>
	public class TProperty : TObject
	{
		double mInitialValue = 0;
        double mTerminalValue = 1.0;

        public override string ClassAlias { get { return "Property"; } }

        [Stored, Browsable(true)]
        public override string Name { get { return base.Name; } set { base.Name = value; } }
        [Stored]
        public double InitialValue { get { return mInitialValue; } set { mInitialValue = value; } }
        [Stored]
        public double TerminalValue { get { return mTerminalValue; } set { mTerminalValue = value; } }
        [Browsable(false)]
        public int InitialIndex { get { return (this.Parent as TDimension).InitialIndex; } }
        [Browsable(false)]
        public int TerminalIndex { get { return (this.Parent as TDimension).TerminalIndex; } }
        [Browsable(false)]
        public int CurrentIndex { get { return (this.Parent as TDimension).CurrentIndex; } }
        [Browsable(false)]
        public int OptimalIndex { get { return (this.Parent as TDimension).OptimalIndex; } }
        [Browsable(false)]
        public double OptimalValue { get { return this.InitialValue + (this.TerminalValue - this.InitialValue) * this.OptimalIndex / this.TerminalIndex; } }
        /// <summary>
        /// The difference is a double, so the product and the division stay in floating point and
        /// nothing is truncated. TerminalIndex is at least 1, so there is no division by zero.
        /// Example: Initial 10, Terminal 20, Resolution 3 gives TerminalIndex 7; CurrentIndex 3
        /// then gives 10 + 10 * 3 / 7 ≈ 14.2857.
        /// </summary>
        [Browsable(false)]
        public double CurrentValue { get { return this.InitialValue + (this.TerminalValue - this.InitialValue) * this.CurrentIndex / this.TerminalIndex; } }

		#region Utils

		/// <summary>
		/// The inverse of the value mapping, rounded to the nearest index; values outside the range
		/// give indexes outside 0..TerminalIndex.
		/// </summary>
		public int GetIndexByValue(double aValue)
		{
			return Tools.Round(Tools.Scale(aValue, this.InitialValue, this.TerminalValue, this.InitialIndex, this.TerminalIndex));
		}

		#endregion

		#region Assign

		/// <summary>
		/// Only the two stored values are copied. The index-based values keep following whichever
		/// dimension this property belongs to.
		/// </summary>
		public override void Assign(object aSource)
		{
			TProperty mSource = aSource as TProperty;
			if (mSource == null) throw new ArgumentException("LORVEBEX.Optimization.TProperty.Assign: ArgumentException");
			base.Assign(aSource);
			this.InitialValue = mSource.InitialValue;
			this.TerminalValue = mSource.TerminalValue;
		}

		#endregion
	}
	
	#endregion

	#region TPropertys

	public class TPropertys : TCollection
	{
		#region Access

		public new TProperty this[int aIndex]
		{
			get { return base[aIndex] as TProperty; }
			set { base[aIndex] = value; }
		}

		#endregion
		#region Constructor/Destructor

		public TPropertys()
		  : base(typeof(TProperty))
		{
		}

		#endregion
	}
	
	#endregion
}
