namespace PelviRel
{
	public class Parameter
	{
		public static void Select() { }
	}
}
