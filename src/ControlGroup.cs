/*
 * Holds two shared static sizes, both starting at zero.
 */
namespace PelviRel
{
	public class ControlGroup
	{
		public static int mWidth = 0;
		public static int mHeight = 0;
	}
}
