/*
 * Empty type with no state; AssemblyMarker holds one shared instance.
 */
namespace Toolkit.Resources
{
	public class Marker
	{
		public Marker()
		{
		}

		public static Marker AssemblyMarker = new Marker();
	}
}
