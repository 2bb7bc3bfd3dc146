/* A stand-in for MulDiv of Windows' kernel32.dll, which Mono on Linux does not have: Graphics'
   viewport mapping and gradients call it through Windows/Kernel32.cs. Built by Kernel32.targets,
   and mapped for kernel32.dll's MulDiv by Mono's dllmap in LORVEBEX.dll.config. */
#include <stdint.h>

/* aNumber * aNumerator / aDenominator over a 64-bit product, rounded half away from zero;
   -1 for a zero denominator or a result outside int, as the Windows function gives. */
int MulDiv(int aNumber, int aNumerator, int aDenominator)
{
	int64_t lProduct = (int64_t)aNumber * aNumerator;
	int64_t lHalf = (aDenominator < 0 ? -(int64_t)aDenominator : aDenominator) / 2;
	int64_t lResult;
	if (aDenominator == 0) return -1;
	if (lProduct < 0) lHalf = -lHalf;
	lResult = (lProduct + lHalf) / aDenominator;
	if (lResult > INT32_MAX || lResult < -INT32_MAX) return -1;
	return (int)lResult;
}
