namespace ContactLists.Properties
{
	/// <summary>
	/// Strongly typed access to the images of Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Created on first use, without a lock; two threads arriving at once may each
				// create one.
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("ContactLists.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// When null, each lookup uses the current UI culture of the calling thread.
		/// </summary>
		internal static System.Globalization.CultureInfo Culture;

		/// <summary>
		/// The key string, not the property name, is looked up; a key not in the resources gives
		/// null, and a resource of another type makes the cast throw.
		/// </summary>
		internal static System.Drawing.Bitmap Clear { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Clear", Culture); } }
		internal static System.Drawing.Bitmap ContactList { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ContactList", Culture); } }
		internal static System.Drawing.Bitmap Delete { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Delete", Culture); } }
		/// <summary>
		/// The key is matched exactly as spelled, so it must keep in step with the name in
		/// Resources.resx.
		/// </summary>
		internal static System.Drawing.Bitmap Diplicates { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Diplicates", Culture); } }
		internal static System.Drawing.Bitmap Edit { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Edit", Culture); } }
		internal static System.Drawing.Bitmap Export { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Export", Culture); } }
		internal static System.Drawing.Bitmap Import { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Import", Culture); } }
		internal static System.Drawing.Bitmap Monitoring { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Monitoring", Culture); } }
		internal static System.Drawing.Bitmap New { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("New", Culture); } }
		internal static System.Drawing.Bitmap Recycle { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Recycle", Culture); } }
		internal static System.Drawing.Bitmap Send { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Send", Culture); } }
		internal static System.Drawing.Bitmap Settings { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Settings", Culture); } }
		internal static System.Drawing.Bitmap Subscription { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Subscription", Culture); } }
		internal static System.Drawing.Bitmap Table { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Table", Culture); } }
		internal static System.Drawing.Bitmap Tools { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Tools", Culture); } }
		internal static System.Drawing.Bitmap help { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("help", Culture); } }
		internal static System.Drawing.Bitmap stop { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("stop", Culture); } }
	}
}
