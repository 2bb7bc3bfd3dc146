using System;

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
		#region Utils

		public override void OptimizeParameters(object aIOptimizable, EventArgs aOptimizationEventArgs)
		{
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
