namespace PelviRel
{
	public class Module
	{
		public static void Load(DataStreamGroup group) { }
		public static void Save(DataStream stream) { }
		public static void InitModules() { }
		public static void Hide() { }
		public static void Set() { }
		public static void Select(string name) { }
	}
}
