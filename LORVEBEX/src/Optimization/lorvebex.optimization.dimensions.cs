/*
 * Models the search space of an optimization as dimensions, each a range of integer indexes from 0
 * to 2^Resolution − 1, with a current and an optimal position inside it. The index setters clamp
 * values into that range. Changing Resolution re-clamps both indexes, so a smaller range never
 * leaves an index beyond its end. TDimensions walks the collection to reset, read or filter the
 * current indexes. An optimizer steps each index with IncrementCurrentIndex and reads the whole
 * point back with GetCurrentIndexes.
 */
using System;
using System.ComponentModel;

using LORVEBEX.Classes;

namespace LORVEBEX.Optimization
{
	#region TDimension

	public class TDimension : TObject
	{
        /// <summary>
        /// Capping Resolution at 16 bits keeps TerminalIndex at most 65535, well inside an int for
        /// the shift in TerminalIndex.
        /// </summary>
        private const int cnMaximalResolution = 16;
        private bool mOptimize = false;
        private int mOptimalIndex = 0;
        private int mCurrentIndex = 0;
        private int mResolution = 1;
		private TPropertys mPropertys = new TPropertys();

        public override string ClassAlias { get { return "Dimension"; } }

        [Stored, Browsable(true)]
        public override string Name { get { return base.Name; } set { base.Name = value; } }
        [Stored]
        public bool Optimize { get { return mOptimize; } set { mOptimize = value; } }
        [Stored]
        public int Resolution
        {
            get { return mResolution; }
            set
            {
                if (mResolution == value) return;
                // Out-of-range resolutions are clamped, not rejected: 0 becomes 1 and 20 becomes
                // 16; lowering Resolution from 4 to 2 then moves an index of 9 down to 3.
                mResolution = Tools.GetInbound(value, 1, cnMaximalResolution);
                // Both indexes are clamped to the new TerminalIndex.
                mOptimalIndex = Tools.GetInbound(mOptimalIndex, 0, this.TerminalIndex);
                mCurrentIndex = Tools.GetInbound(mCurrentIndex, 0, this.TerminalIndex);
            }
        }
        [Stored]
        public int OptimalIndex
        {
            get { return mOptimalIndex; }
            set
            {
                if (mOptimalIndex == value) return;
                // An out-of-range index is clamped to the nearer end, so at Resolution 4 setting
                // -1 gives 0 and setting 300 gives 15.
                mOptimalIndex = Tools.GetInbound(value, 0, this.TerminalIndex);
            }
        }
        [Stored]
        public int CurrentIndex
        {
            get { return mCurrentIndex; }
            set
            {
                if (mCurrentIndex == value) return;
                mCurrentIndex = Tools.GetInbound(value, 0, this.TerminalIndex);
            }
        }
        /// <summary>
        /// IsInitialized holds only at index 0, the start of a sweep, and IsTerminated only at
        /// TerminalIndex, the last valid index.
        /// </summary>
        public bool IsInitialized { get { return (this.CurrentIndex <= this.InitialIndex); } }
        public int InitialIndex { get { return 0; } }
        public bool IsTerminated { get { return (this.CurrentIndex >= this.TerminalIndex); } }
        /// <summary>
        /// Each Resolution bit doubles the number of positions: Resolution 3 gives indexes 0 to 7,
        /// so TerminalIndex is 7.
        /// </summary>
        public int TerminalIndex { get { return (1 << this.Resolution) - 1; } }
        public TPropertys Propertys { get { return mPropertys; } }

		#region Utils

		public void InitializeCurrentIndex()
		{
			this.CurrentIndex = 0;
		}

		/// <summary>
		/// At the last index this returns false without moving, which the brute-force loop takes as
		/// the signal to reset this dimension and carry into the next one.
		/// </summary>
		public bool IncrementCurrentIndex()
		{
			if (this.IsTerminated) return false;
			this.CurrentIndex += 1;
			return true;
		}

		#endregion

		#region Assign

		public override void Assign(object aSource)
		{
			TDimension mSource = aSource as TDimension;
			if (mSource == null) throw new ArgumentException("LORVEBEX.Optimization.TParameter.Assign: ArgumentException");
			base.Assign(aSource);
			this.Optimize = mSource.Optimize;
			// Resolution is copied before the two indexes so they are clamped against the source's
			// range, not this dimension's old one; copying index 12 into a dimension still at
			// Resolution 2 would otherwise leave 3.
			this.Resolution = mSource.Resolution;
			this.OptimalIndex = mSource.OptimalIndex;
			this.CurrentIndex = mSource.CurrentIndex;
			this.Propertys.Assign(mSource.Propertys);
			// The copies read this dimension's indexes, not the source's that Assign's owners point to.
			mPropertys.Owner = this;
			for (int i = 0; i < mPropertys.Count; i++) mPropertys[i].Owner = mPropertys;
		}

		#endregion

		#region Constructor/Destructor

		public TDimension()
		{
			// The property list points back to its dimension from construction on; Assign sets
			// this link again after copying.
			mPropertys.Owner = this;
		}

		#endregion

		public bool IsIndexInRange(int aIndex)
		{
			// Tests an index against the same 0 to TerminalIndex range that the setters clamp to.
			return Tools.Between(aIndex, this.InitialIndex, this.TerminalIndex);
		}
	}
	
	#endregion

	#region TDimensions

	public class TDimensions : TCollection
	{
		#region Access

		public new TDimension this[int aIndex]
		{
			// An item that is not a TDimension reads as null through this typed indexer.
			get { return base[aIndex] as TDimension; }
			set { base[aIndex] = value; }
		}

		#endregion
		#region Constructor/Destructor

		public TDimensions()
		  : base(typeof(TDimension))
		{
		}

		#endregion

		#region Utils

		public void InitializeCurrentIndexes()
		{
			for (int i = 0; i < this.Count; i++) this[i].InitializeCurrentIndex();
		}

		public int[] GetCurrentIndexes()
		{
			int mIndex;
			int[] mIndexes = new int[this.Count];
			// The array follows collection order, which is also the order of the index columns
			// that TResult.AddValues writes.
			for (mIndex = 0; mIndex < this.Count; mIndex++) mIndexes[mIndex] = this[mIndex].CurrentIndex;
			return mIndexes;
		}

		public int GetOptimizableDimensionsCount()
		{
			int mIndex;
			int mCount = 0;
			for (mIndex = 0; mIndex < this.Count; mIndex++) if (this[mIndex].Optimize) mCount++;
			return mCount;
		}

		public TDimensions GetOptimizableDimensions()
		{
			int mIndex;
			TDimensions mDimensions = new TDimensions();
			// Only dimensions flagged Optimize are passed to Add, keeping their original order;
			// with none flagged the result is empty.
			for (mIndex = 0; mIndex < this.Count; mIndex++) if (this[mIndex].Optimize) mDimensions.Add(this[mIndex]);
			return mDimensions;
		}

		#endregion
	}
	
	#endregion
}
