/*
 * EKind picks brute-force or genetic search; an IOptimizable supplies a TDescriptor and handles
 * constraint, fitness and result callbacks through TEventArgs.
 */
using LORVEBEX.Classes;
using LORVEBEX.Optimization;

namespace LORVEBEX.Optimization
{
  public enum EKind { BruteForce, Genetic }

  ///=IOptimizable interface=============================================================
  public interface IOptimizable //optimization data provider
  {
    TDescriptor OptimizationDescriptor { get; }

    void HasOptimizationСonstraints(TEventArgs aOptimizableEventArgs);

    void СalculateOptimizationFitness(TEventArgs aOptimizableEventArgs);

    void AddOptimizationResults(TEventArgs aOptimizableEventArgs);
  }
}
