namespace CalcExe.Properties {
	/// <summary>
	///   The tool bar icons of the server and client windows (blank placeholders).
	/// </summary>
	internal class Resources {
		private static readonly global::System.Resources.ResourceManager ResourceManager = new global::System.Resources.ResourceManager("CalcExe.Properties.Resources", typeof(Resources).Assembly);

		internal static global::System.Drawing.Bitmap Debug => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Debug");
		internal static global::System.Drawing.Bitmap Refresh => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Refresh");
		internal static global::System.Drawing.Bitmap NewDocumentHS => (global::System.Drawing.Bitmap)ResourceManager.GetObject("NewDocumentHS");
		internal static global::System.Drawing.Bitmap Open => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Open");
		internal static global::System.Drawing.Bitmap Save => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Save");
		internal static global::System.Drawing.Bitmap Play => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Play");
		internal static global::System.Drawing.Bitmap Disconnect => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Disconnect");
	}
}
