using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Provide easy access to image resources embedded into an assembly
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// Load an icon by name
        /// </summary>
        /// <param name="assemblyType">Type of an object in the assembly to read resources from</param>
        /// <param name="iconName">Name of resource to read</param>
        /// <returns>Icon instance</returns>
        public static System.Drawing.Icon LoadIcon(System.Type assemblyType, string iconName)
        {
            // Find the assembly using the passed in type
            Assembly a = System.Reflection.Assembly.GetAssembly(assemblyType);

            // Extract a stream to the bitmap resource
            Stream s = a.GetManifestResourceStream(iconName);

            // Load in using stream based constructor
            return new System.Drawing.Icon(s);
        }

        /// <summary>
        /// Load an icon by name and resize to a new size
        /// </summary>
        /// <param name="assemblyType">Type of an object in the assembly to read resources from</param>
        /// <param name="iconName">Name of resource to read</param>
        /// <param name="iconSize">Target size of returned icon object</param>
        /// <returns>Icon instance</returns>
        public static System.Drawing.Icon LoadIcon(System.Type assemblyType, string iconName, System.Drawing.Size iconSize)
        {
            // Load the icon at its original size, disposed once the resized copy is made
            using (Icon i = LoadIcon(assemblyType, iconName))
            {
                // Perform a resize
                return new System.Drawing.Icon(i, iconSize);
            }
        }

        /// <summary>
        /// Load a bitmap by name
        /// </summary>
        /// <param name="assemblyType">Type of an object in the assembly to read resources from</param>
        /// <param name="imageName">Name of resource to read</param>
        /// <returns>Bitmap instance</returns>
        public static System.Drawing.Bitmap LoadBitmap(System.Type assemblyType, string imageName)
        {
            return LoadBitmap(assemblyType, imageName, false, new Point(0, 0));
        }

        /// <summary>
        /// Load a bitmap by name and apply a transparency color to it
        /// </summary>
        /// <param name="assemblyType">Type of an object in the assembly to read resources from</param>
        /// <param name="imageName">Name of resource to read</param>
        /// <param name="transparentPixel">Location of pixel to use as the transparency color</param>
        /// <returns>Bitmap instance</returns>
        public static System.Drawing.Bitmap LoadBitmap(System.Type assemblyType, string imageName, Point transparentPixel)
        {
            return LoadBitmap(assemblyType, imageName, true, transparentPixel);
        }

        /// <summary>
        /// Load a bitmap strip by name
        /// </summary>
        /// <param name="assemblyType">Type of an object in the assembly to read resources from</param>
        /// <param name="imageName">Name of resource to read</param>
        /// <returns>ImageList instance</returns>
        public static ImageList LoadBitmapStrip(System.Type assemblyType, string imageName, Size imageSize)
        {
            return LoadBitmapStrip(assemblyType, imageName, imageSize, false, new Point(0, 0));
        }

        /// <summary>
        /// Load a bitmap strip by name and apply a transparency color to it
        /// </summary>
        /// <param name="assemblyType">Type of an object in the assembly to read resources from</param>
        /// <param name="imageName">Name of resource to read</param>
        /// <param name="transparentPixel">Location of pixel to use as the transparency color</param>
        /// <returns>ImageList instance</returns>
        public static ImageList LoadBitmapStrip(System.Type assemblyType, string imageName, Size imageSize, Point transparentPixel)
        {
            return LoadBitmapStrip(assemblyType, imageName, imageSize, true, transparentPixel);
        }

        /// <summary>
        /// Names must be full manifest resource names; a missing resource yields a null stream and
        /// the Bitmap constructor throws. The stream stays owned by the Bitmap.
        /// </summary>
        protected static System.Drawing.Bitmap LoadBitmap(System.Type assemblyType, string imageName, bool makeTransparent, Point transparentPixel)
        {
            // Find the assembly using the passed in type
            Assembly a = System.Reflection.Assembly.GetAssembly(assemblyType);

            // Extract a stream to the bitmap resource
            Stream s = a.GetManifestResourceStream(imageName);

            // Load in the Bitmap using a stream
            Bitmap bm = new Bitmap(s);

            // Do we need to make it Transparent?
            if (makeTransparent)
            {
                // Make the background transparent
                System.Drawing.Color trans = bm.GetPixel(transparentPixel.X, transparentPixel.Y);
                // Every pixel with the same colour as the sample pixel becomes transparent. The
                // sample point must lie inside the image or GetPixel throws.
                bm.MakeTransparent(trans);
            }

            return bm;
        }

        /// <summary>
        /// AddStrip slices the bitmap into images of imageSize, so the bitmap width should be a
        /// multiple of imageSize.Width.
        /// </summary>
        protected static System.Windows.Forms.ImageList LoadBitmapStrip(System.Type assemblyType, string imageName, Size imageSize, bool makeTransparent, Point transparentPixel)
        {
            // Create an ImageList with default size
            ImageList iml = new ImageList();

            // Arrange for all images to be the right size
            iml.ImageSize = imageSize;

            // Find the assembly using the passed in type
            Assembly a = System.Reflection.Assembly.GetAssembly(assemblyType);

            // Extract a stream to the bitmap resource
            Stream s = a.GetManifestResourceStream(imageName);

            // Load in the Bitmap using a stream
            Bitmap bm = new Bitmap(s);

            // Do we need to make it Transparent?
            if (makeTransparent)
            {
                // Make the background transparent
                System.Drawing.Color trans = bm.GetPixel(transparentPixel.X, transparentPixel.Y);
                bm.MakeTransparent(trans);
            }

            // Add to the ImageList
            iml.Images.AddStrip(bm);

            return iml;
        }
    }
}
