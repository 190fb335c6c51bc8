/*
 * Reads an embedded image by name from this assembly, building a new Image from the resource
 * stream on every property read.
 */
using System.Drawing;

namespace UgoBone.Properties {
    // 埋め込みの画像リソース
    internal class Resources {
        internal static Image image {
            get { return Load("image.png"); }
        }

        internal static Image smallimage {
            get { return Load("smallimage.png"); }
        }

        private static Image Load(string name) {
            return Image.FromStream(typeof(Resources).Assembly.GetManifestResourceStream("UgoBone.Properties." + name));
        }
    }
}
