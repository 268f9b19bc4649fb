using System.Drawing;
using System.Resources;

namespace taxi.Properties
{
    /// <summary>
    /// The images of Properties/Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager _Manager = new ResourceManager("taxi.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap query
        {
            get { return (Bitmap)_Manager.GetObject("query"); }
        }

        internal static Bitmap refresh_black
        {
            get { return (Bitmap)_Manager.GetObject("refresh_black"); }
        }
    }
}
