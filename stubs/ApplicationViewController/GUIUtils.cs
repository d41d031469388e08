// Stand-in for PRIRORA.GUIUtils and PRIRORA.GUIUtils.Images: saved window attributes and the bitmap cache.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PRIRORA.GUIUtils
{
    /// <summary>
    /// Saves a window's position, size and style to WindowAttributes.txt beside the program.
    /// </summary>
    public class SavedWindowAttributeData
    {
        public static SavedWindowAttributeData TheSavedWindowAttributeData { get; } = new SavedWindowAttributeData();

        public void SaveWindowAttributes(double top, double left, double width, double height,
            WindowState windowState, WindowStyle windowStyle)
        {
            File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "WindowAttributes.txt"), new[]
            {
                "Top=" + top.ToString(CultureInfo.InvariantCulture),
                "Left=" + left.ToString(CultureInfo.InvariantCulture),
                "Width=" + width.ToString(CultureInfo.InvariantCulture),
                "Height=" + height.ToString(CultureInfo.InvariantCulture),
                "WindowState=" + windowState,
                "WindowStyle=" + windowStyle
            });
        }
    }
}

namespace PRIRORA.GUIUtils.Images
{
    /// <summary>
    /// Frozen bitmaps by file name, loaded from Images/&lt;category&gt;/ beside the program.
    /// </summary>
    public static class BitmapImageCache
    {
        private static readonly string[] s_imageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".ico" };
        private static readonly Dictionary<string, BitmapImage> s_images = new Dictionary<string, BitmapImage>();

        public enum ImageCategory
        {
            ModalImages,
            ManualRouting,
            Events,
            Interop,
            IoSetupRedundancy
        }

        /// <summary>
        /// Loads every image under the category's folder and its sub-folders; no folder, none.
        /// </summary>
        public static void AddImagesFromSubDirs(ImageCategory category)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Images", category.ToString());
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(file => s_imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant())))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(file);
                image.EndInit();
                image.Freeze();
                s_images[Path.GetFileName(file)] = image;
            }
        }
    }
}
