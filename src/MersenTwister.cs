/// <summary>
/// Mersenne Twister (MT19937) random numbers shared by the whole game. Init seeds it from the
/// clock; a draw before Init seeds it the same way.
/// </summary>
public static class MersenTwister
{
	private const int N = 624;
	private const int M = 397;
	private const uint MATRIX_A = 0x9908b0dfU;
	private const uint UPPER_MASK = 0x80000000U;
	private const uint LOWER_MASK = 0x7fffffffU;

	private static uint[] mt = new uint[N];
	private static int mti = N + 1;

	public static void Init()
	{
		InitGenRand((uint)System.DateTime.Now.Ticks);
	}

	private static void InitGenRand(uint s)
	{
		mt[0] = s;
		for (mti = 1; mti < N; mti++)
		{
			mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
		}
	}

	/// <summary>
	/// Next 32-bit number; refills the whole state block every N draws.
	/// </summary>
	private static uint GenRandInt32()
	{
		uint y;

		if (mti >= N)
		{
			if (mti == N + 1)
			{
				Init();
			}

			int kk;
			for (kk = 0; kk < N - M; kk++)
			{
				y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
				mt[kk] = mt[kk + M] ^ (y >> 1) ^ (((y & 1U) != 0) ? MATRIX_A : 0U);
			}
			for (; kk < N - 1; kk++)
			{
				y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
				mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ (((y & 1U) != 0) ? MATRIX_A : 0U);
			}
			y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
			mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ (((y & 1U) != 0) ? MATRIX_A : 0U);

			mti = 0;
		}

		y = mt[mti++];

		// Tempering
		y ^= (y >> 11);
		y ^= (y << 7) & 0x9d2c5680U;
		y ^= (y << 15) & 0xefc60000U;
		y ^= (y >> 18);

		return y;
	}

	/// <summary>
	/// A number from min up to but not including max, like Random.Range for ints: (0, 3) gives 0, 1
	/// or 2. When max is not above min, min is returned.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		if (max <= min)
		{
			return min;
		}

		// [0,1) with 32-bit resolution, scaled to the range.
		double r = GenRandInt32() * (1.0 / 4294967296.0);
		return min + (int)(r * ((long)max - min));
	}
}
