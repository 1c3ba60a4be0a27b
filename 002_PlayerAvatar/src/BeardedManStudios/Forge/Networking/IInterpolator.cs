/*
 * Produces interpolated values of T, governed by a lerp factor, an enabled flag and a timestep.
 */
namespace BeardedManStudios.Forge.Networking
{
	public interface IInterpolator<T>
	{
		float LerpT { get; set; }
		bool Enabled { get; set; }
		ulong Timestep { get; set; }

		T Interpolate();
	}
}
