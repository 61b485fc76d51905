namespace FirmwareFinderRewrite.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("FirmwareFinderRewrite.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap start
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("start")));
            }
        }

        internal static System.Drawing.Bitmap dmanager
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("dmanager")));
            }
        }
    }
}
