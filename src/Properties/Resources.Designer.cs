namespace PelviRel.Properties
{
	internal class Resources
	{
		private static System.Resources.ResourceManager mResourceManager;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (mResourceManager == null)
					mResourceManager = new System.Resources.ResourceManager("PelviRel.Properties.Resources", typeof(Resources).Assembly);
				return mResourceManager;
			}
		}

		internal static System.Drawing.Bitmap Remove
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Remove"); }
		}
	}
}
