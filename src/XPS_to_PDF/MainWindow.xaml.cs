/*
 * Collects XPS and OpenXPS files into the list shown in fileListTable and passes the selected
 * entries to an XPSLibraryWrapper for conversion to PDF, images or UTF-8/UTF-16 text, or for image
 * extraction. Files arrive from the open-file dialog, the folder picker, drag and drop, or the
 * command line. Every path is checked with wrapper.CallGetFileInfo, and only a zero result becomes
 * an XPSFileObject carrying its page count. Ribbon handlers copy the UI choices into
 * wrapper.conversionSettings. Export then sets the destination, allocates an unmanaged
 * progress-callback block, runs DoExport for each selected file under a SplitProgressDialog, and
 * frees the block. EnableDisableControls keeps the commands in step with the list and its
 * selection, and closing the window saves several option choices to application settings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

using BriteTo;
using BriteTo.Windows;

namespace XPS_to_PDF
{
    public partial class MainWindow : Fluent.RibbonWindow
    {
        #region Private Members

        /// <summary>
        /// Mouse position taken when the left button goes down over the list, relative to the
        /// window because GetPosition is called with null. MouseMove measures from this point to
        /// decide when a drag of the selected files starts.
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// Backing collection for fileListTable. Every add, remove and clear goes through it and is
        /// followed by Items.Refresh, so the view shows the change.
        /// </summary>
        private XPSFileObjectList list;

        /// <summary>
        /// One wrapper is shared by all operations. Its conversionSettings hold the state that the
        /// init methods fill in and that Export and DoExport read, so any value a handler does not
        /// set keeps whatever the previous export left there.
        /// </summary>
        private XPSLibraryWrapper wrapper;
        /// <summary>
        /// Page count of the file currently being handled in Export's loop, set once per file.
        /// </summary>
        private int noOfPageCount;
 
        #endregion

        #region Constructor

        public MainWindow()
        {
            // InitializeComponent must run first because the list wraps fileListTable. The list
            // must exist before AddToList adds the command-line files at the end of the
            // constructor.
            InitializeComponent();

            list = new XPSFileObjectList(fileListTable);
            fileListTable.ItemsSource = list;
            wrapper = new XPSLibraryWrapper();
            EnableDisableControls();

            // Environment.GetCommandLineArgs also returns the executable's own path at index 0.
            // That path goes through AddToList too, and CallGetFileInfo's result decides whether
            // it is kept.
            string[] cmdArgs = Environment.GetCommandLineArgs();

            // Only a status of 6787 lets start-up continue; 6745, or any other value, requests
            // Shutdown. Application.Shutdown does not leave the constructor, so the code below
            // still runs.
            int status = wrapper.CallApplicationEnquiry();
            if (status == 6745)
            {
                Application.Current.Shutdown();
            }
            else if (status != 6787)
            {
                Application.Current.Shutdown();
            }
           
            this.AddToList(cmdArgs);
          
        }
        #endregion

        #region FileList handling

        /// <summary>
        /// Reacts only to data in the FileDrop format. A drop may mix folders and files, so the
        /// names go to AddFileAndDirectoryToList, which expands any folders.
        /// </summary>
        private void fileListTable_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The as-cast gives null if the payload is not a string array.
                string[] fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                // Sets the drop effect to Copy, which is reported back to the drag source.
                e.Effects = DragDropEffects.Copy;
                AddFileAndDirectoryToList(fileNames);
            }
        }
 
        private void addRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Add XPS and OXPS files...";
                openFileDialog.DefaultExt = ".xps";
                openFileDialog.Multiselect = true;
                // The combined *.xps;*.oxps entry comes first and is therefore the filter the
                // dialog starts with.
                openFileDialog.Filter = "All supported Files|*.xps;*.oxps|XPS documents|*.xps|OpenXPS documents|*.oxps|All Files|*.*";
                Nullable<bool> result = openFileDialog.ShowDialog();

                // ShowDialog returns a nullable bool. Both null and false (dialog cancelled) skip
                // adding, and only true passes the chosen names to AddToList.
                if (result != null)
                {
                    if (result == true)
                    {
                        string[] fileNames = openFileDialog.FileNames;
                        AddToList(fileNames);
                    }
                }

            }
            catch (Exception exp)
            {
                // Any exception from the dialog or from adding the files is shown to the user as a
                // message box rather than propagated.
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Lets the user pick several folders. AddDirectoryToList scans each one recursively and
        /// records where each file sits under its chosen folder.
        /// </summary>
        private void addFolderButton_Clicked(object sender, RoutedEventArgs e)
        {
            FolderSelectDialog dlg = new FolderSelectDialog();
            dlg.Title = "Add XPS and OXPS files from folder...";
            dlg.MultiSelect = true;
            if (dlg.ShowDialog(IntPtr.Zero))
            {
                string[] fileNames = dlg.FileNames;
                AddDirectoryToList(fileNames,true);
            }
        }
 
        /// <summary>
        /// Runs inside a ProgressDialog so the window stays responsive. Each dropped name is tested
        /// for the Directory attribute: folders are searched recursively with *.*, and plain files
        /// are inspected directly. In both cases CallGetFileInfo decides whether an entry is added.
        /// cpt counts every inspected entry. nbFiles grows only as each folder is expanded, so the
        /// percentage is relative to the files found so far.
        /// </summary>
        private void AddFileAndDirectoryToList(string[] fileNames)
        {
            ProgressDialog.Execute(this,
                "Adding files...",
                 () =>
                 {
                     int nbFiles = 0;
                     int cpt = 1;
                     double progress;
                     foreach (string fileName in fileNames)
                     {
                         // File.GetAttributes throws if the path does not exist.
                         FileAttributes attr = File.GetAttributes(fileName);
                         if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                         {
                             // Every file under the folder is taken regardless of extension;
                             // non-XPS files are filtered out by CallGetFileInfo's result.
                             string[] filesInPath = Directory.GetFiles(fileName, "*.*", SearchOption.AllDirectories);
                             nbFiles = nbFiles + filesInPath.Length;
                             foreach (string file in filesInPath)
                             {
                                 int pageCount = 0;
                                 // Worked example: for one dropped folder holding 4 files, the
                                 // first file reports 1/4*100 = 25 and the fourth reports 100.
                                 progress = (double)cpt / nbFiles * 100;

                                 //report progress as a percentage of operation done and an information message text

                                 ProgressDialog.Current.ReportWithCancellationCheck((int)progress, "Adding file {0} / {1} : {2}", cpt, nbFiles, Path.GetFileName(file));
                                 // The report call just above is where a cancel request shows up
                                 // as an exception, ending the loop. A nonzero result from
                                 // CallGetFileInfo drops the file without any message.
                                 int insertResult = wrapper.CallGetFileInfo(file, out pageCount);
                                 if (insertResult == 0)
                                 {
                                     XPSFileObject fileObject = new XPSFileObject(file, pageCount);
                                     list.Add(fileObject);
                                 }
                                 cpt++;
                             }
                         }
                         else
                         {
                             // A dropped plain file is inspected without a progress report, but it
                             // still advances cpt.
                             int pageCount = 0;

                             int insertResult = wrapper.CallGetFileInfo(fileName, out pageCount);
                             if (insertResult == 0)
                             {
                                 XPSFileObject fileObject = new XPSFileObject(fileName, pageCount);
                                 list.Add(fileObject);
                             }
                             cpt++;
                         }
                     }
                 },
                 //configure dialog settings to show the Title and Information Message Text operation is in progress
                 new ProgressDialogSettings(true, false, false));
            // Runs after the dialog closes. The view is refreshed, all rows are selected only when
            // nothing was selected (so an existing selection is kept), and the commands are
            // updated to match.
            this.fileListTable.Items.Refresh();
            if (fileListTable.SelectedItems.Count <= 0)
            {
                fileListTable.SelectAll();
            }
            EnableDisableControls();
        }

        /// <summary>
        /// Scans each chosen folder, recursively when isRecursive is true, and otherwise only its
        /// top level. For each file accepted by CallGetFileInfo it stores the relative folder
        /// between the chosen path and the file as ParentSubPath.
        /// </summary>
        private void AddDirectoryToList(string[] fileNames,bool isRecursive)
        {
            ProgressDialog.Execute(this,
                "Adding files",
                () =>
                {
                    int nbFiles = 0;
                    int cpt = 1;

                    foreach (string path in fileNames)
                    {
                        SearchOption searchType = SearchOption.TopDirectoryOnly;
                        if (isRecursive)
                        {
                            searchType = SearchOption.AllDirectories;
                        }
                        // Searches with *.*, so every file is offered to CallGetFileInfo, which
                        // decides whether it is XPS content.
                        string[] filesInPath = Directory.GetFiles(path, "*.*", searchType);
                        nbFiles = nbFiles + filesInPath.Length;
                        foreach (string file in filesInPath)
                        {
                            int pageCount = 0;
                            // Same percentage scheme as AddFileAndDirectoryToList: the running
                            // count cpt over the files found so far in the folders scanned.
                            double progress = (double)cpt / nbFiles * 100;
                            
                            //report progress as a percentage of operation done and an information message text
                            //using ProgressData

                            ProgressDialog.Current.ReportWithCancellationCheck(new ProgressData(ProgressDataSettings.kTitle | ProgressDataSettings.kPercentage, (int)progress, 0, String.Format("Adding files {0} / {1} : {2}", cpt, nbFiles, Path.GetFileName(file)), ""));
                            // A cancel request raised by the report just above ends the scan.
                            // Files for which CallGetFileInfo returns nonzero are skipped.
                            int insertResult = wrapper.CallGetFileInfo(file, out pageCount);
                            if (insertResult == 0)
                            {
                                XPSFileObject fileObject = new XPSFileObject(file, pageCount);
                                string parentSubPath = null;
                                string fileName = Path.GetFileName(file);
                                // Length of the folder part between the chosen path and the file
                                // name. Example: path "C:\in\" trims to "C:\in" (5 characters) and
                                // file "C:\in\a\b\x.xps" has 15 characters with name "x.xps" (5),
                                // so 15-5-5-1 = 4 and the Substring at index 5 gives "\a\b". A
                                // file directly inside "C:\in" gives length 0 and an empty string.
                                int parentPathLength = file.Length - fileName.Length - path.TrimEnd(Path.DirectorySeparatorChar).Length - 1;
                                parentSubPath = file.Substring(path.TrimEnd(Path.DirectorySeparatorChar).Length, parentPathLength);

                                if (parentSubPath != null)
                                {
                                    // Path.IsPathRooted already returns true for a value that
                                    // starts with a separator, as in the example above; any other
                                    // non-empty value gets a separator added in front. An empty
                                    // subpath is stored unchanged.
                                    if (parentSubPath.Length > 0 && !Path.IsPathRooted(parentSubPath))
                                    {
                                        string directorySeparatorChar = new string(Path.DirectorySeparatorChar, 1);
                                        parentSubPath = directorySeparatorChar + parentSubPath;
                                    }
                                    fileObject.ParentSubPath = parentSubPath;
                                }
                                list.Add(fileObject);
                            }
                            cpt++;
                        }
                    }
                },
                //configure dialog settings to show the Title and Information Message Text operation is in progress
                new ProgressDialogSettings("Adding files...", false, false, false,true));
            // Same finishing steps as AddFileAndDirectoryToList: refresh, select all only if
            // nothing is selected, then update the commands.
            this.fileListTable.Items.Refresh();
            if (fileListTable.SelectedItems.Count <= 0)
            {
                fileListTable.SelectAll();
            }
            EnableDisableControls();
        }
        /// <summary>
        /// Adds plain file paths on the UI thread, with no progress dialog; the constructor and the
        /// open-file handler call it. Only files whose CallGetFileInfo result is 0 are added. An
        /// IOException stops the loop, and the refresh, selection and command update below are then
        /// skipped as well.
        /// </summary>
        public void AddToList(string[] fileNames)
        {
            try
            {
                foreach (string fileName in fileNames)
                {
                    int pageCount = 0;

                    int insertResult = wrapper.CallGetFileInfo(fileName, out pageCount);
                    if (insertResult == 0)
                    {
                        XPSFileObject fileObject = new XPSFileObject(fileName, pageCount);
                        list.Add(fileObject);
                    }
                }
                this.fileListTable.Items.Refresh();
                if (fileListTable.SelectedItems.Count <= 0)
                {
                    fileListTable.SelectAll();
                }
                EnableDisableControls();
            }
            catch (System.IO.IOException)
            {

            }
        }
 
        private void deleteRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Removes every selected row, then selects the row now at the lowest removed position,
            // treating Index - 1 as that position. Example with 5 rows: deleting Index 2 and 3
            // gives startingIndex 1, and with 3 rows left index 1 is selected. Deleting Index 4
            // and 5 gives startingIndex 3, which is not below the new count of 3, so the last row
            // (index 2) is selected instead.
            if (fileListTable.SelectedItems.Count > 0)
            {
                IList selectedItems = fileListTable.SelectedItems;
                int startingIndex = int.MaxValue;
                foreach (XPSFileObject item in selectedItems)
                {
                    if ((item.Index - 1) < startingIndex)
                    {
                        startingIndex = (item.Index - 1);
                    }
                    list.Remove(item);
                }
                fileListTable.Items.Refresh();
                EnableDisableControls();

                //Set Selected Item
                if (list.Count > startingIndex)
                {
                    fileListTable.SelectedIndex = startingIndex;
                    SetSelectedItemFocus();
                }
                else
                {
                    if (list.Count > 0)
                    {
                        fileListTable.SelectedIndex = list.Count - 1;
                        SetSelectedItemFocus();
                    }
                }
            }
        }

        private void SetSelectedItemFocus()
        {
            // Deferred at Input priority so it runs after the refresh has been processed.
            // ContainerFromItem returns null when no container exists yet, and the resulting
            // exception on Focus, like any other here, is swallowed.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
              {
                  try
                  {
                      object selectedItem = fileListTable.SelectedItem;
                      //Bring focus into view
                      this.fileListTable.ScrollIntoView(selectedItem);
                      UIElement item = fileListTable.ItemContainerGenerator.ContainerFromItem(selectedItem) as UIElement;
                      item.Focus();
                  }
                  catch (Exception)
                  { }
              }));
        }
 
        /// <summary>
        /// Empties the list and switches off just the delete and clear ribbon buttons here, rather
        /// than going through EnableDisableControls.
        /// </summary>
        private void clearRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            list.Clear();
            this.fileListTable.Items.Refresh();
            this.deleteRibbonButton.IsEnabled = false;
            this.clearRibbonButton.IsEnabled = false;
        }
 
        private void selectAllRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
           
            fileListTable.SelectAll();
            EnableDisableControls();
        
        }
 
        private void EnableDisableControls()
        {
            // With an empty list every list command is disabled and the method returns early.
            // Otherwise clear and select-all are enabled, and the selection-dependent commands
            // follow whether at least one row is selected.
            if (fileListTable.Items.Count == 0)
            {
                clearRibbonButton.IsEnabled = false;
                clearContextMenuItem.IsEnabled = false;
                selectAllRibbonButton.IsEnabled = false;
                selectAllContextMenuItem.IsEnabled = false;
                EnableDisableControlsRelatedToSelection(false);
                return;
            }
            else
            {
                clearRibbonButton.IsEnabled = true;
                clearContextMenuItem.IsEnabled = true;
                selectAllContextMenuItem.IsEnabled = true;
                selectAllRibbonButton.IsEnabled = true;
            }
            if (fileListTable.SelectedItems.Count == 0)
            {
                EnableDisableControlsRelatedToSelection(false);
            }
            else
            {

                EnableDisableControlsRelatedToSelection(true);

            }

   
        }
 
        /// <summary>
        /// One flag drives every command that acts on the selected rows: the PDF, image, extract,
        /// text and encoding exports, plus delete. Both the ribbon and the context-menu versions
        /// are switched.
        /// </summary>
        private void EnableDisableControlsRelatedToSelection(bool status)
        {
            exportToPDFRibbonButton.IsEnabled = status;
            exportToPDFContextMenuItem.IsEnabled = status;
            exportToImageRibbonButton.IsEnabled = status;
            exportToImagesContextMenuItem.IsEnabled = status;
            exportToImagesMenuItem.IsEnabled = status;
            extractImagesMenuItem.IsEnabled = status;
            extractImagesContextMenuItem.IsEnabled = status;
            exportToTextRibbonButton.IsEnabled = status;
            exportToTextContextMenuItem.IsEnabled = status;
            utf8MenuItem .IsEnabled = status;
            exportToUTF8ContextMenuItem.IsEnabled = status;
            exportToUTF16ContextMenuItem.IsEnabled = status;
            utf16MenuItem.IsEnabled = status;
            deleteRibbonButton.IsEnabled = status;
            deleteContextMenuItem.IsEnabled = status;
        }
 
        private void exitRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
        #endregion

        #region Other Event Handlers

        private void fileListTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EnableDisableControls();
        }

        private void initExportToPDFOptions()
        {
            // Gallery items are matched by reference. If no item matches, the compression method
            // keeps its previous value in conversionSettings.
            object option = imageCompressionTypeComoboBox.SelectedItem;
            if (option == flateCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionMethod = XImageCompressionType.kXDefaultCompressionType;
            }
            else if (option == jpegCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionMethod = XImageCompressionType.kXJPEGCompressionType;
            }
            else if (option == jp2CompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionMethod = XImageCompressionType.kXJP2CompressionType;
            }

            // Maps the five quality choices to 0, 20, 50, 80 and 100. An unmatched selection keeps
            // the previous quality.
            object qualityOption = this.exportToPDFImageQualityComboBox.SelectedItem;
            if (qualityOption == minimumCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionQuality = 0;
            }
            else if (qualityOption == lowCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionQuality = 20;
            }
            else if (qualityOption == mediumCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionQuality = 50;
            }
            else if (qualityOption == highCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionQuality = 80;
            }
            else if (qualityOption == maximumCompressionRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_CompressionQuality = 100;
            }
            this.setPageRangeOptions();
            // The PDF path sets its own conversion type and a fixed resolution of 96; the text and
            // image handlers set the conversion type after their init call.
            wrapper.conversionSettings.m_ConversionType = XPSConversionType.kXPSToPDFConversionType;
            wrapper.conversionSettings.m_Resolution = 96;
        }

        /// <summary>
        /// Text exports need only the page range and the fixed resolution of 96. The caller then
        /// sets UTF-8 or UTF-16 as the conversion type.
        /// </summary>
        private void InitExportToTextControls()
        {
            this.setPageRangeOptions();
            wrapper.conversionSettings.m_Resolution = 96;
        }

        private void initExportToImageOptions()
        {
            // Matched by reference like the PDF options. An unmatched selection keeps the previous
            // image type.
            object option = imageTypeComoboBox.SelectedItem;
            if (option == jpegImageTypeRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypeJPEG;
            }
            else if (option == pngImageTypeRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypePNG;
            }
            else if (option == bmpImageTypeRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypeBMP;
            }
            else if (option == tiffImageTypeRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypeTiff;
            }
            else if (option == mutliPageTiffImageTypeRibbonGalleryItem)
            {
                wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypeMultipageTiff;
            }
            // The slider value is copied as is, as a double. initExportToPDFOptions stores 0 to
            // 100 in the same field, so each path sets it before it is used.
            wrapper.conversionSettings.m_CompressionQuality = this.imageQualitySlider.Value;

            string resolution = resolutionComboBox.Text;
            // double.TryParse writes 0 when the text is not a number. For example, "300" gives 300
            // and "abc" gives 0.
            double.TryParse(resolution, out wrapper.conversionSettings.m_Resolution);
            this.setPageRangeOptions();
        }

        
        private void setPageRangeOptions()
        {
            // Writes the range type and pages into conversionSettings. For all pages, m_StartPage
            // and m_EndPage are left untouched. For a single page, only the From box is parsed.
            // For a range, both boxes are parsed and the type ends as kPageRangeOption.
            // int.TryParse stores 0 for text it cannot parse.
            object option = pageRangeTypeComboBox.SelectedItem;
            if (option == allPageRangeOption)
            {
                wrapper.conversionSettings.m_PageRangeType = PageRangeType.kAllPagesOption;
            }
            else if (option == singlePageRangeOption)
            {
                wrapper.conversionSettings.m_PageRangeType = PageRangeType.kSinglePageOption;
                string pageNumber = pageFromEditBox.Text;
                int.TryParse(pageNumber, out wrapper.conversionSettings.m_StartPage);
            }
            else if (option == rangePageRangeOption)
            {
                wrapper.conversionSettings.m_PageRangeType = PageRangeType.kSinglePageOption;
                string pageFrom = pageFromEditBox.Text;
                string pageTo = pageToEditBox.Text;
                int.TryParse(pageFrom, out wrapper.conversionSettings.m_StartPage);
                int.TryParse(pageTo, out wrapper.conversionSettings.m_EndPage);
                wrapper.conversionSettings.m_PageRangeType = PageRangeType.kPageRangeOption;
            }
        }

        /// <summary>
        /// Each export handler fills in its options and conversion type before calling Export,
        /// because Export and DoExport only read conversionSettings.
        /// </summary>
        private void exportToPDFRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.initExportToPDFOptions();
            this.Export();
        }

        private void exportToUTF16RibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.InitExportToTextControls();
            wrapper.conversionSettings.m_ConversionType = XPSConversionType.kXPSToUTF16TextConversionType;
            this.Export();
        }
        
        private void exportToUTF8RibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.InitExportToTextControls();
            wrapper.conversionSettings.m_ConversionType = XPSConversionType.kXPSToUTF8TextConversionType;
            this.Export();
        }

        private void exportToImageRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.initExportToImageOptions();
            wrapper.conversionSettings.m_ConversionType = XPSConversionType.kXPSToImageConversionType;
            this.Export();
        }

        /// <summary>
        /// Uses the image options, but a multipage TIFF choice is turned into single-page TIFF, so
        /// extraction never runs with the multipage type.
        /// </summary>
        private void extractImagesRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.initExportToImageOptions();
            if (wrapper.conversionSettings.m_ImageType == XImageType.kXImageTypeMultipageTiff)
            {
                wrapper.conversionSettings.m_ImageType = XImageType.kXImageTypeTiff;
            }
            wrapper.conversionSettings.m_ConversionType = XPSConversionType.kXPSImageExtractionType;
            this.Export();
        }

        /// <summary>
        /// Invoked through the ShowProgress delegate stored in m_ProgressFunc. It reads the
        /// callback struct back from unmanaged memory each time to pick up the current progress
        /// values. Example: m_ProgressMax 8 and m_Progress 2 give 100/8*2 = 25 percent with the
        /// label "Processing Page 3". On cancel, m_Abort is set to 1 and the struct is written back
        /// so the flag is visible in the shared block.
        /// </summary>
        private void UpdatePageProgress()
        {
            wrapper.progressCallback = (XCallbackInfo)Marshal.PtrToStructure(wrapper.conversionSettings.m_ProgressCallback, typeof(XCallbackInfo));
            double progress = 100d / wrapper.progressCallback.m_ProgressMax * wrapper.progressCallback.m_Progress;
            try
            {
                SplitProgressDialog.Current.ReportWithCancellationCheck(new ProgressData(ProgressDataSettings.kSubTitle | ProgressDataSettings.kSubPercentage, 0, progress, "", String.Format("Processing Page {0}", wrapper.progressCallback.m_Progress + 1)));
            }
            catch (ProgressDialogCancellationExcpetion)
            {
                wrapper.progressCallback.m_Abort = 1;
                // fDeleteOld is true because the block already holds a marshalled struct from
                // InitProgressCallback.
                Marshal.StructureToPtr(wrapper.progressCallback, wrapper.conversionSettings.m_ProgressCallback, true);
            }
        }

        /// <summary>
        /// Must run before the conversion starts and be paired with DestroyCallback. It fills the
        /// callback struct, allocates unmanaged memory of the struct's marshalled size, and stores
        /// the pointer in conversionSettings.m_ProgressCallback.
        /// </summary>
        private void InitProgressCallback()
        {
            wrapper.progressCallback.m_Abort = 0;
            wrapper.progressCallback.m_Progress = 0;
            // Starting m_ProgressMax at 1 keeps the division in UpdatePageProgress finite until a
            // real maximum is written.
            wrapper.progressCallback.m_ProgressMax = 1;
            wrapper.progressCallback.m_ProgressFunc = new ShowProgress(UpdatePageProgress);

            int iSize = Marshal.SizeOf(typeof(XCallbackInfo));
            wrapper.conversionSettings.m_ProgressCallback = Marshal.AllocHGlobal(iSize);
            // fDeleteOld is false because the freshly allocated block holds no earlier structure.
            Marshal.StructureToPtr(wrapper.progressCallback, wrapper.conversionSettings.m_ProgressCallback, false);
        }

        /// <summary>
        /// Frees the block from InitProgressCallback and resets the pointer to IntPtr.Zero, so the
        /// stale address is not kept.
        /// </summary>
        private void DestroyCallback()
        {
            Marshal.FreeHGlobal(wrapper.conversionSettings.m_ProgressCallback);
            wrapper.conversionSettings.m_ProgressCallback = IntPtr.Zero;
        }

        /// <summary>
        /// Returns true only when an output location is settled. Choosing the source folder as
        /// destination succeeds at once. Otherwise a non-empty path label is used directly, unless
        /// "ask destination" is checked; with an empty label or that box checked, the folder picker
        /// is shown, and cancelling it returns false so Export does nothing. The overwrite flag is
        /// OR-ed into m_Options and also copied to the wrapper property.
        /// </summary>
        private bool InitDestinationSettings()
        {
            bool initResult = false;
            if ((bool)this.overwriteFile.IsChecked)
            {
                wrapper.conversionSettings.m_Options |= (int)ConversionOptionsType.kOverwriteExistingFile;
                wrapper.OverwriteExistingFile = true;
            }
            else
            {
                wrapper.OverwriteExistingFile = false;
            }
            if ((bool)this.sourceAsDestination.IsChecked)
            {
                initResult = true;
                wrapper.SourceAsDestination = true;
            }
            else
            {
                wrapper.SourceAsDestination = false;
                if ((bool)this.maintainDirectory.IsChecked)
                {
                    wrapper.MaintainDirectoryHierarchy = true;
                }
                else
                {
                    wrapper.MaintainDirectoryHierarchy = false;
                }
                if (this.destinationPathLabel.Text.Length > 0)
                {
                    if (!(bool)this.askDestination.IsChecked)
                    {
                        wrapper.DestinationPath = this.destinationPathLabel.Text;
                        initResult = true;
                    }
                    else
                    {
                        initResult = this.SetDestinationFolder();
                    }
                }
                else
                {
                    initResult = this.SetDestinationFolder();
                }
            }
            return initResult;
        }

        private void Export()
        {   bool isReady = this.InitDestinationSettings();
            if (isReady)
            {
                int fileCount = this.fileListTable.SelectedItems.Count;
                if (fileCount > 0)
                {
                    IList items = this.fileListTable.SelectedItems;
                    // Each file's share of the overall bar. Example: with 4 selected files it is
                    // 25, so the third file (fileNumber 2) reports 50 percent when it starts.
                    double percentageForEachFile = 100 / (double)items.Count;
                    string title = this.GetTitleForConversion();
                    this.InitProgressCallback();

                    // execute the operation split into two windows - One for the total operation 
                    // and another for the operation within GuiThreadOperation.
                    ProgressDialogResult result =  SplitProgressDialog.Execute(this, "Processing file",
                        () =>
                        {
                            int fileNumber = 0;
                            // The page range is captured once and restored after each file, so
                            // every file starts from the same range even if a conversion changes
                            // these fields.
                            int startPageNumber = wrapper.conversionSettings.m_StartPage;
                            int endPageNumber = wrapper.conversionSettings.m_EndPage;
                            foreach (XPSFileObject file in items)
                            {
                                noOfPageCount = file.PageCount;
                                try
                                {
                                    //report progress as a percentage of operation done and an information message text 
                                    if (fileCount > 1)
                                    {
                                        SplitProgressDialog.Current.ReportWithCancellationCheck(new ProgressData(ProgressDataSettings.kTitle | ProgressDataSettings.kSubTitle | ProgressDataSettings.kPercentage, fileNumber * percentageForEachFile, 0, String.Format("Processing File {0}/{1} : {2}", fileNumber + 1, items.Count, Path.GetFileName(file.FilePath)), "Processing Page 1"));
                                    }
                                    else
                                    {
                                        SplitProgressDialog.Current.ReportWithCancellationCheck(new ProgressData(ProgressDataSettings.kTitle | ProgressDataSettings.kSubTitle | ProgressDataSettings.kPercentage, fileNumber * percentageForEachFile, 0, String.Format("Processing File : {0}", Path.GetFileName(file.FilePath)), "Processing Page 1"));
                                    }
                                    this.DoExport(file);
                                    fileNumber++;
                                    wrapper.conversionSettings.m_StartPage = startPageNumber;
                                    wrapper.conversionSettings.m_EndPage = endPageNumber;
                                }
                                catch (ProgressDialogCancellationExcpetion)
                                {
                                    wrapper.progressCallback.m_Abort = 1;
                                    Marshal.StructureToPtr(wrapper.progressCallback, wrapper.conversionSettings.m_ProgressCallback, true);
                                    break;
                                }
                            }
                        },
                        //configure dialog settings to show the Title and Information Message Text operation is in progress
                        new ProgressDialogSettings(title, true, true, false, fileCount > 1));

                    OpenDestinationDialog destinationDialog = new OpenDestinationDialog();

                    // On failure the result dialog shows the failure message and hides the
                    // destination. A cancelled run shows no dialog at all. On success the
                    // completion message is shown, and the destination stays visible unless the
                    // source folder was used.
                    if (result.OperationFailed)
                    {
                        destinationDialog.CanDestinationVisible = false;
                        destinationDialog.Message = this.GetConversionMessageOnFailed();
                    }
                    else if (!result.Cancelled)
                    {
                        if ((bool)this.sourceAsDestination.IsChecked)
                        {
                            destinationDialog.CanDestinationVisible = false;
                        }
                        destinationDialog.Message = GetConversionMessageOnCompletion();
                    }
                    if (!result.Cancelled)
                    {
                        destinationDialog.DestinationPath = wrapper.DestinationPath;
                        destinationDialog.ShowDialog();
                    }
                }
            }
            // Runs whether or not the conversion ran, releasing the callback block and zeroing its
            // pointer.
            this.DestroyCallback();
        }

        private string GetTitleForConversion()
        {
            // Picks the progress title from the current conversion type, with a generic title for
            // any other type. The three methods below map the same types to cancel, failure and
            // completion messages.
            if (wrapper.conversionSettings.m_ConversionType ==
                   XPSConversionType.kXPSToPDFConversionType)
            {
                return "XPS to PDF conversion in progress...";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSToImageConversionType)
            {
                return "XPS to Image conversion in progress...";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSImageExtractionType)
            {
                return "Image extraction from XPS in progress...";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSToUTF8TextConversionType || wrapper.conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF16TextConversionType)
            {
                return "XPS to Text conversion in progress...";
            }

            return "Conversion in progress....";
        }
        private string GetConversionMessageOnCancelled()
        {
            if (wrapper.conversionSettings.m_ConversionType ==
                   XPSConversionType.kXPSToPDFConversionType)
            {
                return "XPS to PDF conversion cancelled.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                   XPSConversionType.kXPSToImageConversionType)
            {
                return "XPS to Image conversion cancelled.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSImageExtractionType)
            {
                return "Image extraction from XPS cancelled.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                       XPSConversionType.kXPSToUTF8TextConversionType || wrapper.conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF16TextConversionType)
            {
                return "XPS to Text conversion cancelled.";
            }

            return "Conversion cancelled.";
        }

        private string GetConversionMessageOnFailed()
        {
            if (wrapper.conversionSettings.m_ConversionType ==
                   XPSConversionType.kXPSToPDFConversionType)
            {
                return "XPS to PDF conversion failed.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSToImageConversionType)
            {
                return "XPS to Image conversion failed.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSImageExtractionType)
            {
                return "Image extraction from XPS failed.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSToUTF8TextConversionType || wrapper.conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF16TextConversionType)
            {
                return "XPS to Text conversion failed.";
            }

            return "Conversion failed.";
        }
        
        private string GetConversionMessageOnCompletion()
        {
            if (wrapper.conversionSettings.m_ConversionType ==
                   XPSConversionType.kXPSToPDFConversionType)
            {
                return "XPS to PDF conversion completed successfully.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSToImageConversionType)
            {
                return "XPS to Image conversion completed successfully.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSImageExtractionType)
            {
                return "Image extraction from XPS completed successfully.";
            }
            else if (wrapper.conversionSettings.m_ConversionType ==
                    XPSConversionType.kXPSToUTF8TextConversionType || wrapper.conversionSettings.m_ConversionType == XPSConversionType.kXPSToUTF16TextConversionType)
            {
                return "XPS to Text conversion completed successfully.";
            }

            return "Conversion completed successfully.";
        }

        /// <summary>
        /// Converts one file through CallXPStoPDFConversion, which is used for every conversion
        /// type; the kind of output comes from wrapper.conversionSettings.
        /// </summary>
        private int DoExport(XPSFileObject fileObject)
        {
            wrapper.CallXPStoPDFConversion(fileObject);
            return 0;
        }

       
        private void ShowProgressDialog()
        {
            // Runs 20 timed steps of 250 ms each (about 5 seconds), reporting i*5 percent: step 7
            // reports 35. It then shows whether the dialog was cancelled, failed or succeeded.
            int msBetweenPages = 250; //milliseconds between each page "conversion"
            
            ProgressDialogResult result = SplitProgressDialog.Execute(this, "Processing file", () =>
            {
                for (int i = 1; i <= 20; i++)
                {
                    SplitProgressDialog.Current.ReportWithCancellationCheck(i * 5, "Processing Page {0}/20...", i);
                    Thread.Sleep(msBetweenPages); 
                }
            },
            //configure dialog settings to show the Title and Information Message Text operation is in progress
            new ProgressDialogSettings(true, true, false));

            if (result.Cancelled)
            {
                MessageBox.Show("ProgressDialog cancelled.");
                return;
            }
            if (result.OperationFailed)
            {
                MessageBox.Show("ProgressDialog failed.");
                return;
            }
            MessageBox.Show("ProgressDialog successfully executed.");
        }
        
        /// <summary>
        /// Shows a single folder picker. Only a confirmed choice stores the folder in
        /// wrapper.DestinationPath and returns true.
        /// </summary>
        private bool SetDestinationFolder()
        {
            bool result = false;
            FolderSelectDialog dlg = new FolderSelectDialog();
            dlg.Title = "Select destination folder....";
            if (dlg.ShowDialog(IntPtr.Zero))
            {
                result = true;
                wrapper.DestinationPath = dlg.FileName;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private void EnableDisablePageRangeControls()
        {
            object option = pageRangeTypeComboBox.SelectedItem;
            // The null check covers calls made before these text boxes exist. In range mode,
            // pageFromEditBox_ValueChanged is called afterwards so that To is not left below From.
            if (pageFromEditBox == null || pageToEditBox == null)
            {
                return;
            }
            if (option == allPageRangeOption)
            {
                pageFromEditBox.IsEnabled = false;
                pageToEditBox.IsEnabled = false;
            }
            else if (option == singlePageRangeOption)
            {
                pageFromEditBox.IsEnabled = true;
                pageToEditBox.IsEnabled = false;
            }
            else
            {
                pageFromEditBox.IsEnabled = true;
                pageToEditBox.IsEnabled = true;
                this.pageFromEditBox_ValueChanged(null, null);
            }

        }

        private void pageRange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.EnableDisablePageRangeControls();
            
        }

        private void EnableDisableImageCompressionTypeControls()
        {
            // Quality applies only to lossy compression, so the quality box is disabled when Flate
            // is chosen. The null check covers calls made before that box exists.
            object option = imageCompressionTypeComoboBox.SelectedItem;
            if (option == flateCompressionRibbonGalleryItem)
            {
                if (exportToPDFImageQualityComboBox != null)
                {
                    exportToPDFImageQualityComboBox.IsEnabled = false;
                }
            }
            else
            {
                if (exportToPDFImageQualityComboBox != null)
                {
                    exportToPDFImageQualityComboBox.IsEnabled = true;
                }
            }
        }

        private void compressionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.EnableDisableImageCompressionTypeControls();
        }

        private void EnableDisableImageFormatControls()
        {
            // Returns early while any of the three controls is still missing.
            if (imageTypeComoboBox == null || imageQualitySlider == null || resolutionComboBox == null)
            {
                return;
            }
            object option = imageTypeComoboBox.SelectedItem;
            // Only JPEG uses the quality slider. Resolution is enabled for each of the five listed
            // formats and disabled only when none of them is selected.
            if (option == jpegImageTypeRibbonGalleryItem)
            {
                imageQualitySlider.IsEnabled = true;
            }
            else
            {
                imageQualitySlider.IsEnabled = false;

            }
            if (option == jpegImageTypeRibbonGalleryItem
                || option == pngImageTypeRibbonGalleryItem
                || option == bmpImageTypeRibbonGalleryItem
                || option == tiffImageTypeRibbonGalleryItem
                || option == mutliPageTiffImageTypeRibbonGalleryItem
                )
            {
                resolutionComboBox.IsEnabled = true;

            }
            else
            {
                resolutionComboBox.IsEnabled = false;

            }
        }

        private void imageFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.EnableDisableImageFormatControls();
        }

        /// <summary>
        /// Rejects typed input that contains any non-digit: "7" is accepted, while "-" or "." is
        /// blocked.
        /// </summary>
        private void NumberValidationComboBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        #endregion

        private void fileListTable_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            GridView gView = listView.View as GridView;
            // Gives column 1 whatever width remains after the scrollbar and a fixed 165. Example:
            // ActualWidth 800 with a 17-pixel scrollbar gives 618.
            double workingWidth = listView.ActualWidth - SystemParameters.VerticalScrollBarWidth - 165; // take into account vertical scrollbar
            gView.Columns[1].Width = workingWidth;
            
        }

        private void imageQualitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (imageQualitySlider != null)
            {
                // The slider value is cast to int, which truncates: 75.6 shows as "JPEG Quality
                // (75%)".
                jpegQualityLabel.Text = String.Format("JPEG Quality ({0}%)",(int)imageQualitySlider.Value);
            }
        }

        private void setDestinationPathRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            FolderSelectDialog dlg = new FolderSelectDialog();
            dlg.Title = "Select folder to set destination path...";
            dlg.MultiSelect = false;
            if (dlg.ShowDialog(IntPtr.Zero))
            {
                // A chosen folder also enables the open button, since there is now a path to open.
                destinationPathLabel.Text = dlg.FileName;
                openRibbonButton.IsEnabled = true;
            }
        }
   
        private void openDestinationPathRibbonButton_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Process.Start with a folder path uses the shell to open it. Any SystemException,
                // such as one for an empty or missing path, is swallowed.
                Process p = new Process();
                p.StartInfo.FileName = destinationPathLabel.Text;
                p.Start();
            }
            catch (SystemException )
            {
                

            }
        }

        private void sourceAsDestination_Click(object sender, RoutedEventArgs e)
        {

            // When the source folder is the destination, the destination-path controls and the
            // ask-destination box are disabled. Otherwise they are re-enabled, and the open button
            // only if a path has already been set.
            if ((bool)sourceAsDestination.IsChecked)
            {
                    setPathRibbonButton.IsEnabled = false;
                    openRibbonButton.IsEnabled = false;
                    destinationPathStaticLabel.IsEnabled = false;
                    destinationPathLabel.IsEnabled = false;
                    askDestination.IsEnabled = false;
            }
            else
            {
                setPathRibbonButton.IsEnabled = true;
                if (destinationPathLabel.Text.Length > 0)
                {
                    openRibbonButton.IsEnabled = true;
                }
                destinationPathStaticLabel.IsEnabled = true;
                destinationPathLabel.IsEnabled = true;
                askDestination.IsEnabled = true;
            }
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            // Saves the selected indexes of three combo boxes and the parsed resolution.
            // Resolution text that does not parse is saved as 0.
            Properties.Settings.Default["pdfImageCompression"] = imageCompressionTypeComoboBox.SelectedIndex;
            Properties.Settings.Default["pdfImageQuality"] = exportToPDFImageQualityComboBox.SelectedIndex;
            Properties.Settings.Default["destinationImageType"] = imageTypeComoboBox.SelectedIndex;
            double resolution = 0;
            double.TryParse(resolutionComboBox.Text,out resolution);
            Properties.Settings.Default["imageResolution"] = resolution;
            Properties.Settings.Default.Save();
           
        }

        private void fileListTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            startPoint = e.GetPosition(null);
        }

        private void fileListTable_DragOver(object sender, DragEventArgs e)
        {
            // Order of checks: only FileDrop data is accepted. Shift with Move allowed gives Move,
            // and Ctrl with Copy allowed gives Copy. Otherwise a source allowing Move gets Move,
            // switched to Copy when it has at least one file and also allows Copy. A source that
            // does not allow Move gets None, even if it allows Copy.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            if ((e.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey && (e.AllowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                e.Effects = DragDropEffects.Move;
                return  ;
            }
            
            if ((e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey && (e.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                e.Effects = DragDropEffects.Copy;
                return  ;
            }
            
            if ((e.AllowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
            {
                e.Effects = DragDropEffects.Move;
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (fileNames.Length > 0)
                {
                    if ((e.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                        e.Effects = DragDropEffects.Copy;
                        return  ;
                    }

                }

            }
            
            else
            {
                e.Effects = DragDropEffects.None;
                return  ;
            }


        }
   
        private void fileListTable_DragEnter(object sender, DragEventArgs e)
        {
            // Marks non-file data as not droppable as soon as it enters the list.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.None;
                return;
            }
        }
    
        private void fileListTable_MouseMove(object sender, MouseEventArgs e)
        {
            // Get the current mouse position
            Point mousePos = e.GetPosition(null);
            Vector diff = startPoint - mousePos;
         
            // A drag starts only while the left button is held and the pointer has passed the
            // system threshold on both axes. It moves the selected rows' file paths out as a
            // FileDrop that allows Copy.
            if (e.LeftButton == MouseButtonState.Pressed &&
                Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
            {
                if (fileListTable.SelectedItems.Count == 0)
                    return;

                // Initialize the drag & drop operation
                string[] selectedFiles = new string[fileListTable.SelectedItems.Count];
                for (int i = 0; i < selectedFiles.Length; i++)
                    selectedFiles[i] = ((XPSFileObject)fileListTable.SelectedItems[i]).FilePath;
                DataObject dragData = new DataObject(DataFormats.FileDrop, selectedFiles);
                DragDrop.DoDragDrop(this.fileListTable, dragData, DragDropEffects.Copy);

            }
        }

        private void fileListTable_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete with no modifier removes the selected rows, and Shift+Delete clears the whole
            // list; other combinations are ignored.
            if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Delete)
            {

                this.deleteRibbonButton_Clicked(sender, e);
            }
            else if (Keyboard.Modifiers == (ModifierKeys.Shift) && e.Key == Key.Delete)
            {
                this.clearRibbonButton_Clicked(sender, e);
            }
        }

        private void aboutItem_Click(object sender, RoutedEventArgs e)
        {
            About dialog = new About();
            dialog.ShowDialog();
        }

        private void help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process p = new Process();
                // The relative name is resolved against the current working directory. Failures to
                // open it are swallowed.
                p.StartInfo.FileName = "User Manual.pdf";
                p.Start();
            }
            catch (SystemException )
            {
                

            }
        }

        private void pageFromEditBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Applies only in range mode: when To falls below From, To is raised to match.
            // Example: From 5 and To 3 sets To to 5.
            if (pageFromEditBox != null && pageToEditBox != null)
            {
                object option = pageRangeTypeComboBox.SelectedItem;
                if (option == rangePageRangeOption)
                {
                    int pageFrom = 0;
                    int pageTo = 0;
                    string from = pageFromEditBox.Text;
                    string to = pageToEditBox.Text;
                    int.TryParse(from, out pageFrom);
                    int.TryParse(to, out pageTo);
                    if (pageTo < pageFrom)
                    {
                        pageToEditBox.Value = pageFrom;
                    }
                }
            }
        }

        private void pageToEditBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
             // Unlike the From handler, this is not limited to range mode: whenever To falls below
             // From, From is lowered to match. Example: To 2 and From 6 sets From to 2.
             if (pageFromEditBox != null && pageToEditBox != null)
            {
                    int pageFrom = 0;
                    int pageTo = 0;
                    string from = pageFromEditBox.Text;
                    string to = pageToEditBox.Text;
                    int.TryParse(from, out pageFrom);
                    int.TryParse(to, out pageTo);
                    if (pageTo < pageFrom)
                    {
                        pageFromEditBox.Value = pageTo;
                    }
                
            }
        }

        private void mainRibbon_IsMinimizedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Moves the list's top edge to fixed values matching the minimized or expanded ribbon;
            // the other margins are kept.
            Thickness margin = fileListTable.Margin;
            if (mainRibbon.IsMinimized)
            {
                margin.Top = 54;
            }
            else
            {
                margin.Top = 141;
            }
            fileListTable.Margin = margin;
        }
        protected void xpsFileDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the double-clicked file with its associated program. A failed cast or failed
            // start is swallowed as a SystemException.
            try
            {
                ListViewItem lvi = sender as ListViewItem;
                XPSFileObject fileObject = (XPSFileObject)lvi.Content;
                Process p = new Process();
                p.StartInfo.FileName = fileObject.FilePath;
                p.Start();
            }
            catch (SystemException )
            {


            }
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown modally when the window loads, so it must be closed before the main window can
            // be used.
            DemoAlertDialog dialog = new DemoAlertDialog();
            dialog.ShowDialog();
            
        }
      
    }
}
