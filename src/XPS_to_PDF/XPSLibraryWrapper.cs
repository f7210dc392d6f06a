/*
 * Drives a native conversion library through two exported calls: one converts or validates, the
 * other reads page count and size. CallApplicationEnquiry must run first because it stores
 * validationResult. Unless that value is 6787, single-file conversion and the two-argument
 * file-info call return -1002 without calling the library. One shared settings object is reused
 * across conversions; each call overwrites its source and destination paths, while conversion type
 * and the other options stay as the caller set them. Destination names come from GetUniqueFilePath
 * for text and PDF output, or from CreateUniqueFolderInDirectory for other types.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows;
using System.Collections.Generic;

namespace XPS_to_PDF
{
    class XPSLibraryWrapper
    {
        /// <summary>
        /// Shared by every conversion call: callers set conversion type, compression and page range
        /// here before converting, and each call replaces only m_SorucePath and m_DestinationPath.
        /// </summary>
        public XPStoPDFConversionSettings conversionSettings;
        public XCallbackInfo progressCallback;
        private string destinationPath;
        private bool overwriteExistingFile;
        private bool maintainDirectoryHierarchy;
        private bool sourceAsDestination;
        /// <summary>
        /// Starts at 0, so the gated calls fail with -1002 until CallApplicationEnquiry has stored
        /// the library's answer.
        /// </summary>
        public int validationResult;

        public bool SourceAsDestination
        {
            get { return sourceAsDestination; }
            set { sourceAsDestination = value;  }
        }
        public bool OverwriteExistingFile
        {
            get { return overwriteExistingFile; }
            set { overwriteExistingFile = value; }
        }
        public bool MaintainDirectoryHierarchy
        {
            get { return maintainDirectoryHierarchy; }
            set { maintainDirectoryHierarchy = value; }
        }
        public string DestinationPath
        {
            get { return destinationPath; }
            set { destinationPath = value; }
        }

        /// <summary>
        /// The settings are passed by reference so the library works on the caller's object in
        /// place; strings marshal as UTF-16 and the caller cleans the stack (Cdecl).
        /// </summary>
        [DllImport("XPSLibraryDEMO.dll",CharSet = CharSet.Unicode, SetLastError=true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ExportToAll(ref XPStoPDFConversionSettings conversionSettings);

        /// <summary>
        /// fileInfo is passed by reference so the library can fill in the page count, width and
        /// height that the wrappers read back afterwards.
        /// </summary>
        [DllImport("XPSLibraryDEMO.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetFileInfo(ref XPSFileInfo fileInfo);

        public XPSLibraryWrapper()
        {
            // Only m_Options is reset here and InitSettings is not called, so the caller must set
            // conversion type and the other fields before converting.
            conversionSettings = new XPStoPDFConversionSettings();
            
            destinationPath = "";
            overwriteExistingFile = false;
            validationResult = 0;
            conversionSettings.m_Options = 0;
        }

        public void InitSettings(ref XPStoPDFConversionSettings settings)
        {
            // Defaults are PDF output, JPEG compression at quality 80, resolution 200, all pages
            // with start and end 0, BMP image type and no options.
            settings.m_ConversionType = XPSConversionType.kXPSToPDFConversionType;
            settings.m_CompressionMethod = XImageCompressionType.kXJPEGCompressionType;
            settings.m_StartPage = 0;
            settings.m_EndPage = 0;
            settings.m_CompressionQuality = 80;
            settings.m_Resolution = 200;
            settings.m_PageRangeType = PageRangeType.kAllPagesOption;
            settings.m_ImageType = XImageType.kXImageTypeBMP;

            // reset options
            settings.m_Options = 0;
        }

        public int CallApplicationEnquiry()
        {
            // This local settings object hides the field, so the validation request never changes
            // the shared conversion settings.
            XPStoPDFConversionSettings conversionSettings = new XPStoPDFConversionSettings();
            InitSettings(ref conversionSettings);

            conversionSettings.m_ConversionType = XPSConversionType.kXPSInstallerValidationType;

            try
            {
                // On any exception a message is shown and validationResult keeps its earlier
                // value, which is 0 on a fresh wrapper.
                validationResult = ExportToAll(ref conversionSettings);

            }
            catch (DllNotFoundException)
            {
                MessageBox.Show("Installation is not proper. Some of component are missing");
                
            }
            catch (Exception)
            {
                MessageBox.Show("Installation is not proper. Some of component are missing");
            }
            
            return validationResult;
        }

        public int CallGetFileInfo(string srcPath, out int pageCount)
        {
            string fileExt = Path.GetExtension(srcPath);
            int result = 0;
            // The extension test ignores case, so "report.OXPS" and "report.xps" both pass.
            // "report.pdf" gets pageCount -1 and result -567 without any library call.
            if ((string.Compare(fileExt, ".XPS", true) == 0) || (string.Compare(fileExt, ".OXPS", true) == 0))
            {
                XPSFileInfo fileInfo = new XPSFileInfo();

                fileInfo.m_SorucePath = srcPath;
                fileInfo.m_PageCount = 0;
                fileInfo.m_PageWidth = 0;
                fileInfo.m_PageHeight = 0;

                try
                {
                    if (validationResult != 6787)
                    {
                        result = -1002;
                    }
                    else
                    { 
                        result = GetFileInfo(ref fileInfo);
                    }

                    // Any path that leaves the page count at 0 ends with -567, including the -1002
                    // validation case, because this check runs after it. An exception skips this
                    // check, so -1001 stays.
                    if (fileInfo.m_PageCount == 0)
                    {
                        result = -567;
                    }
                }
                catch (DllNotFoundException)
                {
                    MessageBox.Show("Installation is not proper. Some of component are missing");
                    result = -1001;
                }
                catch (Exception )
                {
                    MessageBox.Show("Installation is not proper. Some of component are missing");
                    result = -1001;
                }

                pageCount = fileInfo.m_PageCount;
            }
            else
            {
                pageCount = -1;
                result = -567;
            }
            return result;

        }

        public int CallXPStoPDFConversion(XPSFileObject fileObject)
        {
            int result = 0;
            
            
            conversionSettings.m_SorucePath = fileObject.FilePath;
            string destinationFolder = destinationPath;

            // The hierarchy option wins when both flags are set. ParentSubPath is joined by plain
            // concatenation: with destinationPath "C:\Out" it needs its own leading separator, so
            // "\A\B" gives "C:\Out\A\B".
            if (maintainDirectoryHierarchy == true)
            {
                destinationFolder += fileObject.ParentSubPath;
            }
            else if (sourceAsDestination == true)
            {
                destinationFolder = Path.GetDirectoryName(fileObject.FilePath);
            }

            // The folder is created before naming, so the helpers below probe for existing names
            // inside it.
            if (Directory.Exists(destinationFolder) == false)
            {
                Directory.CreateDirectory(destinationFolder);
            }
            
            // Text conversions get a .txt file and PDF a .pdf file. Every other type gets a new
            // folder named after the source file.
            if((conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF16TextConversionType) || (conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF8TextConversionType))
            {
                // create unique filename so that overwrite flag can be valid
                
                conversionSettings.m_DestinationPath = GetUniqueFilePath(destinationFolder, fileObject.FilePath, ".txt", overwriteExistingFile);
            }
            else if (conversionSettings.m_ConversionType == XPSConversionType.kXPSToPDFConversionType)
            {
                // create unique filename so that overwrite flag can be valid
                
                conversionSettings.m_DestinationPath = GetUniqueFilePath(destinationFolder, fileObject.FilePath, ".pdf", overwriteExistingFile);
            }
            else
            {
                conversionSettings.m_DestinationPath = CreateUniqueFolderInDirectory(destinationFolder, fileObject.FilePath, overwriteExistingFile);
            }
            

            // Only DllNotFoundException is caught here, so other exceptions from the library reach
            // the caller. The result is the library's own value, -1002 or -1001.
            try
            {
                if (validationResult != 6787)
                {
                    result = -1002;
                }
                else
                { 
                    result = ExportToAll(ref conversionSettings);
                }
            }
            catch (DllNotFoundException)
            {
                MessageBox.Show("Installation is not proper. Some of component are missing");
                result = -1001;
            }

            return result;
        }

        public void CallXPStoPDFConversion(List<XPSFileObject> list)
        {
            
            // Every file goes to destinationPath itself. This overload does not apply the
            // hierarchy or source-folder options, create the folder or check validationResult, and
            // each ExportToAll result is discarded.
            string destinationFolder = destinationPath;
            foreach (XPSFileObject fileObject in list)
            {
                conversionSettings.m_SorucePath = fileObject.FilePath;

                if ((conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF16TextConversionType) || (conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF8TextConversionType))
                {
                    // create unique filename so that overwrite flag can be valid

                    conversionSettings.m_DestinationPath = GetUniqueFilePath(destinationFolder, fileObject.FilePath, ".txt", overwriteExistingFile);
                }
                else if (conversionSettings.m_ConversionType == XPSConversionType.kXPSToPDFConversionType)
                {
                    // create unique filename so that overwrite flag can be valid

                    conversionSettings.m_DestinationPath = GetUniqueFilePath(destinationFolder, fileObject.FilePath, ".pdf", overwriteExistingFile);
                }
                else
                {
                    conversionSettings.m_DestinationPath = CreateUniqueFolderInDirectory(destinationFolder, fileObject.FilePath, overwriteExistingFile);
                }


                try
                {
                    // A missing library is written to the console and the loop moves on to the
                    // next file; any other exception ends the whole method.
                    ExportToAll(ref conversionSettings);

                }
                catch (DllNotFoundException exp)
                {
                    Console.WriteLine(exp.Message);
                }
            }
        }

        //====================================================================================
        // CreateUniqueFolderInDirectory 
        //
        // Creates a folder named after the file inside the destination location. If such a
        //	folder exists and overwriting is off, a number is appended to the name.
        //====================================================================================
        // return : [String] path of the created folder.
        //
        // parameter :
        //
        //    destinationLocation -> String object that specify destination location.
        //    path -> String object that contans path of file. It also contains path if file
        //            is inside subfolder.
        //  overwriteFile -> Blooean object. It specific action to do if file with same filename 
        //                    exist.
        //====================================================================================
        public string CreateUniqueFolderInDirectory(string destinationLocation, string path, bool overwriteFile)
        {
            string uniqueFolderName = "";
            // For example, destination "C:\Out" and source "D:\in\report.xps" give
            // "C:\Out\report". If that folder exists and overwriting is off, "C:\Out\report 1",
            // then "report 2" and so on are tried. With overwriting on, the existing folder is
            // reused; the chosen folder is always created before returning.
            uniqueFolderName = destinationLocation + "\\" + Path.GetFileNameWithoutExtension(path);

            string parentFolder = destinationLocation;
            string folderName = Path.GetFileNameWithoutExtension(path);
            int itemIndex = 1;
            while (true)
            {
                if (Directory.Exists(uniqueFolderName) == false || (overwriteFile == true))
                {
                    break;
                }
                
                uniqueFolderName = Path.Combine(parentFolder, folderName + " " + itemIndex.ToString());

                itemIndex++;
            }

            Directory.CreateDirectory(uniqueFolderName);
            return uniqueFolderName;
        }


        //====================================================================================
        // GetUniqueFilePath 
        //
        // Builds the destination file path with the new extension. If such a file exists and
        //	overwriting is off, a number is appended to the file name.
        //====================================================================================
        // return : [String] destination file path.
        //
        // parameter :
        //
        //    destinationLocation -> String object that specify destination location.
        //    path -> String object that contans path of file. It also contains path if file
        //            is inside subfolder.
        //  overwriteFile -> Blooean object. It specific action to do if file with same filename 
        //                    exist.
        //    newExtension -> String object that specify new extension of destination file.
        //====================================================================================
        public string GetUniqueFilePath(string destinationLocation, string path, string newExtension, bool overwriteFile)
        {
            string uniquefilePath = "";
            
            // For example, "C:\Out" with "D:\in\report.xps" and ".pdf" gives "C:\Out\report.pdf".
            // While that file exists and overwriting is off, "report 1.pdf", "report 2.pdf" and so
            // on follow. Nothing is created on disk, so two calls made before the first file is
            // written return the same path.
            uniquefilePath = destinationLocation + "\\" + Path.GetFileNameWithoutExtension(path) + newExtension;

            // The first candidate is split back into folder, name and extension so that later
            // candidates put the number before the extension.
            string directoryName = Path.GetDirectoryName(uniquefilePath);
            string fileName = Path.GetFileNameWithoutExtension(uniquefilePath);
            string fileExt = Path.GetExtension(uniquefilePath);
            int itemIndex = 1;
            while (true)
            {
                if ((File.Exists(uniquefilePath)) == false || (overwriteFile == true))
                {
                    break;
                }

                uniquefilePath = Path.Combine(directoryName, fileName + " " + itemIndex + fileExt);

                itemIndex++;
            }

            return uniquefilePath;
        }

        private static IEnumerable<string> GetFiles(string path)
        {
            Queue<string> queue = new Queue<string>();
            queue.Enqueue(path);
            while (queue.Count > 0)
            {
                
                path = queue.Dequeue();
                try
                {
                    foreach (string subDir in Directory.GetDirectories(path))
                    {
                        queue.Enqueue(subDir);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                string[] files = null;
                try
                {
                    files = Directory.GetFiles(path);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                if (files != null)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        yield return files[i];
                    }
                }
            }
        }

        //----------------------------
        // Getting File Information
        //-----------------------------
        /// <summary> 
        /// Call GetFileInfo function from library. This function returns no. of 
        /// pages and page size.
        /// </summary>
        public int CallGetFileInfo(string srcPath, out int pageCount, out string pageSize)
        {
            // Unlike the two-argument overload, this one accepts any extension and calls the
            // library without checking validationResult.
            XPSFileInfo fileInfo = new XPSFileInfo();

            fileInfo.m_SorucePath = srcPath;
            fileInfo.m_PageCount = 0;
            fileInfo.m_PageWidth = 0;
            fileInfo.m_PageHeight = 0;
            int result = 0;
            try
            {
                result = GetFileInfo(ref fileInfo);
                
            }
            catch (DllNotFoundException)
            {
                MessageBox.Show("Installation is not proper. Some of component are missing");
                result = -1001;
            }
            catch (Exception )
            {
                MessageBox.Show("Installation is not proper. Some of component are missing");
                result = -1001;
            }

            // This check is outside the try, so it leaves an exception's -1001 in place.
            if (result != -1001 && fileInfo.m_PageCount == 0)
            {
                result = -567;
            }
            // Width and height are joined as "width x height", so 8 and 11 give "8 x 11"; a failed
            // read gives "0 x 0".
            pageSize = string.Format("{0} x {1}", fileInfo.m_PageWidth, fileInfo.m_PageHeight);
            pageCount = fileInfo.m_PageCount;
            
            return result;
        }
    }
}
