namespace Mailer.Properties
{
	/// <summary>
	/// Strongly typed access to the images of Resources.resx.
	/// </summary>
	internal class Resources
	{
		/// <summary>
		/// Created on the first read of ResourceManager and then reused for every image.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("Mailer.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// Null lets the current UI culture pick the resource set.
		/// </summary>
		internal static System.Globalization.CultureInfo Culture;

		/// <summary>
		/// Each image is looked up again on every read; a name absent from the resources gives
		/// null.
		/// </summary>
		internal static System.Drawing.Bitmap Delete { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Delete", Culture); } }
		internal static System.Drawing.Bitmap Edit { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Edit", Culture); } }
		internal static System.Drawing.Bitmap Import { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Import", Culture); } }
		internal static System.Drawing.Bitmap New { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("New", Culture); } }
		internal static System.Drawing.Bitmap Ok_small { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ok_small", Culture); } }
		internal static System.Drawing.Bitmap Save { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Save", Culture); } }
		internal static System.Drawing.Bitmap Settings { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Settings", Culture); } }
		internal static System.Drawing.Bitmap Unsubscribe { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Unsubscribe", Culture); } }
		internal static System.Drawing.Bitmap stop { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("stop", Culture); } }
	}
}
