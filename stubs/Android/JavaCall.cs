// Stand-in record of one call the game made into the Java side (class, method, arguments).
namespace StandIn.Android
{
	public record JavaCall(string ClassName, string Method, object[] Args);
}
