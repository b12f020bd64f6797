/*
 * Lists the full paths of image files directly inside one folder, keeping only those whose
 * extension validImage accepts; subfolders are not searched. A missing folder, or any error while
 * reading it, yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DalvaRia.Sidebar.Gadgets.SliderGadget
{
    internal class SlideManager
    {
        public static List<string> GetImagePaths(string folder)
        {
            try
            {
                if (!Directory.Exists(folder))
                    return new List<string>();

                List<string> files = new List<string>();
                DirectoryInfo dir = new DirectoryInfo(folder);
                foreach (FileInfo file in dir.GetFiles())
                {
                    if (validImage(file.Extension))
                        files.Add(file.FullName);
                }
                return files;
            }
            catch { return new List<string>(); }
        }

        private static bool validImage(string extension)
        {
            // A file with no extension gives an empty string and is rejected. The comparison below
            // is case-insensitive, so .JPG matches.
            if (extension == "") return false;

            switch (extension.ToLower())
            {
                case ".jpeg":
                case ".jpg":
                case ".png":
                case ".bmp":
                case ".gif":
                    return true;

                default:
                    return false;
            }
        }
    }
}
