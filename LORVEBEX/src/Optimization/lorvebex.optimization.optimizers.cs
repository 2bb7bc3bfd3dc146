using System;
using System.Collections.Generic;

using LORVEBEX.Classes;

namespace LORVEBEX.Optimization
{
	#region TOptimizerBase

	public class TOptimizerBase : TObject
	{
		#region Utils

		public virtual void OptimizeParameters(object aIOptimizable, EventArgs aEventArgs)
		{
		}

		#endregion
	}
	
	#endregion

	#region TBruteForceOptimizer

	public class TBruteForceOptimizer : TOptimizerBase
	{
		#region Utils

		public override void OptimizeParameters(object aIOptimizable, EventArgs aEventArgs)
		{
			int mIndex;
			IOptimizable mSource = aIOptimizable as IOptimizable;
			TEventArgs mEventArgs = aEventArgs as TEventArgs;
			// Only runs when exactly two dimensions are marked for optimization; any other count
			// returns without work.
			if (mEventArgs.Result.Dimensions.GetOptimizableDimensionsCount() != 2) return;
			//////////////////////////////////////////////////
			TDimensions mDimensions = mEventArgs.Result.Dimensions.GetOptimizableDimensions();
			//////////////////////////////////////////////////
			// Оптимизируем параметры методом полного перебора
			while (true)
			{
				// Все ограничения для оптимизации отсутствуют
				mEventArgs.HasСonstraints = false;
				// Определяем, нет ли ограничений на оптимизацию?
				mSource.HasOptimizationСonstraints(mEventArgs);
				if (!mEventArgs.HasСonstraints)
				{
					mSource.СalculateOptimizationFitness(mEventArgs);
					mSource.AddOptimizationResults(mEventArgs);
				}
				// Пытаемся увеличить значение первого параметра перебора
				for (mIndex = 0; mIndex < mDimensions.Count; mIndex++)
				{
					if (mDimensions[mIndex].IncrementCurrentIndex()) break;
					if (mIndex == mDimensions.Count - 1) return; // Все перебрано
					// Инициализируем очередной параметр перебора
					mDimensions[mIndex].InitializeCurrentIndex();
				}
			}
		}

		#endregion
	}

	#endregion

	#region TGeneticOptimizer

	public class TGeneticOptimizer : TOptimizerBase
	{
		private const int cnPopulationSize = 16;
		private const int cnGenerationsCount = 32;
		private const double cnMutationRate = 0.1;

		#region Utils

		/// <summary>
		/// Puts the index set into the dimensions and, without constraints, calculates and adds its
		/// results. Each index set is evaluated once; a constrained one gets the lowest fitness.
		/// </summary>
		private double Evaluate(IOptimizable aSource, TEventArgs aEventArgs, TDimensions aDimensions, int[] aIndexes, Dictionary<string, double> aFitnesses)
		{
			int mIndex;
			double mFitness;
			string mKey = string.Join(",", aIndexes);
			if (aFitnesses.TryGetValue(mKey, out mFitness)) return mFitness;
			for (mIndex = 0; mIndex < aDimensions.Count; mIndex++) aDimensions[mIndex].CurrentIndex = aIndexes[mIndex];
			mFitness = double.NegativeInfinity;
			aEventArgs.HasСonstraints = false;
			aSource.HasOptimizationСonstraints(aEventArgs);
			if (!aEventArgs.HasСonstraints)
			{
				aSource.СalculateOptimizationFitness(aEventArgs);
				aSource.AddOptimizationResults(aEventArgs);
				mFitness = aEventArgs.Fitness;
			}
			aFitnesses[mKey] = mFitness;
			return mFitness;
		}

		private int GetBest(double[] aFitnesses)
		{
			int mBest = 0;
			for (int mIndex = 1; mIndex < aFitnesses.Length; mIndex++) if (aFitnesses[mIndex] > aFitnesses[mBest]) mBest = mIndex;
			return mBest;
		}

		// Турнирный отбор: лучший из двух случайных
		private int[] Select(int[][] aPopulation, double[] aFitnesses)
		{
			int mFirst = Global.Random.Next(aPopulation.Length);
			int mSecond = Global.Random.Next(aPopulation.Length);
			return aPopulation[aFitnesses[mFirst] >= aFitnesses[mSecond] ? mFirst : mSecond];
		}

		/// <summary>
		/// Each index is a chromosome of Resolution bits. The best index set of a generation passes
		/// on unchanged; the others are bred from parents chosen by tournament. The dimensions are
		/// left at the best index set found.
		/// </summary>
		public override void OptimizeParameters(object aIOptimizable, EventArgs aOptimizationEventArgs)
		{
			int mIndex, mGene, mGeneration, mMask;
			IOptimizable mSource = aIOptimizable as IOptimizable;
			TEventArgs mEventArgs = aOptimizationEventArgs as TEventArgs;
			TDimensions mDimensions = mEventArgs.Result.Dimensions.GetOptimizableDimensions();
			if (mDimensions.Count == 0) return;
			Dictionary<string, double> mCache = new Dictionary<string, double>();
			int[][] mPopulation = new int[cnPopulationSize][];
			double[] mFitnesses = new double[cnPopulationSize];
			// Начальная популяция: случайные наборы индексов
			for (mIndex = 0; mIndex < cnPopulationSize; mIndex++)
			{
				mPopulation[mIndex] = new int[mDimensions.Count];
				for (mGene = 0; mGene < mDimensions.Count; mGene++) mPopulation[mIndex][mGene] = Global.Random.Next(mDimensions[mGene].TerminalIndex + 1);
				mFitnesses[mIndex] = Evaluate(mSource, mEventArgs, mDimensions, mPopulation[mIndex], mCache);
			}
			for (mGeneration = 0; mGeneration < cnGenerationsCount; mGeneration++)
			{
				int[][] mNextPopulation = new int[cnPopulationSize][];
				double[] mNextFitnesses = new double[cnPopulationSize];
				int mBest = GetBest(mFitnesses);
				mNextPopulation[0] = mPopulation[mBest];
				mNextFitnesses[0] = mFitnesses[mBest];
				for (mIndex = 1; mIndex < cnPopulationSize; mIndex++)
				{
					int[] mFather = Select(mPopulation, mFitnesses);
					int[] mMother = Select(mPopulation, mFitnesses);
					mNextPopulation[mIndex] = new int[mDimensions.Count];
					for (mGene = 0; mGene < mDimensions.Count; mGene++)
					{
						// Скрещивание: каждый бит индекса берется от одного из родителей
						mMask = Global.Random.Next(mDimensions[mGene].TerminalIndex + 1);
						mNextPopulation[mIndex][mGene] = (mFather[mGene] & mMask) | (mMother[mGene] & ~mMask);
						// Мутация: каждый бит индекса инвертируется с вероятностью cnMutationRate
						for (mMask = 1; mMask <= mDimensions[mGene].TerminalIndex; mMask <<= 1) if (Global.Random.NextDouble() < cnMutationRate) mNextPopulation[mIndex][mGene] ^= mMask;
					}
					mNextFitnesses[mIndex] = Evaluate(mSource, mEventArgs, mDimensions, mNextPopulation[mIndex], mCache);
				}
				mPopulation = mNextPopulation;
				mFitnesses = mNextFitnesses;
			}
			int[] mBestIndexes = mPopulation[GetBest(mFitnesses)];
			for (mGene = 0; mGene < mDimensions.Count; mGene++) mDimensions[mGene].CurrentIndex = mBestIndexes[mGene];
		}

		#endregion
	}
	
	#endregion

	#region TManager

	public class TManager : TObject
	{
		#region Utils

		/// <summary>
		/// Dispatches by the descriptor's kind; other kinds do nothing.
		/// </summary>
		public void OptimizeParameters(object aIOptimizable, EventArgs aEventArgs)
		{
			IOptimizable mSource = aIOptimizable as IOptimizable;
			if (mSource.OptimizationDescriptor.Kind == EKind.BruteForce) new TBruteForceOptimizer().OptimizeParameters(aIOptimizable, aEventArgs);
			else
			if (mSource.OptimizationDescriptor.Kind == EKind.Genetic) new TGeneticOptimizer().OptimizeParameters(aIOptimizable, aEventArgs);
		}

		#endregion
	}
	
	#endregion
}
