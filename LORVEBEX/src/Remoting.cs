/*
 * Changes a remoting lease before activation so that each of its three times counts minutes
 * instead of seconds. For example, an initial lease time of 300 seconds becomes 300 minutes.
 */
namespace LORVEBEX {
	public sealed class Remoting {

		public static System.Runtime.Remoting.Lifetime.ILease InitializeLifetimeService(System.Runtime.Remoting.Lifetime.ILease aILease) {
			// Lease times can only be set in the Initial state, so a lease in any other state is
			// returned untouched.
			if (aILease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial) {
				aILease.InitialLeaseTime = System.TimeSpan.FromMinutes(aILease.InitialLeaseTime.TotalSeconds);
				aILease.SponsorshipTimeout = System.TimeSpan.FromMinutes(aILease.SponsorshipTimeout.TotalSeconds);
				aILease.RenewOnCallTime = System.TimeSpan.FromMinutes(aILease.RenewOnCallTime.TotalSeconds);
			}
			return aILease;
		}
	}
}
