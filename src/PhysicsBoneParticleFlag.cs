namespace Briletro
{
	/// <summary>
	/// Bit flags for limiting rotation on each axis, combined with |; for example, LimitRotationX |
	/// LimitRotationZ is 1 | 4 = 5.
	/// </summary>
	public enum PhysicsBoneParticleFlag : int
	{
		None = 0,
		LimitRotationX = 1 << 0,
		LimitRotationY = 1 << 1,
		LimitRotationZ = 1 << 2,
	}
	
	
}
