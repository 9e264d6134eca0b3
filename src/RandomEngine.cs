namespace Briletro
{
	/// <summary>
	/// 乱数生成エンジン (32 bit の一様な整数を返す)
	/// </summary>
	public abstract class RandomEngine
	{
		public abstract void SetSeed(uint seed);
		public abstract uint Next();
	}

	/// <summary>
	/// xorshift128 による乱数生成
	/// </summary>
	public class Xorshift : RandomEngine
	{
		private uint _x, _y, _z, _w;

		public Xorshift()
		{
			SetSeed(88675123);
		}

		public override void SetSeed(uint seed)
		{
			_x = 123456789;
			_y = 362436069;
			_z = 521288629;
			_w = seed;
		}

		public override uint Next()
		{
			uint t = _x ^ (_x << 11);
			_x = _y;
			_y = _z;
			_z = _w;
			_w = (_w ^ (_w >> 19)) ^ (t ^ (t >> 8));
			return _w;
		}
	}

	/// <summary>
	/// 整数の一様分布 (min 以上 max 以下)
	/// </summary>
	public static class UniformIntDistribution
	{
		public static int Next(RandomEngine engine, int min, int max)
		{
			ulong range = (ulong)((long)max - min + 1);
			return (int)(min + (long)(engine.Next() % range));
		}
	}

	/// <summary>
	/// 実数の一様分布 (min 以上 max 未満)
	/// </summary>
	public static class UniformRealDistribution
	{
		public static float Next(RandomEngine engine, float min, float max)
		{
			return min + (float)(engine.Next() / 4294967296.0) * (max - min);
		}
	}
}
