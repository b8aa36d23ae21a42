namespace PelviRel
{
	public class SqlBaseUtility
	{
		public static bool Check() { return true; }
	}
}
