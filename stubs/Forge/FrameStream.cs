// Stand-in for BeardedManStudios.Forge.Networking.Frame.FrameStream (Forge networking); only named
// by the game's interfaces, never used.
namespace BeardedManStudios.Forge.Networking.Frame
{
	public class FrameStream
	{
	}
}
