/*
 * Packs a directory into a ZIP archive with ZipFile.CreateFromDirectory at optimal compression,
 * optionally deleting the source afterwards. Both overloads log the outcome instead of throwing
 * and report success as a bool.
 */
using System.IO;
using System.IO.Compression;

namespace SELVARA.Console
{
    /// <summary>
    /// A utility for zipping directories into ZIP files.
    /// </summary>
    public static class ZipUtility
    {



        /// <summary>
        /// add directory/file to ZIP File
        /// </summary>
        /// <param name="folderToZip"> The dir must exists. Assumed by to be a dir</param>
        /// <param name="deleteFolderToZip">The option to removr the source folder</param>
        /// <returns></returns>
        public static bool ZipDirectory(string folderToZip, bool deleteFolderToZip)
        {
            // The archive is the directory's full path plus '.zip', so 'data/logs' becomes
            // 'data/logs.zip'; the final true argument makes the archive hold the 'logs' folder
            // itself rather than only its contents.
            DirectoryInfo directory = new DirectoryInfo(folderToZip);
            try
            {
                if (directory.Exists)
                {
                    ZipFile.CreateFromDirectory(folderToZip, directory.FullName + ".zip", CompressionLevel.Optimal, true);
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "Created zip file \"" + directory.FullName + ".zip\"");
                    // The source is deleted only after the archive was written; if deletion
                    // throws, the method returns false although the archive exists.
                    if (deleteFolderToZip)
                        directory.Delete(true);
                    return true;
                }
                else
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "ZipDirectory(): Failed, folderToZip \"" + directory.FullName + "\" does not exist");
            }
            catch(System.Exception ex)
            {
                // Any exception, for example an existing archive at the target path, is logged and
                // turns into false.
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "ZipDirectory(): Failed, folderToZip: " + directory.FullName + ", Error: " + ex.Message);
            }

                

            return false;
        }

        /// <summary>
        /// add directory/file to ZIP File
        /// </summary>
        /// <param name="folderToZip"> The dir must exists and exists and assume by to be a dir</param>
        /// <param name="zipFileName"></param>
        /// <param name="deleteFolderToZip"></param>
        /// <returns></returns>
        public static bool ZipDirectory(string folderToZip, string zipFileName, bool deleteFolderToZip)
        {
            DirectoryInfo directory = new DirectoryInfo(folderToZip);
            // DirectoryInfo only resolves zipFileName to a full path here, relative names against
            // the current directory.
            DirectoryInfo zipfile = new DirectoryInfo(zipFileName);
            try
            {
                // A missing source directory logs a message and returns false without creating
                // anything.
                if (directory.Exists)
                {
                    // Same archive layout as the other overload, including the top-level folder.
                    ZipFile.CreateFromDirectory(folderToZip, zipfile.FullName, 
                                                CompressionLevel.Optimal, true);
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "Created zip file \"" + zipfile.FullName + "\"");
                    if (deleteFolderToZip)
                        directory.Delete(true);
                    return true;
                }
                else
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "ZipDirectory(): Failed, folderToZip \"" + directory.FullName + "\" does not exist");
            }
            catch (System.Exception ex)
            {
                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informal_Message, "ZipDirectory(): Failed, folderToZip: " + directory.FullName + ", zipFileName: "+ zipfile.FullName +", Error: " + ex.Message);
            }



            return false;
        }
    }
}
