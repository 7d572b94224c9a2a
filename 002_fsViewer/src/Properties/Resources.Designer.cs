namespace fsViewer.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the images of Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("fsViewer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap magnify {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("magnify"); }
        }

        internal static global::System.Drawing.Bitmap SelectMeshNodestring {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SelectMeshNodestring"); }
        }

        internal static global::System.Drawing.Bitmap graph1 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("graph1"); }
        }
    }
}
