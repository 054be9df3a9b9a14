/*
 * Shuffles in place by Fisher–Yates from one shared seeded generator; after ResetRandom the same
 * sequence of calls gives the same orders.
 */
using System.Collections.Generic;

public static class Extentions
{
	// 固定种子: 同一关卡总是得到同样的打乱顺序
	private const int Seed = 20;
	private static System.Random _random = new System.Random(Seed);

	public static void ResetRandom()
	{
		_random = new System.Random(Seed);
	}

	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = _random.Next(i + 1);
			(list[i], list[j]) = (list[j], list[i]);
		}
	}
}
