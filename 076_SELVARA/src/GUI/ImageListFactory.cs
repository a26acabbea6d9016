/*
 * Builds WinForms ImageLists from image files in a folder, from file paths listed in an XML
 * ImageList element, or from entries of a zip archive. Folder loading also fills a static
 * name-to-index table, so createImageList(ImageList, dir, pattern) must run before findImageIndex.
 * On the zip path, createImageList_Zip opens the shared archive and creates the image cache;
 * findImageIndex_Zip then extracts each entry once and serves later requests from that cache.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using SELVARA.Console;

using Ionic.Zip;
using System.Collections;

namespace SELVARA.GUI
{
    public class ImageListFactory
    {
        public static ZipFile iZipFile = null;
        /// <summary>
        /// Lowercased file name, taken after its first underscore, mapped to its position in the
        /// ImageList built by createImageList.
        /// </summary>
        static Hashtable hsh_ImageIndexLookUp;
        /// <summary>
        /// Lowercased entry name mapped to the Image decoded from the zip; the same Image object is
        /// returned on every later lookup.
        /// </summary>
        static Hashtable hsh_ImageIndexLookUp_Zip;

        public ImageListFactory()
        {

        }
        #region "Image Zip Methods"
        /// <summary>
        /// Matches names case-insensitively: a cached image is returned directly, otherwise the
        /// entry is extracted into memory, decoded, cached and returned. Returns null before
        /// createImageList_Zip has run, and logs and returns null if extraction or decoding throws.
        /// </summary>
        public static Image findImageIndex_Zip(string fileName)
        {
            try
            {
                fileName = fileName.ToLower();

                if (hsh_ImageIndexLookUp_Zip != null)
                {
                    if (hsh_ImageIndexLookUp_Zip.Contains(fileName))
                        return (Image)hsh_ImageIndexLookUp_Zip[fileName];
                    else
                    {
                        if (iZipFile != null)
                        {

                            ZipEntry en = iZipFile[fileName];
                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                            en.Extract(ms);
                            // Extract leaves the stream at its end, so it is rewound for
                            // Image.FromStream to read from the first byte.
                            ms.Position = 0;
                            hsh_ImageIndexLookUp_Zip.Add(fileName, Image.FromStream(ms));

                            return (Image)hsh_ImageIndexLookUp_Zip[fileName];
                        }
                        else return null;
                    }
                }
            }
            catch (Exception ex)
            {
                BaseRout.LogException(ex, String.Format("Error : writeToErrorLanguage failed: {0}", ex.Message));
            }
            return null;
        }
        /// <summary>
        /// Appends an image for each name in a comma-separated list, e.g. "open.png,\r\n save.png"
        /// adds two images after any already present. A name that isn't found shows a message box
        /// and is skipped, so later images take lower indexes.
        /// </summary>
        public static ImageList findImageIndex_Zip(ImageList nImgList, string timg)
        {

            if (nImgList == null) return nImgList;

            if (timg != null && timg != "")
            {
                Image img = null;
                string[] lstFnsp = timg.Split(new Char[] { ',' });
                foreach (string fn in lstFnsp)
                {
                    string fn_trim = fn.Replace("\r", "").Replace("\n", "").Replace("\t", "").Trim();
                    if (fn_trim == "") continue;

                    img = findImageIndex_Zip(fn_trim);
                    if (img == null)
                    {
                        MessageBox.Show("File " + fn_trim.ToUpper() + " not found in allIcons.zip");
                    }
                    else nImgList.Images.Add(img);
                }
            }
            return nImgList;
        }
        public static void createImageList_Zip(string dir)
        {
            if (hsh_ImageIndexLookUp_Zip == null) hsh_ImageIndexLookUp_Zip = new Hashtable();

            iZipFile = ZipFile.Read(dir);

        }
        #endregion


        /// <summary>
        /// Returns -1 for unknown names; the lookup table exists only once
        /// createImageList(ImageList, dir, pattern) has run.
        /// </summary>
        public static int findImageIndex(string fileName) {
            if (hsh_ImageIndexLookUp.Contains(fileName.ToLower()))
                return (int)hsh_ImageIndexLookUp[fileName.ToLower()];
            else return -1;
        }
        public static ImageList createImageList(ImageList newImages,string dir, string filePattern)
        {
            if (hsh_ImageIndexLookUp == null)
                hsh_ImageIndexLookUp = new Hashtable();

            DirectoryInfo di = new DirectoryInfo(dir);
            if (!di.Exists) return newImages;
            FileInfo[] fis = di.GetFiles(filePattern);
            foreach (FileInfo fi in fis)
            {
                Image tImg = Image.FromFile(fi.FullName);

                // Only names with an underscore after the first character get a key, e.g.
                // "03_Save.PNG" becomes "save.png"; the image is added either way.
                if (fi.Name.IndexOf("_") > 0)
                {
                    string fiName = fi.Name.ToLower().Substring(fi.Name.IndexOf("_") + 1);
                    // The current Count is the index the image receives from the Add below; a
                    // duplicate key keeps its first index.
                    if (!hsh_ImageIndexLookUp.ContainsKey(fiName))
                        hsh_ImageIndexLookUp.Add(fiName, newImages.Images.Count);
                }
                newImages.Images.Add(tImg);
            }

            return newImages;
        }
        public static ImageList createImageList(string dir, string filePattern)
        {
            ImageList newImages = new ImageList();
            return createImageList(newImages, dir, filePattern);
        }
        public static ImageList createImageList(XmlDocument imageXml)
        {
            try
            {
                string path = string.Format("//ImageList");
                XmlNodeList nl = imageXml.SelectNodes(path);
                if (nl == null) return null;
                // Only the first match is used; when nothing matches, nl[0] is null, and the
                // exception this causes in the node overload is caught here, so the result is
                // null.
                return createImageList(nl[0]);
            }
            catch { return null; }
        }
        public static ImageList createImageList(XmlDocument imageXml, string listId)
        {
            try
            {
                string path = string.Format("//ImageList[attribute::id=\"{0}\"]", listId);
                XmlNodeList nl = imageXml.SelectNodes(path);
                if (nl == null) return null;

                return createImageList(nl[0]);            
            }
            catch { return null; }
        }
        /// <summary>
        /// Loads the "file" attribute of each child in document order and skips children without
        /// one; a missing file throws to the caller.
        /// </summary>
        public static ImageList createImageList(XmlNode imageListXml)
        {
            ImageList newImages = new ImageList();
            foreach (XmlNode node in imageListXml.ChildNodes)
            {
                if (node.Attributes != null && node.Attributes["file"] != null)
                {
                    string f = node.Attributes["file"].Value;
                    Image tImg = Image.FromFile(f);
                    newImages.Images.Add(tImg);
                }
            }

            return newImages;
        }
    }
}
