/*
 * Finds slide candidates in a folder on background workers and shows them in the file list. The
 * folder search handles slide formats stored as directories (MRXS, DICOM, OME-TIFF, iSyntax). The
 * file search handles single-file formats chosen by a lowercase format name. Each DoWork handler
 * unpacks a positional argument array and picks either a recursive search or a one-level search.
 * Both one-level searches turn each accepted entry into a SlideData, swallow per-entry errors and
 * return what they have collected when cancelled. The completion handlers fill listviewFiles,
 * remove their worker from the shared m_listBackgroundWorkers, and hide the spinner once no
 * workers are left.
 */
using Converter.Properties;
using Converter.XliffEnums;
using SlideAC.wrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using System.Windows.Media;
using SlideConverterManaged;
using SlideConverterManagedInterface;
using CheckBox = System.Windows.Controls.CheckBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using Application = System.Windows.Application;
using Image = System.Windows.Controls.Image;

namespace Converter
{
    public partial class MainWindow : Window
    {
        #region Folder Search

        /// <summary>
        /// Searches only the direct subfolders of sDir and returns one SlideData for each subfolder
        /// that is accepted as inputformat. Any format outside the four cases gives an empty list.
        /// Cancellation does not throw: e.Cancel is set and the entries collected so far are
        /// returned. Exceptions for a single folder, or for the whole listing, are swallowed, so a
        /// failure shows up as fewer entries rather than as e.Error in the completion handler.
        /// </summary>
        private List<SlideData> DirSearchDirsNormal(String sDir, SlideFormat inputformat, BackgroundWorker worker, DoWorkEventArgs e)
        {
            List<SlideData> list = new List<SlideData>();

            // Exits before touching the file system. The empty list still becomes e.Result, but
            // the completion handler ignores it because e.Cancel makes e.Cancelled true.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return list;
            }

            try
            {
                switch (inputformat)
                {
                    case SlideFormat.MRXS:
                        // The empty list is replaced at once by getFolders. Unlike the DICOM and
                        // OME-TIFF cases there is no null check here, so a null result makes the
                        // foreach throw, the catch below swallows it, and the list stays empty.
                        List<string> folderList = new List<string>();
                        folderList = getFolders(sDir);
                        try
                        {
                            foreach (string folder in folderList)
                            {
                                // The loop does not break on cancellation. Each remaining folder
                                // just sets e.Cancel again and is skipped, so the entries added
                                // before the request are kept.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        // The format check looks at the folder under sDir, while
                                        // data.path below is built from SelectedItemFullPath. The
                                        // two name the same folder only when sDir equals
                                        // SelectedItemFullPath.
                                        string folderName = Path.Combine(sDir, folder);

                                        // Fast checking and the format focus are set again before
                                        // every GetSlideFormat call. m_FormatChecker is a field
                                        // shared with the file search, which switches it to
                                        // FastFormatChecking(false).
                                        m_FormatChecker.FastFormatChecking(true);
                                        m_FormatChecker.FormatCheckFocus(SlideFormat.MRXS);
                                        // Only an exact MRXS answer adds the folder. Any other
                                        // detected format, or an exception from the checker, drops
                                        // the folder without notice.
                                        if (m_FormatChecker.GetSlideFormat(folderName) == SlideFormat.MRXS)
                                        {
                                            SlideData data = new SlideData();
                                            data.inputtype = FileType.FT_LOCAL;
                                            data.annotationdata = null;
                                            data.name = folder;
                                            data.displayname = folder;
                                            data.path = Path.Combine(SelectedItemFullPath, data.name);
                                            data.caller = CallerApp.Manual;
                                            list.Add(data);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch (Exception ex) { }
                        break;
                    case SlideFormat.DICOM:
                        // Same per-folder check as MRXS, but focused on DICOM. Here a null folder
                        // list skips the case instead of throwing.
                        List<string> folderList1 = getFolders(sDir);
                        if (folderList1 != null)
                        {
                            try
                            {
                                foreach (string folder in folderList1)
                                {
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            string folderName = Path.Combine(sDir, folder);
                                            m_FormatChecker.FastFormatChecking(true);
                                            m_FormatChecker.FormatCheckFocus(SlideFormat.DICOM);
                                            if (m_FormatChecker.GetSlideFormat(folderName) == SlideFormat.DICOM)
                                            {
                                                SlideData data = new SlideData();
                                                data.inputtype = FileType.FT_LOCAL;
                                                data.annotationdata = null;
                                                data.name = folder;
                                                data.displayname = folder;
                                                data.path = Path.Combine(SelectedItemFullPath, data.name);
                                                data.caller = CallerApp.Manual;
                                                list.Add(data);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { }
                        }
                        break;
                    case SlideFormat.OME_TIFF:
                        List<string> folderList2 = getFolders(sDir);
                        if (folderList2 != null)
                        {
                            try
                            {
                                foreach (string folder in folderList2)
                                {
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            string folderName = Path.Combine(sDir, folder);
                                            object masterFiles;
                                            // OME-TIFF folders are not judged by GetSlideFormat. A
                                            // folder counts when the checker reports at least one
                                            // master file in it. The ternary passes
                                            // ExpectDedicatedMasterFiles through unchanged.
                                            m_FormatChecker.GetMasterFilesOfSlidesInDirectory(folderName, SlideFormat.OME_TIFF, ExpectDedicatedMasterFiles ? true : false, out masterFiles);
                                            int imageCount = 0;
                                            // The out value is read as a two-row object[,]; the
                                            // file search reads row 0 as an index and row 1 as a
                                            // root file name. Length / 2 is therefore the column
                                            // count: a 2×3 array has Length 6 and gives 3 images.
                                            // Any other type leaves imageCount at 0, and the
                                            // folder is skipped.
                                            if (masterFiles is object[,] mFiles)
                                                imageCount = mFiles.Length / 2;
                                            if (imageCount > 0)
                                            {
                                                // Each folder gets one entry no matter how many
                                                // images it holds. No time_series_index is set,
                                                // unlike the per-image entries of the ome-tiff file
                                                // search.
                                                SlideData data = new SlideData()
                                                {
                                                    inputtype = FileType.FT_LOCAL,
                                                    annotationdata = null,
                                                    name = folder,
                                                    displayname = folder,
                                                    path = Path.Combine(SelectedItemFullPath, folder),
                                                    caller = CallerApp.Manual,
                                                };
                                                list.Add(data);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { }
                        }
                        break;
                    case SlideFormat.ISYNTAX:
                        List<string> folderList3 = new List<string>();
                        // iSyntax follows the MRXS pattern, including the missing null check on
                        // the folder list.
                        folderList3 = getFolders(sDir);
                        try
                        {
                            foreach (string folder in folderList3)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        string folderName = Path.Combine(sDir, folder);

                                        m_FormatChecker.FastFormatChecking(true);
                                        m_FormatChecker.FormatCheckFocus(SlideFormat.ISYNTAX);
                                        if (m_FormatChecker.GetSlideFormat(folderName) == SlideFormat.ISYNTAX)
                                        {
                                            SlideData data = new SlideData();
                                            data.inputtype = FileType.FT_LOCAL;
                                            data.annotationdata = null;
                                            data.name = folder;
                                            data.displayname = folder;
                                            data.path = Path.Combine(SelectedItemFullPath, data.name);
                                            data.caller = CallerApp.Manual;
                                            list.Add(data);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch (Exception ex) { }
                        break;
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Runs on the worker thread. e.Argument must be an object[] holding the path, a
        /// SlideFormat and the recursive flag, in that order. A missing or mistyped element throws
        /// here, BackgroundWorker passes that on as e.Error, and the completion handler then leaves
        /// the list unchanged.
        /// </summary>
        private void backgroundWorkerFolder_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            object[] arguments = e.Argument as object[];
            string path = arguments[0].ToString();
            SlideFormat format = (SlideFormat)arguments[1];
            bool search_recursive = (bool)(arguments[2]);

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            List<SlideData> copyList = new List<SlideData>();
            // A recursive search is handed to DirSearchDirs; otherwise only the direct subfolders
            // are examined.
            if (search_recursive)
            {
                copyList = DirSearchDirs(path, format, worker, e);
            }
            else
            {
                copyList = DirSearchDirsNormal(path, format, worker, e);
            }
            // Result is set even after cancellation. When Cancelled is true, reading
            // RunWorkerCompletedEventArgs.Result throws, which is why the completion handler tests
            // e.Cancelled before touching it.
            e.Result = copyList;
        }

        private void backgroundWorkerFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Results are applied only when the run was neither cancelled nor failed, and only
            // while msgCaseViewerInput is not visible. In every other case the list view keeps
            // whatever it held before.
            if (e.Cancelled == false && e.Error == null)
            {
                if (msgCaseViewerInput.Visibility != Visibility.Visible)
                {

                    List<SlideData> list = (List<SlideData>)e.Result;
                    try
                    {
                        // The previous list is replaced as a whole rather than merged, and
                        // InitSelectAll is called once all new items are in.
                        listviewFiles.Items.Clear();

                        foreach (SlideData data in list)
                        {
                            listviewFiles.Items.Add(data);

                        }
                        InitSelectAll();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            // Several workers can run at once, and m_listBackgroundWorkers tracks them. The
            // spinner is hidden only when the last one finishes, whether it succeeded, failed or
            // was cancelled.
            m_listBackgroundWorkers.Remove(worker);
            if (m_listBackgroundWorkers.Count == 0)
            {
                // BeginInvoke at Background priority queues the visibility changes behind pending
                // higher-priority dispatcher work, so they run after this handler instead of
                // inside it.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    spinnerFiles.Visibility = Visibility.Collapsed;
                    listviewFiles.Visibility = Visibility.Visible;
                    // While treeviewServerFolder is visible, ClearListView runs after the items
                    // have been added, so the results just shown are removed again.
                    if (treeviewServerFolder.Visibility == System.Windows.Visibility.Visible)
                    {
                        ClearListView();
                    }
                }));
            }
        }
        #endregion

        #region File Search

        /// <summary>
        /// e.Argument must be an object[] holding the path, a string[] of formats, an optional
        /// format name (null allowed) and the recursive flag. The format name drives the switch in
        /// DirSearchFilesNormal, and a null name matches no case there, giving an empty list.
        /// </summary>
        private void backgroundWorkerFile_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            object[] arguments = e.Argument as object[];
            string path = arguments[0].ToString();
            string[] format = arguments[1] as string[];
            string additional_format = null;
            if (arguments[2] is not null)
                additional_format = arguments[2] as string;
            bool search_recursive = (bool)(arguments[3]);

            List<SlideData> copyList = new List<SlideData>();

            // Cancellation is checked only after unpacking, so malformed arguments still throw in
            // a run that was already cancelled.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // A recursive search goes to DirSearchFiles; otherwise only the files directly in path
            // are examined.
            if (search_recursive)
            {
                copyList = DirSearchFiles(path, additional_format, format, worker, e);
            }
            else
            {
                copyList = DirSearchFilesNormal(path, additional_format, format, worker, e);
            }
            e.Result = copyList;
        }

        /// <summary>
        /// One-level file search selected by the lowercase name in format. isyntax, hamamatsu and
        /// aperio files are accepted by extension alone. roche tiff and image open each candidate
        /// through the format checker, ome-tiff asks the checker for the master files of the
        /// folder, and microct requires an XML file of the same name next to each file. A name
        /// matching no case returns an empty list. Cancellation and errors behave as in the folder
        /// search.
        /// </summary>
        private List<SlideData> DirSearchFilesNormal(string path, string format, string[] inputformat, BackgroundWorker worker, DoWorkEventArgs e)
        {
            List<SlideData> list = new List<SlideData>();

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return list;
            }

            try
            {
                switch (format)
                {
                    case "isyntax":
                        // Acceptance rests only on the isyntax_ext extension list; the file
                        // contents are not inspected. Unlike the folder search, no caller is set
                        // on these entries.
                        List<string> fileList = getFiles(path, isyntax_ext);
                        try
                        {
                            foreach (string file in fileList)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        SlideData data = new SlideData();
                                        data.inputtype = FileType.FT_LOCAL;
                                        data.name = file;
                                        data.annotationdata = null;
                                        data.displayname = file;
                                        // The file is listed from path, but data.path joins
                                        // SelectedItemFullPath with the file name.
                                        data.path = Path.Combine(SelectedItemFullPath, data.name);
                                        list.Add(data);
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                        break;
                    case "hamamatsu":
                        // Same extension-only acceptance, using hamamatsu_ext.
                        List<string> fileList1 = getFiles(path, hamamatsu_ext);

                        try
                        {
                            foreach (string file in fileList1)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        SlideData data = new SlideData();
                                        data.inputtype = FileType.FT_LOCAL;
                                        data.name = file;
                                        data.annotationdata = null;
                                        data.displayname = file;
                                        data.path = Path.Combine(SelectedItemFullPath, data.name);
                                        list.Add(data);
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                        break;
                    case "aperio":
                        // Same extension-only acceptance, using aperio_ext.
                        List<string> fileList2 = getFiles(path, aperio_ext);

                        try
                        {
                            foreach (string file in fileList2)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        SlideData data = new SlideData();
                                        data.inputtype = FileType.FT_LOCAL;
                                        data.name = file;
                                        data.annotationdata = null;
                                        data.displayname = file;
                                        data.path = Path.Combine(SelectedItemFullPath, data.name);
                                        list.Add(data);
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                        break;

                    case "roche tiff":
                        // tiff_ext also matches TIFF files that are not Roche, so each candidate
                        // is opened and classified and only the ROCHE results are kept.
                        List<string> fileList3 = getFiles(path, tiff_ext);

                        try
                        {
                            foreach (string file in fileList3)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        // The checker gets the real location under path, joined
                                        // with a literal backslash, while the stored data.path
                                        // uses SelectedItemFullPath.
                                        String sFullPath = path + "\\" + file;
                                        // FastFormatChecking(false) switches the shared checker to
                                        // full checking for TIFF classification. The setting stays
                                        // in place until the next call changes it.
                                        m_FormatChecker.FastFormatChecking(false);
                                        if (m_FormatChecker.GetTiffFormat(sFullPath) == SlideFormat.ROCHE)
                                        {
                                            SlideData data = new SlideData();
                                            data.inputtype = FileType.FT_LOCAL;
                                            data.name = file;
                                            data.displayname = file;
                                            data.path = Path.Combine(SelectedItemFullPath, data.name);
                                            list.Add(data);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                        break;

                    // No file listing is done here: one checker call returns every OME-TIFF image
                    // in the folder. Cancellation is checked once before that call, not per image.
                    case "ome-tiff":
                        try
                        {
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                try
                                {
                                    object masterFiles;
                                    m_FormatChecker.GetMasterFilesOfSlidesInDirectory(path, SlideFormat.OME_TIFF, ExpectDedicatedMasterFiles, out masterFiles);
                                    if (masterFiles is object[,] mFiles)
                                    {
                                        // Each column is one image: for a 2×3 array, numImages is
                                        // 6 / 2 = 3 and i runs from 0 to 2.
                                        var numImages = mFiles.Length / 2;
                                        for (int i = 0; i < numImages; i++)
                                        {
                                            // The unboxing cast throws if row 0 does not hold a
                                            // boxed int. The catch below then ends the loop, and
                                            // the images already added are kept.
                                            var index = (int)mFiles[0, i];
                                            var rootFilename = mFiles[1, i] as String;
                                            // Several entries can share rootFilename and path and
                                            // differ only in time_series_index. displayname is the
                                            // localized time-series label formatted with the root
                                            // name and the index, so the entries can be told apart
                                            // in the list.
                                            SlideData data = new SlideData()
                                            {
                                                inputtype = FileType.FT_LOCAL,
                                                name = rootFilename,
                                                displayname = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelTimeSeriesPostfix, rootFilename, index),
                                                time_series_index = index,
                                                path = Path.Combine(SelectedItemFullPath, rootFilename),
                                            };
                                            list.Add(data);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch (Exception ex) { }
                        break;
                    case "image":
                        // Files are first matched by image_ext, then each is classified by
                        // content.
                        List<string> fileList4 = getFiles(path, image_ext);

                        try
                        {
                            foreach (string file in fileList4)
                            {
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    try
                                    {
                                        String sFullPath = path + "\\" + file;
                                        m_FormatChecker.FastFormatChecking(false);
                                        // Only SIMPLE_TIFF, TIFF and NOT_IMPLEMENTED results are
                                        // kept. Any other format the checker returns, ROCHE
                                        // included, leaves the file out of this list.
                                        var tiffFormat = m_FormatChecker.GetTiffFormat(sFullPath);
                                        if (tiffFormat == SlideFormat.SIMPLE_TIFF || tiffFormat == SlideFormat.TIFF) /* for GENERAL TIFF (Not Aperio/Hamamatsu/Roche) */
                                        {
                                            SlideData data = new SlideData();
                                            data.inputtype = FileType.FT_LOCAL;
                                            data.name = file;
                                            data.displayname = file;
                                            data.path = Path.Combine(SelectedItemFullPath, data.name);
                                            list.Add(data);
                                        }
                                        else if (tiffFormat == SlideFormat.NOT_IMPLEMENTED) /* for GENERAL DICOM and Non-format  */
                                        {
                                            SlideData data = new SlideData();
                                            data.inputtype = FileType.FT_LOCAL;
                                            data.name = file;
                                            data.displayname = file;
                                            data.path = Path.Combine(SelectedItemFullPath, data.name);
                                            list.Add(data);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                        break;
                    case "microct":
                        // The candidates here are matched by microct_ext.
                        List<string> fileList5 = getFiles(path, microct_ext);

                        try
                        {
                            foreach (string file1 in fileList5)
                            {
                                // The sidecar name is the file name without its extension plus
                                // ".xml", so a file scan1 with any microct extension needs
                                // scan1.xml in the same folder.
                                string subName = Path.GetFileNameWithoutExtension(file1);
                                // Files without a matching XML file are skipped before
                                // cancellation is even checked.
                                if (File.Exists(Path.Combine(path, subName + ".xml")))
                                {
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            SlideData data = new SlideData();
                                            data.inputtype = FileType.FT_LOCAL;
                                            data.name = file1;
                                            data.annotationdata = null;
                                            data.displayname = file1;
                                            data.path = Path.Combine(SelectedItemFullPath, data.name);
                                            list.Add(data);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch { }
                        break;
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Shares m_listBackgroundWorkers with the folder-search completion handler. A file search
        /// and a folder search running together therefore keep the spinner visible until both have
        /// finished.
        /// </summary>
        private void backgroundWorkerFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (e.Cancelled == false && e.Error == null)
            {
                if (msgCaseViewerInput.Visibility != Visibility.Visible)
                {
                    List<SlideData> list = (List<SlideData>)e.Result;
                    try
                    {
                        listviewFiles.Items.Clear();
                        foreach (SlideData data in list)
                        {
                            listviewFiles.Items.Add(data);
                        }

                        InitSelectAll();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            m_listBackgroundWorkers.Remove(worker);
            if (m_listBackgroundWorkers.Count == 0)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    spinnerFiles.Visibility = Visibility.Collapsed;
                    listviewFiles.Visibility = Visibility.Visible;
                    if (treeviewServerFolder.Visibility == System.Windows.Visibility.Visible)
                    {
                        ClearListView();
                    }
                }));
            }
        }
        #endregion

        /// <summary>
        /// Toggling recursion clears the current results and cancels a running recursive search. It
        /// then calls FilterInput with the current input format and the folder stored in
        /// Settings.Default.LastFolder.
        /// </summary>
        private void chbxInputFolderRecursive_Checked(object sender, RoutedEventArgs e)
        {
            ClearListView();
            CancelRecursiveSearch();
            FilterInput(GetInputFormat(), Settings.Default.LastFolder.ToString());
        }

        private void chbxInputFolderRecursive_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking also hides the spinner first. Hidden keeps the spinner's layout space,
            // unlike the Collapsed used by the completion handlers.
            spinnerFiles.Visibility = Visibility.Hidden;
            ClearListView();
            CancelRecursiveSearch();
            FilterInput(GetInputFormat(), Settings.Default.LastFolder.ToString());
        }
    }
}
