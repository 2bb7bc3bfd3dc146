/*
 * Runs the optimizer over a small two-dimensional problem whose fitness peaks at a known point,
 * once by brute force and once by genetic search with a fixed random seed. Both runs must report
 * that point as the best row, and neither may report a row from the constrained region.
 */
using System;
using System.Data;
using LORVEBEX.Optimization;
using Xunit;

namespace LORVEBEX.Tests
{
	public class OptimizationTests
	{
		// Two dimensions of 16 indexes, each with a property from -3 to 4.5; the fitness peaks at (11, 6) and indexes x >= 12 are constrained.
		class TPeak : IOptimizable
		{
			readonly TDescriptor mDescriptor = new TDescriptor();
			public TDescriptor OptimizationDescriptor { get { return mDescriptor; } }

			public TPeak(EKind aKind)
			{
				mDescriptor.Kind = aKind;
				for (int i = 0; i < 2; i++)
				{
					TDimension lDimension = (TDimension)mDescriptor.Dimensions.Add();
					lDimension.Resolution = 4;
					lDimension.Optimize = true;
					TProperty lProperty = (TProperty)lDimension.Propertys.Add();
					// Across 16 indexes the step is 0.5, so index 11 is -3 + 5.5 = 2.5 and index 6
					// is 0, the values expected in the best row.
					lProperty.InitialValue = -3;
					lProperty.TerminalValue = 4.5;
				}
			}

			public void HasOptimizationСonstraints(TEventArgs aArgs) { aArgs.HasСonstraints = aArgs.Result.Dimensions[0].CurrentIndex >= 12; }

			public void СalculateOptimizationFitness(TEventArgs aArgs)
			{
				int lX = aArgs.Result.Dimensions[0].CurrentIndex, lY = aArgs.Result.Dimensions[1].CurrentIndex;
				// The negated squared distance from (11, 6) is 0 at the peak and below 0
				// everywhere else, so the largest fitness wins.
				aArgs.Fitness = -((lX - 11) * (lX - 11) + (lY - 6) * (lY - 6));
			}

			public void AddOptimizationResults(TEventArgs aArgs) { aArgs.Result.AddValues(aArgs.Fitness, new double[] { aArgs.Result.Dimensions[0].Propertys[0].CurrentValue, aArgs.Result.Dimensions[1].Propertys[0].CurrentValue }); }
		}

		static DataTable Optimize(EKind aKind)
		{
			TPeak lPeak = new TPeak(aKind);
			TEventArgs lArgs = new TEventArgs();
			// The result takes the descriptor's dimensions before the run, since the callbacks
			// read indexes and values from aArgs.Result.
			lArgs.Result.Assign(lPeak.OptimizationDescriptor);
			new TManager().OptimizeParameters(lPeak, lArgs);
			return lArgs.Result.Results;
		}

		static DataRow Best(DataTable aResults)
		{
			DataRow lBest = aResults.Rows[0];
			foreach (DataRow lRow in aResults.Rows) if ((double)lRow[0] > (double)lBest[0]) lBest = lRow;
			// The filter on column D is expected to find no row with a constrained index.
			Assert.Empty(aResults.Select("D >= 12"));
			return lBest;
		}

		[Fact]
		public void BruteForceEvaluatesEveryCombinationAndGeneticFindsThePeak()
		{
			DataTable lResults = Optimize(EKind.BruteForce);
			// Brute force skips the four constrained x indexes, 12 to 15, leaving 12 * 16
			// evaluated points.
			Assert.Equal(12 * 16, lResults.Rows.Count);
			Assert.Equal(new object[] { 0.0, 2.5, 0.0, 11.0, 6.0 }, Best(lResults).ItemArray);

			Random lRandom = Global.Random;
			// A fixed seed makes the genetic run repeatable. The shared Random is restored even if
			// the run throws.
			Global.Random = new Random(1);
			try { lResults = Optimize(EKind.Genetic); } finally { Global.Random = lRandom; }
			Assert.Equal(new object[] { 0.0, 2.5, 0.0, 11.0, 6.0 }, Best(lResults).ItemArray);
		}
	}
}
