/*
 * Loads three PNG images from the assets through FileUtils once, when the class is first used, and
 * exposes each as a read-only Bitmap. A failed read there surfaces as TypeInitializationException.
 */
using System.Drawing;
using System.IO;

namespace Lorlevex.Properties
{
    /// <summary>
    /// Картинки списков лекций из встроенных ресурсов.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap read(string name)
        {
            return new Bitmap(new MemoryStream(FileUtils.readBytesFromAssets(name)));
        }

        public static Bitmap bin { get; } = read("bin.png");
        public static Bitmap download { get; } = read("download.png");
        public static Bitmap refresh { get; } = read("refresh.png");
    }
}
