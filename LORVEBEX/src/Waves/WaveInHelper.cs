/*
 * Try turns any result code other than MMSYSERR_NOERROR into an Exception whose message is the
 * code number.
 */
namespace LORVEBEX.Waves {
	using System;

	class WaveInHelper {
		public static void Try(int err) {
			if (err != NativeMethods.MMSYSERR_NOERROR)
				throw new Exception(err.ToString());
		}
	}
}
