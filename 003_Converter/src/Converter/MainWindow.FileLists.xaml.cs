/*
 * This part of MainWindow decides whether a conversion command is licensed and starts background
 * scans that fill the input file list for a chosen source format. It also lists subfolder and file
 * names in a folder, keeps the two "select all" checkboxes in step with their list views, opens
 * the output settings dialog and removes entries from the conversion queue. Each format scan shows
 * the spinner and hides the file list before a BackgroundWorker runs, and each worker is added to
 * m_listBackgroundWorkers. Each delete handler works in the same order: it collects the commands,
 * calls DeleteQueueNode and removes them from m_Commands, then calls QueueDocument.Instance.Save
 * once and refreshes the buttons. When directory monitoring is on, it finally reloads monitored
 * items into the queue.
 */
using Converter.XliffEnums;
using Microsoft.Extensions.DependencyInjection;
using SlideConverterManaged;
using SlideConverterManagedInterface;
using SlideIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using static Converter.Command;
using static Converter.XliffEnums.XliffStringLocalizerEnumExtension;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;


namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // checks if output format is licensed
        public bool IsLicenced(Command c)
        {
            // check conversion from remote slide repository
            if (c.InputUtilization == 1 && !m_Licence.ConvertFromCaseManager)
            {
                // When InputUtilization is 1 and the licence lacks ConvertFromCaseManager, the
                // command is refused before any format pair is looked at.
                return false;
            }

            // check conversion to remote slide repository
            if (c.OutputConnection != null)
            {
                // A non-null OutputConnection takes precedence, so the local MRXS check in the
                // else branch is skipped even when OutputFormat is MRXS.
                if (c.OutputConnection.utilization == 1 && !m_Licence.ConvertToCaseManager)
                {
                    // Passing this check does not make the result true; the format switch below
                    // still decides, e.g. DICOM input to a connection with utilization 1 and
                    // ConvertToCaseManager set returns DicomToMrxs.
                    return false;
                }
            }
            else if (c.OutputFormat == SlideFormat.MRXS)
            {
                // check local conversion
                if (!m_Licence.ConvertToLocalMrxs)
                {
                    // The ConvertToLocalMrxs flag gates MRXS output only when there is no output
                    // connection.
                    return false;
                }
            }



            // check license for specific input type
            switch (c.InputFormat)
            {
                // Only MRXS input is licensed per output format: each output maps to its own flag,
                // e.g. MRXS to DICOM returns MrxsToDicom, and any output not listed returns false.
                case SlideFormat.MRXS:
                    {
                        switch (c.OutputFormat)
                        {
                            case SlideFormat.MRXS:
                                return m_Licence.MrxsToMrxs;
                            case SlideFormat.DICOM:
                                return m_Licence.MrxsToDicom;
                            case SlideFormat.ROCHE:
                                return m_Licence.MrxsToRocheTiff;
                            case SlideFormat.TIFF:
                                return m_Licence.MrxsToTiledTiff;
                            case SlideFormat.SVS:
                                return m_Licence.MrxsToAperioTiff;
                            case SlideFormat.ANNOTATION_XML:
                                return m_Licence.MrxsToAnnotationXML;
                            default:
                                return false;
                        }
                    }
                // Every other input is licensed only by its to-MRXS flag and the output format is
                // not looked at here, so DICOM input with TIFF output still returns DicomToMrxs.
                case SlideFormat.DICOM:
                    return m_Licence.DicomToMrxs;
                case SlideFormat.ISYNTAX:
                    return m_Licence.ISyntaxToMrxs;
                case SlideFormat.NDPI:
                    return m_Licence.HamamatsuToMrxs;
                case SlideFormat.SVS:
                    return m_Licence.AperioToMrxs;
                case SlideFormat.OME_TIFF:
                    return m_Licence.OmeTiffToMrxs;
                case SlideFormat.ROCHE:
                    return m_Licence.RocheTiffToMrxs;
                case SlideFormat.TIFF:
                    return m_Licence.TiffToMrxs;
                // All six raster image inputs (JPG, PNG, BMP, JP2, JP2T, JPEGXR) share the single
                // ImageToMrxs flag.
                case SlideFormat.JPG:
                    return m_Licence.ImageToMrxs;
                case SlideFormat.PNG:
                    return m_Licence.ImageToMrxs;
                case SlideFormat.BMP:
                    return m_Licence.ImageToMrxs;
                case SlideFormat.JP2:
                    return m_Licence.ImageToMrxs;
                case SlideFormat.JP2T:
                    return m_Licence.ImageToMrxs;
                case SlideFormat.JPEGXR:
                    return m_Licence.ImageToMrxs;
                case SlideFormat.MICRO_CT: // MicroCT
                    return m_Licence.MicroCtToMrxs;

                // Any input format without a case, such as NOT_IMPLEMENTED, is never licensed.
                default:
                    return false;
            }
        }

        // filters the external slide format files showing in the list
        public void FilterInput(SlideFormat inputformat, string path)
        {
            // Without the format combobox no scan is started, but InitSelectAll at the end still
            // runs.
            if (this.comboboxInputFormat != null)
            {
                // Check the format if right format is available for rendering
                switch (inputformat)
                {
                    // MRXS, DICOM and directory-based OME-TIFF are handled as folder slides: fast
                    // format checking is turned on and focused on that format, and
                    // backgroundWorkerFolder_DoWork receives path, format and the recursion flag.
                    case SlideFormat.MRXS:
                        {
                            m_FormatChecker.FastFormatChecking(true);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.MRXS);

                            // The file list stays hidden behind the spinner while the scan runs.
                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            // The worker is registered in m_listBackgroundWorkers before it
                            // starts, and it is marked as supporting cancellation.
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFolder_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFolder_RunWorkerCompleted);
                            // The DoWork handler receives one object array holding the path, the
                            // format and the recursion flag, in that order.
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, SlideFormat.MRXS, IsRecursive() });
                        }
                        break;
                    case SlideFormat.DICOM:
                        {
                            m_FormatChecker.FastFormatChecking(true);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.DICOM);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFolder_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFolder_RunWorkerCompleted);
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, SlideFormat.DICOM, IsRecursive() });
                        }
                        break;
                    // For file-based formats, fast checking is turned off and the focus is set to
                    // NOT_IMPLEMENTED. backgroundWorkerFile_DoWork is used instead and receives
                    // path, an extension list, a label string and the recursion flag.
                    case SlideFormat.ISYNTAX:
                        {
                            m_FormatChecker.FastFormatChecking(false);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            // The argument order here is path, extension array, label, recursion
                            // flag, which differs from the three-item array used by the folder
                            // worker.
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, isyntax_ext, "isyntax", IsRecursive() });
                        }
                        break;
                    case SlideFormat.NDPI:
                        {
                            m_FormatChecker.FastFormatChecking(false);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, hamamatsu_ext, "hamamatsu", IsRecursive() });
                        }
                        break;

                    case SlideFormat.SVS:
                        {
                            m_FormatChecker.FastFormatChecking(false);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, aperio_ext, "aperio", IsRecursive() });
                        }
                        break;
                    case SlideFormat.OME_TIFF:
                        {
                            // OME-TIFF is scanned either way: as folder slides when
                            // SlideIsDirectory is true, otherwise as single files matched by
                            // tiff_ext.
                            if (SlideIsDirectory)
                            {
                                m_FormatChecker.FastFormatChecking(true);
                                m_FormatChecker.FormatCheckFocus(SlideFormat.OME_TIFF);

                                this.spinnerFiles.Visibility = Visibility.Visible;
                                this.listviewFiles.Visibility = Visibility.Collapsed;

                                BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                                backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                                this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                                backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFolder_DoWork);
                                backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFolder_RunWorkerCompleted);
                                backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, SlideFormat.OME_TIFF, IsRecursive() });
                            }
                            else
                            {
                                m_FormatChecker.FastFormatChecking(false);
                                m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                                this.spinnerFiles.Visibility = Visibility.Visible;
                                this.listviewFiles.Visibility = Visibility.Collapsed;

                                BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                                backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                                backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                                backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                                this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                                // OME-TIFF files and Roche TIFF files use the same tiff_ext list
                                // and differ only in the label passed to the worker.
                                backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, tiff_ext, "ome-tiff", IsRecursive() });
                            }
                        }
                        break;
                    case SlideFormat.ROCHE:
                        {
                            m_FormatChecker.FastFormatChecking(false);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, tiff_ext, "roche tiff", IsRecursive() });
                        }
                        break;
                    // Only JPG among the image formats has a case here and scans with image_ext;
                    // PNG, BMP, JP2, JP2T and JPEGXR reach the default branch.
                    case SlideFormat.JPG: // Philips TIFF
                        {
                            m_FormatChecker.FastFormatChecking(false);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, image_ext, "image", IsRecursive() });
                        }
                        break;
                    case SlideFormat.MICRO_CT: // MicroCT
                        {
                            m_FormatChecker.FastFormatChecking(false);
                            m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);

                            this.spinnerFiles.Visibility = Visibility.Visible;
                            this.listviewFiles.Visibility = Visibility.Collapsed;

                            BackgroundWorker backgroundWorkerFormatCheck = new BackgroundWorker();
                            backgroundWorkerFormatCheck.WorkerSupportsCancellation = true;
                            backgroundWorkerFormatCheck.DoWork += new DoWorkEventHandler(backgroundWorkerFile_DoWork);
                            backgroundWorkerFormatCheck.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerFile_RunWorkerCompleted);
                            this.m_listBackgroundWorkers.Add(backgroundWorkerFormatCheck);
                            backgroundWorkerFormatCheck.RunWorkerAsync(new object[] { path, microct_ext, "microct", IsRecursive() });
                        }
                        break;

                    // No worker is started and the spinner and list visibility are left unchanged.
                    default:
                        break;
                }
            }
            // This runs immediately after the worker is started, not after the scan has finished.
            InitSelectAll();
        }

        // get all subfolders within an folder
        public List<string> getFolders(string inputfolder)
        {
            // Only direct subfolders are read, not nested ones, and only their names are kept, not
            // full paths.
            string startLocation = inputfolder;
            List<string> files = new List<string>(); //Create a list of files..
            try
            {
                // A missing folder, denied access, an invalid path or another IO error returns
                // null rather than an empty list, so callers must handle both.
                string[] directories = Directory.GetDirectories(startLocation);
                foreach (string d in directories)
                {
                    files.Add(System.IO.Path.GetFileName(d).ToString());
                }
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return null;
            }
            catch (System.UnauthorizedAccessException)
            {
                return null;
            }
            catch (System.ArgumentException)
            {
                return null;
            }
            catch (System.IO.IOException)
            {
                return null;
            }

            // Blank names are dropped and duplicates removed; an empty folder yields an empty
            // list.
            files = files.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList();

            return files;
        }

        // get all subfiles within an folder
        public List<string> getFiles(string inputfolder, string[] fileformat)
        {
            string startLocation = inputfolder;
            List<string> files = new List<string>(); //Create a list of files..
            try
            {
                // The entries of fileformat are joined into one regex alternation, e.g. entries
                // "a" and "b" give "a|b". A null array throws ArgumentNullException, which the
                // catch below turns into null.
                var searchPattern = String.Join("|", fileformat);
                // Only the top folder is read. Each full path from Directory.GetFiles is tested
                // case-insensitively, and a match anywhere in the path counts, folder parts
                // included. An empty pattern matches every file.
                var folderFilePaths = Directory.GetFiles(startLocation).Where(s => Regex.IsMatch(s, searchPattern, RegexOptions.IgnoreCase)).ToArray();
                foreach (var remfile in folderFilePaths)
                {
                    // The returned list holds file names only, with the folder part stripped.
                    files.Add(Path.GetFileName(remfile).ToString());
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // Only these three exception types are turned into null; others, such as
                // DirectoryNotFoundException, reach the caller.
                return null;
            }
            catch (System.UnauthorizedAccessException)
            {
                return null;
            }
            catch (System.ArgumentNullException)
            {
                return null;
            }

            // Blank names are dropped and duplicates removed before the names are returned.
            files = files.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList();

            return files;
        }

        // Event for file selection changes in Selected files list
        private void OnUncheckItem(object sender, System.Windows.RoutedEventArgs e)
        {
            // Deselecting any single row clears the select-all checkbox for the file list.
            selectAll.IsChecked = false;
        }

        // Event for alle file selection in Selected files list
        public void onSelectItem(object sender, System.Windows.RoutedEventArgs e)
        {
            // The checkbox is set only when every row is selected; with an empty list both counts
            // are 0, so it becomes checked.
            if (listviewFiles.SelectedItems.Count == listviewFiles.Items.Count)
            {
                selectAll.IsChecked = true;
            }
        }
        
        // Event for selected is checked
        private void listFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The add-with-defaults button needs at least one selected file.
            if (listviewFiles.SelectedItems.Count == 0)
            {
                btnAddSlidesWithDefault.IsEnabled = false;
            }
            else
            {
                btnAddSlidesWithDefault.IsEnabled = true;
            }

            // The select-all checkbox mirrors the selection both ways, so a partial selection
            // unchecks it.
            if (listviewFiles.SelectedItems.Count == listviewFiles.Items.Count)
            {
                selectAll.IsChecked = true;
            }
            else
            {
                selectAll.IsChecked = false;
            }
        }

        // Event handler for select all files when check event is fired
        private void OnSelectAllChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is nullable, and an indeterminate (null) state is treated like unchecked
            // and clears the selection.
            if (selectAll.IsChecked.HasValue && selectAll.IsChecked.Value)
            {
                listviewFiles.SelectAll();
            }
            else
            {
                listviewFiles.UnselectAll();
            }
        }



        // Event for file selection changes
        private void OnUncheckSelectedItem(object sender, System.Windows.RoutedEventArgs e)
        {
            // These three handlers do the same for the queue list, listFilesSelected, and its
            // checkbox checkboxAllSelected.
            checkboxAllSelected.IsChecked = false;
        }

        // Event for alle file selection
        public void onSelectSelectedItem(object sender, System.Windows.RoutedEventArgs e)
        {
            // As with the file list, an empty queue satisfies 0 == 0 and checks the box.
            if (listFilesSelected.SelectedItems.Count == listFilesSelected.Items.Count)
            {
                checkboxAllSelected.IsChecked = true;
            }
        }

        // Event handler for select all queued items when check event is fired
        private void OnSelectAllSelectedChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null IsChecked unselects all queue rows, the same as an unchecked box.
            if (checkboxAllSelected.IsChecked.HasValue && checkboxAllSelected.IsChecked.Value)
            {
                listFilesSelected.SelectAll();
            }
            else
            {
                listFilesSelected.UnselectAll();
            }
        }

        // Properties callback
        private void btnProperties_Click(object sender, RoutedEventArgs e)
        {

            // This stays an empty FolderData unless the server-output branch replaces it.
            FolderData localOutputFolder = new FolderData();

            // One branch is chosen by whichever output checkbox is checked first in this order; if
            // none is checked, no dialog opens.
            if (chbxLocalOutput.IsChecked == true)
            {
                string localOutputfolder = CorrectPath(txtOutputFolder.Text);

                // Local output passes the corrected folder string and no FolderData, while the
                // server branch below passes it the other way round.
                Switches FormatWindow = new Switches(Switches.SettingsSource.ManualSettings, m_Licence, null, SlideFormat.NOT_IMPLEMENTED, null, localOutputfolder, GetOutputFormat());
                FormatWindow.Owner = this;
                this.Opacity = 0.5;
                // Settings are read back only when ShowDialog returns false, which is also what a
                // WPF window closed without setting DialogResult returns.
                if (FormatWindow.ShowDialog() == false)
                {
                    if (listFilesSelected.Items.Count > 0) { btnDeleteAll.IsEnabled = true; }
                    this.Opacity = 1;
                    // The output format is applied before the visibility updates, because those
                    // updates follow the format just set.
                    SetOutputFormat(FormatWindow.SelectedOutputFormat);
                    HandleOutputServerControlsVisibility();
                    HandleAnonymizeSlideCheckboxVisibilityState();
                }
            } else if (chbxServerOutput.IsChecked == true)
            {
                // The server branch gives the dialog the currently selected server folder instead
                // of a local path.
                localOutputFolder = m_SelectedServerOutputFolder;
                Switches FormatWindow = new Switches(Switches.SettingsSource.ManualSettings, m_Licence, null, SlideFormat.NOT_IMPLEMENTED, localOutputFolder, null, GetOutputFormat());
                FormatWindow.Owner = this;
                this.Opacity = 0.5;
                if (FormatWindow.ShowDialog() == false)
                {
                    if (listFilesSelected.Items.Count > 0) { btnDeleteAll.IsEnabled = true; }
                    this.Opacity = 1;
                    SetOutputFormat(FormatWindow.SelectedOutputFormat);
                    HandleOutputServerControlsVisibility();
                    HandleAnonymizeSlideCheckboxVisibilityState();
                }
            }
            else if (chbxDicomServerOutput.IsChecked == true || chbxDicomServerOutputStowRS.IsChecked == true)
            {
                // Either DICOM server checkbox opens the dialog with the same arguments as local
                // output, using the local folder text.
                string localOutputfolder = CorrectPath(txtOutputFolder.Text);

                Switches FormatWindow = new Switches(Switches.SettingsSource.ManualSettings, m_Licence, null, SlideFormat.NOT_IMPLEMENTED, null, localOutputfolder, GetOutputFormat());
                FormatWindow.Owner = this;
                this.Opacity = 0.5;
                if (FormatWindow.ShowDialog() == false)
                {
                    if (listFilesSelected.Items.Count > 0) { btnDeleteAll.IsEnabled = true; }
                    this.Opacity = 1;
                    SetOutputFormat(FormatWindow.SelectedOutputFormat);
                    HandleOutputServerControlsVisibility();
                    HandleAnonymizeSlideCheckboxVisibilityState();
                }
            }
        }

        // Delete selected entries
        private void btnDeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            if (listFilesSelected.SelectedItems.Count > 0)
            {
                // Deletions are collected first and applied in a second loop, so the selection
                // being enumerated does not change inside the loop.
                List<Command> toDelete = new List<Command>();

                // An InvalidOperationException anywhere in this block is caught and ignored.
                // Removals done before it stay, and later steps such as Save are skipped.
                try
                {
                    foreach (var item in listFilesSelected.SelectedItems)
                    {
                        var command = (Command)item;
                        // Only commands in one of these seven states are removed; others, such as
                        // InProgress or Stopping, stay selected in the queue.
                        if(command.Status == ConvertStatus.NotStarted || command.Status == ConvertStatus.Finished || command.Status == ConvertStatus.Error ||
                            command.Status == ConvertStatus.Stopped || command.Status == ConvertStatus.Warning || command.Status == ConvertStatus.NotConnected || command.Status == ConvertStatus.MissingInput)
                            toDelete.Add(command);
                    }

                    foreach (Command del in toDelete)
                    {
                        
                        // Each command's queue node is deleted before it leaves m_Commands, and
                        // the queue document is saved once after all removals.
                        del.DeleteQueueNode();
                        m_Commands.Remove(del);
                    }
                    QueueDocument.Instance.Save();
                    checkboxAllSelected.IsChecked = false;
                    // The counts are checked after removal, so the delete-all controls are
                    // disabled only once the queue is empty.
                    if (listFilesSelected.Items.Count == 0)
                    {
                        btnDeleteAll.IsEnabled = false;
                        checkboxAllSelected.IsEnabled = false;
                    }

                    InitBtnDeleteFinished();

                    // With directory monitoring on, freeing queue slots is followed by loading
                    // newly monitored items.
                    if(Converter.Properties.Settings.Default.DirectoryMonitoring)
                        LoadNewDirMonitorItemsToQueue();

                }
                catch (System.InvalidOperationException)
                { }
            }
            else if(listFilesSelected.SelectedItems.Count == 0)
            {
                // Clicking with nothing selected shows an OK-only dialog instead of deleting.
                new ConfirmWindow(ConfirmWindow.DialogType.eOk, App.ResourceLocalizer.GetString(RESOURCES.labelConvertStatusError), App.ResourceLocalizer.GetString(RESOURCES.labelNoFilesSelected)) { Owner = this }.ShowDialog();
            }
        }

        // Delete all entries
        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            List<Command> toDelete = new List<Command>();
            try
            {
                foreach (var item in listFilesSelected.Items)
                {
                    Command command = (Command)item;
                    // Delete-all removes every command except those InProgress or Stopping, so it
                    // covers more states than delete-selected.
                    if(command.Status != ConvertStatus.InProgress && command.Status != ConvertStatus.Stopping)
                    {
                        // The command's slide and server-folder references are cleared before it
                        // is removed from the queue.
                        command.InputSlide = null;
                        command.OutputSlide = null;
                        command.OutputServerFolder = null;

                        toDelete.Add(command);
                        command = null;
                    }
                }

                foreach (Command del in toDelete)
                {

                    del.DeleteQueueNode();
                    m_Commands.Remove(del);
                }
                QueueDocument.Instance.Save();
                // The checkbox and button are reset only if the queue is now empty; running
                // commands keep it non-empty.
                if (listFilesSelected.Items.Count == 0)
                {
                    checkboxAllSelected.IsChecked = false;
                    checkboxAllSelected.IsEnabled = false;
                    btnDeleteAll.IsEnabled = false;
                }

                // The delete-finished button state is recomputed after the queue changes.
                InitBtnDeleteFinished();

                if(Converter.Properties.Settings.Default.DirectoryMonitoring)
                    LoadNewDirMonitorItemsToQueue();

            }
            catch (System.InvalidOperationException)
            { }
        }

        // Delete all finished entries
        private void btnDeleteAllFinished_Click(object sender, RoutedEventArgs e)
        {
            List<Command> toDelete = new List<Command>();
            try
            {
                foreach (var item in listFilesSelected.Items)
                {
                    Command command = (Command)item;
                    // Only commands whose status is Finished are removed; errors, warnings and
                    // stopped items remain.
                    if (command.Status == ConvertStatus.Finished)
                    {
                        command.InputSlide = null;
                        command.OutputSlide = null;
                        command.OutputServerFolder = null;

                        toDelete.Add(command);
                        command = null;
                    }
                }

                foreach (Command del in toDelete)
                {

                    del.DeleteQueueNode();
                    m_Commands.Remove(del);
                }
                QueueDocument.Instance.Save();
                if (listFilesSelected.Items.Count == 0)
                {
                    checkboxAllSelected.IsChecked = false;
                    checkboxAllSelected.IsEnabled = false;
                    btnDeleteAll.IsEnabled = false;
                }

                // Unlike the other delete handlers, this one also re-initialises the delete button
                // before updating delete-finished.
                InitDeleteButton();
                InitBtnDeleteFinished();

                if(Converter.Properties.Settings.Default.DirectoryMonitoring)
                    LoadNewDirMonitorItemsToQueue();
            }
            catch (System.InvalidOperationException)
            { }
        }
    }
}
