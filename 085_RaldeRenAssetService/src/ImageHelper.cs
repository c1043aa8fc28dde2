using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using MelveLor.IDE.Services.AssetService;
using RaldeRen.IDE.Base;
using System.IO;

namespace RaldeRen.AssetService
{
    public static class ImageHelper
    {
        /// <summary>
        /// Shared cache of loaded images, keyed by image name. The static initializer puts in the
        /// two default logos and the two pointer images, so those four are there before any lookup.
        /// Loaded files are added and never removed, and asset and user-control lookups share the
        /// same keys.
        /// </summary>
        private static IDictionary<string, BitmapImage> BitMapImageCache = new Dictionary<string, BitmapImage> { 
		                                                                                                       { "DefaultLogoSmall", ImageHelper.CreateDefaultLogo(ImageSize.Small) },
		                                                                                                       { "DefaultLogoLarge", ImageHelper.CreateDefaultLogo(ImageSize.Large) },
		                                                                                                       { "PointerLarge", ImageHelper.CreatePointerImage(ImageSize.Large) },
		                                                                                                       { "PointerSmall", ImageHelper.CreatePointerImage(ImageSize.Small) }
		                                                                                                       };

        /// <summary>
        /// Resolves an asset image and returns it from the cache or loads it from disk. If no file
        /// is found, or the key is empty, it returns the default logo at the requested size; if an
        /// exception is thrown, it returns null.
        /// </summary>
        public static BitmapImage GetAssetInfoImage(string imageKey, string extensionPrefix, ImageSize imageSize, string infoFilePath)
        {
            // The pointer keys are tested before the empty check and do not depend on the size
            // argument or any path.
            if (imageKey == "PointerLarge")
            {
                return ImageHelper.BitMapImageCache["PointerLarge"];
            }

            if (imageKey == "PointerSmall")
            {
                return ImageHelper.BitMapImageCache["PointerSmall"];
            }

            if (string.IsNullOrEmpty(imageKey))
            {
                return ImageHelper.DefaultLogo(imageSize);
            }

            try
            {
                // Keeps the unprefixed key in case lookup falls back from the extension's own
                // image folder.
                string preFixImageKey = imageKey;
                // Example: key "icon.png", prefix "Ext", info path "C:\Info" gives the path
                // "C:\Info\Ext_Images\icon.png" and the cache key "Exticon.png".
                string imagePath = infoFilePath + @"\" + extensionPrefix + "_Images" + @"\" + imageKey;
                imageKey = extensionPrefix + imageKey;


                // If the prefixed file is missing, the key reverts to "icon.png" and the path to
                // "C:\Info\_Images\icon.png". With an empty prefix the key already equals the bare
                // name.
                if (!File.Exists(imagePath) && !string.IsNullOrEmpty(extensionPrefix))
                {
                    imageKey = preFixImageKey;
                    imagePath = infoFilePath + @"\_Images" + @"\" + imageKey;
                }

                // The cache is consulted only after the key has been chosen, so the prefixed and
                // unprefixed images are cached as separate entries.
                if (ImageHelper.BitMapImageCache.ContainsKey(imageKey))
                {
                    return ImageHelper.BitMapImageCache[imageKey];
                }
                else
                {
                    // This branch is reached only when the key is the bare name, so the fallback
                    // path below is built from it. The path combines the configured root, the
                    // current project's version and its UI type from the project context.
                    if (!File.Exists(imagePath))
                    {
                        imagePath = string.Format(@"{0}{1}\Development\Assets\{2}\_Images\{3}",
                            ProjectContext.Instance.RaldeRenSettings.Path,
                            ProjectContext.Instance.CurrentProject.RaldeRenProjectPart.Version,
                            ProjectContext.Instance.CurrentProject.MSBuildProjectPart.UIType,
                            imageKey);
                        if (!File.Exists(imagePath))
                        {
                            return ImageHelper.DefaultLogo(imageSize);
                        }
                    }

                    BitmapImage bitMapImage = new BitmapImage();
                    bitMapImage.BeginInit();
                    // The absolute path becomes a file URI. A malformed path makes the constructor
                    // throw, which the catch below turns into null.
                    bitMapImage.UriSource = new Uri(imagePath);
                    bitMapImage.EndInit();
                    // Add would throw on a duplicate key, but the ContainsKey test above means the
                    // key is not yet present.
                    ImageHelper.BitMapImageCache.Add(new KeyValuePair<string, BitmapImage>(imageKey, bitMapImage));
                    return bitMapImage;
                }
            }
            catch (Exception)
            {
                // Any failure here yields null, not the default logo, so callers must handle null.
                return null;
            }
        }

        /// <summary>
        /// Loads an image from the info path's "_Images\UserControls" folder. A missing name or
        /// path, or a missing file, gives the large default logo.
        /// </summary>
        public static BitmapImage GetUserControlImage(string imageName, string infoFilePath)
        {
            if (String.IsNullOrEmpty(imageName) || String.IsNullOrEmpty(infoFilePath))
            {
                return ImageHelper.DefaultLogo(ImageSize.Large);
            }

            try
            {
                // The cache is checked by the bare image name before the path is built. An asset
                // image cached under the same name is therefore returned instead.
                if (ImageHelper.BitMapImageCache.ContainsKey(imageName))
                {
                    return ImageHelper.BitMapImageCache[imageName];
                }
                
                string imagePath = infoFilePath + @"\_Images\UserControls" + @"\" + imageName;

                if (!File.Exists(imagePath))
                {
                    return ImageHelper.DefaultLogo(ImageSize.Large);
                }

                BitmapImage bitMapImage = new BitmapImage();
                bitMapImage.BeginInit();
                bitMapImage.UriSource = new Uri(imagePath);
                bitMapImage.EndInit();
                ImageHelper.BitMapImageCache.Add(new KeyValuePair<string, BitmapImage>(imageName, bitMapImage));
                return bitMapImage;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Any size other than Large returns the small logo.
        /// </summary>
        public static BitmapImage DefaultLogo(ImageSize imageSize)
        {
            if (imageSize == ImageSize.Large)
            {
                return ImageHelper.BitMapImageCache["DefaultLogoLarge"];
            }
            else
            {
                return ImageHelper.BitMapImageCache["DefaultLogoSmall"];
            }
        }

        /// <summary>
        /// Builds a default logo from a resource inside the application package. It runs only from
        /// the cache initializer, once per size.
        /// </summary>
        private static BitmapImage CreateDefaultLogo(ImageSize imageSize)
        {
            BitmapImage bitMapImage = new BitmapImage();
            bitMapImage.BeginInit();

            switch(imageSize)
            {
                case ImageSize.Small:
                    bitMapImage.UriSource = new Uri("pack://application:,,,/SybeRen.AssetService;component/Resources/Images/preferences_1_16.png");
                    break;
                case ImageSize.Large:
                    bitMapImage.UriSource = new Uri("pack://application:,,,/SybeRen.AssetService;component/Resources/Images/preferences_1_32.png");
                    break;
            }
            bitMapImage.EndInit();

            return bitMapImage;
        }

        /// <summary>
        /// Builds the pointer image the same way; the large variant uses the 48-pixel resource.
        /// </summary>
        private static BitmapImage CreatePointerImage(ImageSize imageSize)
        {
            BitmapImage bitMapImage = new BitmapImage();
            bitMapImage.BeginInit();

            switch (imageSize)
            {
                case ImageSize.Small:
                    bitMapImage.UriSource = new Uri("pack://application:,,,/SybeRen.AssetService;component/Resources/Images/Pointer16.png");
                    break;
                case ImageSize.Large:
                    bitMapImage.UriSource = new Uri("pack://application:,,,/SybeRen.AssetService;component/Resources/Images/Pointer48.png");
                    break;
            }
            bitMapImage.EndInit();

            return bitMapImage;
        }
    }
}
