/*
 * Handles the main window's queue editing, the format drop-downs and the source tree. When a
 * queued conversion is edited through the Switches dialog, a new Command is built from it and put
 * in its place in m_Commands, its queue node is rebuilt and saved, and conversion is restarted.
 * Other handlers switch the input tree between the file system and a server, restore the
 * previously selected server folder on a BackgroundWorker, and show or hide output options by
 * input format, output format and licence. The last chosen formats are saved to user settings.
 */
using Converter.XliffEnums;
using SlideConverterManagedInterface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;
namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void btnEditSelected(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter carries the command ID as text. Int32.Parse throws if
            // it is not an integer, and First throws if no command in m_Commands has that ID.
            int iMyID = Int32.Parse((sender as Button).CommandParameter.ToString());
            Command selected_command = m_Commands.Where(t => t.ID == iMyID).First();
            m_bIsEdit = true;

            // The dialog gets the command both through EditCommand and through m_cmdEdit, and
            // every edited value below is read back from switches.m_cmdEdit after the dialog
            // closes.
            Switches switches = new Switches(Switches.SettingsSource.Command, m_Licence, selected_command);
            switches.Owner = this;
            switches.EditCommand(selected_command);
            switches.m_cmdEdit = selected_command;
            bool? bOK = switches.ShowDialog();
            // Both a null result and a true result return here, so the rebuild below runs only for
            // a false result. Even then it runs only when the dialog reports m_bChanged.
            if (!bOK.HasValue) return;
            if (bOK == true)
                return;
            if (switches.m_bChanged)
            {
                // A fresh Command is filled in rather than the selected one being changed. The
                // input side (ID, slide, format, type, folder flag and queue node) is carried over
                // unchanged, and the output side comes from the dialog.
                Command c_new = new Command();
                c_new.ID = selected_command.ID;
                c_new.InputSlide = selected_command.InputSlide;
                c_new.InputFormat = selected_command.InputFormat;
                c_new.InputType = selected_command.InputType;
                c_new.isFolderAdd = selected_command.isFolderAdd;
                c_new.QueueNode = selected_command.QueueNode;
                string annotationName = string.Empty;
                // annotationName stays empty unless the slide has annotation data. It is run
                // through ReplaceInvalidCharacters first, and the same cleaned name is reused by
                // the local and server branches below.
                if ((c_new.InputSlide.annotationdata != null))
                {
                    annotationName = c_new.InputSlide.annotationdata.annotationname;
                    ReplaceInvalidCharacters(ref annotationName);
                    if (!annotationName.Equals(string.Empty))
                    {
                        c_new.OutputFile = c_new.OutputFile + " - " + annotationName;
                    }
                }
                //Output is file
                if (switches.m_cmdEdit.OutputType == FileType.FT_LOCAL)
                {
                    // A server input path uses '/' and any other path uses '\'. For example,
                    // "cases/2/s1.svs" from a server gives "s1.svs". With no separator,
                    // LastIndexOf returns -1, so the whole path is kept.
                    string sep = switches.m_cmdEdit.InputType == FileType.FT_CC_SERVER ? "/" : "\\";
                    string foldername = switches.m_cmdEdit.OutputFolder;
                    string filename = selected_command.InputSlide.path.Substring(selected_command.InputSlide.path.LastIndexOf(sep) + 1);
                    ReplaceInvalidCharacters(ref filename);
                    string sfullfilename = Path.Combine(foldername, filename);

                    c_new.OutputFolder = foldername;
                    // Converting a non-MRXS slide to MRXS drops the extension and adds no new one.
                    // For example, folder "C:\out", file "s1.svs" and annotation "A" give
                    // "C:\out\s1 - A".
                    if ((c_new.InputFormat != SlideFormat.MRXS) && (switches.m_cmdEdit.OutputFormat == SlideFormat.MRXS))
                    {
                        filename = Path.GetFileNameWithoutExtension(filename);
                        if ((c_new.InputSlide.annotationdata != null))
                        {
                            filename = filename + " - " + annotationName;
                        }
                        c_new.OutputFile = (Path.Combine(foldername, filename));
                    }
                    else
                    {
                        // In this branch the original extension stays in the name. "C:\out\s1.svs"
                        // with annotation "A" becomes "C:\out\s1.svs - A" plus whatever
                        // SetOutputExtension returns for the output format.
                        if ((c_new.InputSlide.annotationdata != null))
                        {
                            c_new.OutputFile = sfullfilename + " - " + annotationName + SetOutputExtension(switches.m_cmdEdit.OutputFormat);
                        }
                        else
                        {
                            // A command added as a folder gets no extension here. It is marked
                            // with "[...]" only after ResolveOutput, further down.
                            if (c_new.isFolderAdd)
                            {
                                c_new.OutputFile = sfullfilename;
                            }
                            else
                            {
                                c_new.OutputFile = sfullfilename + SetOutputExtension(switches.m_cmdEdit.OutputFormat);
                            }
                        }
                    }

                    // A command that ended in error is put back to Queued so that it runs again
                    // with its new settings. Any other status, including a finished one, is kept
                    // together with its matching progress text.
                    if (selected_command.Status == ConvertStatus.Error)
                    {
                        c_new.Status = ConvertStatus.Queued;
                        c_new.ProgressText = App.returnStatusText(ConvertStatus.Queued);
                    }
                    else
                    {
                        c_new.Status = selected_command.Status;
                        c_new.ProgressText = App.returnStatusText(selected_command.Status);
                    }

                }
                else if (switches.m_cmdEdit.OutputType == FileType.FT_CC_SERVER)
                {
                    c_new.OutputServerFolder = switches.m_cmdEdit.OutputServerFolder;
                    c_new.OutputServerPath = switches.m_cmdEdit.OutputServerPath;

                    // Type 0 means a manually chosen server folder. The output is the server path,
                    // "/", and the slide name without its extension, plus " - " and the annotation
                    // name when there is one. For example, "/lab/out" and "s1.svs" give
                    // "/lab/out/s1".
                    if (switches.m_cmdEdit.OutputServerFolderType == 0) //Not Automatic
                    {
                        c_new.OutputFile = switches.m_cmdEdit.OutputServerPath + "/" + Path.GetFileNameWithoutExtension(selected_command.InputSlide.name);
                        if ((c_new.InputSlide.annotationdata != null))
                        {
                            if (!annotationName.Equals(string.Empty))
                            {
                                c_new.OutputFile = c_new.OutputFile + " - " + annotationName;
                            }
                        }
                    }
                    else //Automatic
                    {
                        // In automatic placement no file name is built. The output text is the
                        // server folder path followed by the localized auto-placement label in
                        // square brackets.
                        c_new.OutputFile = switches.m_cmdEdit.OutputServerFolder.serverpath + " [" + App.ResourceLocalizer.GetString(RESOURCES.labelPropertyBarcodeAutoPlacement) + "]";
                    }

                    c_new.OutputFolder = switches.m_cmdEdit.OutputServerPath;
                    c_new.OutputServerFolderType = switches.m_cmdEdit.OutputServerFolderType;
                    c_new.OutputBarcodeSource = switches.m_cmdEdit.OutputBarcodeSource;
                    if (selected_command.Status == ConvertStatus.Error)
                    {
                        c_new.Status = ConvertStatus.Queued;
                        c_new.ProgressText = App.returnStatusText(ConvertStatus.Queued);
                    }
                    else if (selected_command.Status == ConvertStatus.NotConnected)
                    {
                        if (switches.IsConnectedWithCurrentSettings())
                        {
                            c_new.Status = ConvertStatus.Queued;
                            c_new.ProgressText = App.returnStatusText(ConvertStatus.Queued);
                        }
                        else
                        {
                            c_new.Status = ConvertStatus.NotConnected;
                            c_new.ProgressText = App.returnStatusText(ConvertStatus.NotConnected);
                        }
                    }
                    else
                    {
                        c_new.Status = selected_command.Status;
                        c_new.ProgressText = App.returnStatusText(selected_command.Status);
                    }

                }
                else if ((switches.m_cmdEdit.OutputType == FileType.FT_DICOM_SERVER) || (switches.m_cmdEdit.OutputType == FileType.FT_DICOM_SERVER_STOWRS))
                {
                    if (selected_command.Status == ConvertStatus.Error)
                    {
                        c_new.Status = ConvertStatus.Queued;
                        c_new.ProgressText = App.returnStatusText(ConvertStatus.Queued);
                    }
                    else
                    {
                        c_new.Status = selected_command.Status;
                        c_new.ProgressText = App.returnStatusText(selected_command.Status);
                    }
                }

                // Output type, format, connection and every switch value are copied from the
                // edited command, while Progress is kept from the old one. finishedsuccess is
                // cleared so the rebuilt command does not count as finished.
                c_new.OutputType = switches.m_cmdEdit.OutputType;
                c_new.OutputFormat = switches.m_cmdEdit.OutputFormat;
                c_new.OutputConnection = switches.m_cmdEdit.OutputConnection;
                c_new.Progress = selected_command.Progress;
                c_new.finishedsuccess = false;
                c_new.swTiffCompressionChange = switches.m_cmdEdit.swTiffCompressionChange;
                c_new.swTiffCompressionRate = switches.m_cmdEdit.swTiffCompressionRate;
                c_new.swTiffCompressionType = switches.m_cmdEdit.swTiffCompressionType;
                c_new.swTiledTiffCompressionType = switches.m_cmdEdit.swTiledTiffCompressionType;
                c_new.swTiledTiffCompressionRate = switches.m_cmdEdit.swTiledTiffCompressionRate;
                c_new.swTiledTiffColor = switches.m_cmdEdit.swTiledTiffColor;
                c_new.swTiledTiffFileGeneration = switches.m_cmdEdit.swTiledTiffFileGeneration;
                c_new.swTiffType = switches.m_cmdEdit.swTiffType;
                c_new.swTiffZeroBasedIndex = switches.m_cmdEdit.swTiffZeroBasedIndex;
                c_new.swNonTiledTiffOutput = switches.m_cmdEdit.swNonTiledTiffOutput;
                c_new.swNonTiledTiffAutoSelectZoomLevel = switches.m_cmdEdit.swNonTiledTiffAutoSelectZoomLevel; ;
                c_new.swHamaBrightness = switches.m_cmdEdit.swHamaBrightness;
                c_new.swHamaContrast = switches.m_cmdEdit.swHamaContrast;
                c_new.swHamaGamma = switches.m_cmdEdit.swHamaGamma;
                c_new.swOutputTileSize = switches.m_cmdEdit.swOutputTileSize;
                c_new.swMaxNumberOfTransferredAnnotations = switches.m_cmdEdit.swMaxNumberOfTransferredAnnotations;
                c_new.swRotate = switches.m_cmdEdit.swRotate;
                c_new.swTransferOnly = switches.m_cmdEdit.swTransferOnly;
                c_new.swExtendedFocusOnly = switches.m_cmdEdit.swExtendedFocusOnly;
                c_new.swActionForInputSlideOfFinishedConversions = switches.m_cmdEdit.swActionForInputSlideOfFinishedConversions;
                c_new.swActionForInputSlideOfWarningConversions = switches.m_cmdEdit.swActionForInputSlideOfWarningConversions;
                c_new.swActionForInputSlideOfFailedConversions = switches.m_cmdEdit.swActionForInputSlideOfFailedConversions;
                c_new.swFinishedMoveFolder = switches.m_cmdEdit.swFinishedMoveFolder;
                c_new.swWarningMoveFolder = switches.m_cmdEdit.swWarningMoveFolder;
                c_new.swFailedMoveFolder = switches.m_cmdEdit.swFailedMoveFolder;
                c_new.swDicomMaxFrame = switches.m_cmdEdit.swDicomMaxFrame;
                c_new.swDicomBasicOffset = switches.m_cmdEdit.swDicomBasicOffset;
                c_new.swDicomUseExtendedOffsetTable = switches.m_cmdEdit.swDicomUseExtendedOffsetTable;
                c_new.swDicomConvertAnnotations = switches.m_cmdEdit.swDicomConvertAnnotations;
                c_new.swDicomDepthAcc = switches.m_cmdEdit.swDicomDepthAcc;
                c_new.swDicomOpticalRef = switches.m_cmdEdit.swDicomOpticalRef;
                c_new.swDicomPixelAcc = switches.m_cmdEdit.swDicomPixelAcc;
                c_new.swDicomPlanePos = switches.m_cmdEdit.swDicomPlanePos;
                c_new.swDicomTilePool = switches.m_cmdEdit.swDicomTilePool;
                c_new.swDicomXYAcc = switches.m_cmdEdit.swDicomXYAcc;
                c_new.swDicomHostName = switches.m_cmdEdit.swDicomHostName;
                c_new.swDicomScpAet = switches.m_cmdEdit.swDicomScpAet; ;
                c_new.swDicomScpAec = switches.m_cmdEdit.swDicomScpAec; ;
                c_new.swDicomScpTcpIpPort = switches.m_cmdEdit.swDicomScpTcpIpPort;
                c_new.swDicomSendingThreadLimit = switches.m_cmdEdit.swDicomSendingThreadLimit;
                c_new.swDicomPerformHardStop = switches.m_cmdEdit.swDicomPerformHardStop;
                c_new.swDicomSubtype = switches.m_cmdEdit.swDicomSubtype;
                c_new.swDicomStowRsURL = switches.m_cmdEdit.swDicomStowRsURL;
                c_new.swDicomStowRsUserName = switches.m_cmdEdit.swDicomStowRsUserName;
                c_new.swDicomStowRsPassword = switches.m_cmdEdit.swDicomStowRsPassword;
                c_new.swDicomStowRsSendingThreadLimit = switches.m_cmdEdit.swDicomStowRsSendingThreadLimit;
                c_new.swDicomStowRsPerformHardStop = switches.m_cmdEdit.swDicomStowRsPerformHardStop;
                c_new.swDicomStowRsTimeoutInSeconds = switches.m_cmdEdit.swDicomStowRsTimeoutInSeconds;
                c_new.swXResolution = switches.m_cmdEdit.swXResolution;
                c_new.swYResolution = switches.m_cmdEdit.swYResolution;
                c_new.swArchiveAnnotations = switches.m_cmdEdit.swArchiveAnnotations;
                c_new.swExportAnnotationMetadata = switches.m_cmdEdit.swExportAnnotationMetadata;
                c_new.swBarcodeParseRegex = switches.m_cmdEdit.swBarcodeParseRegex;
                c_new.swZoomlevelResolution = switches.m_cmdEdit.swZoomlevelResolution;
                c_new.swCopyOrganStaining = switches.m_cmdEdit.swCopyOrganStaining;
                c_new.swChangeOutputCompression = switches.m_cmdEdit.swChangeOutputCompression;
                c_new.swSelectedOutputCompressionType = switches.m_cmdEdit.swSelectedOutputCompressionType;
                c_new.swSelectedOutputCompressionFactor = switches.m_cmdEdit.swSelectedOutputCompressionFactor;
                c_new.swAnonymizeSlide = switches.m_cmdEdit.swAnonymizeSlide;
                c_new.SendDicomSeriesUID = switches.m_cmdEdit.SendDicomSeriesUID;

                c_new.ListInputSlideFilesToHandle = switches.m_cmdEdit.ListInputSlideFilesToHandle;
                c_new.swVolumeSlicingDirection = switches.m_cmdEdit.swVolumeSlicingDirection;
                c_new.swVolumeBinning = switches.m_cmdEdit.swVolumeBinning;
                c_new.swCTDicomMaxFrameCountPerInstance = switches.m_cmdEdit.swCTDicomMaxFrameCountPerInstance;
                c_new.swCTDicomOverrideDefaultMaxFrameCountPerInstance = switches.m_cmdEdit.swCTDicomOverrideDefaultMaxFrameCountPerInstance;

                // ResolveOutput runs once all output fields are set. isFolderAdd is taken from the
                // dialog only after it, and "[...]" is appended to whatever OutputFile it leaves.
                App.ResolveOutput(c_new, SlideIsDirectory);
                c_new.isFolderAdd = switches.m_cmdEdit.isFolderAdd;
                if (c_new.isFolderAdd)
                {
                    c_new.OutputFile += "[...]";
                    c_new.InputServerFolder = switches.m_cmdEdit.InputServerFolder;
                }
                // Removing and re-inserting at the same index keeps the edited command at its old
                // position in the list. The index is always valid, because the command was found
                // in m_Commands above.
                int index = m_Commands.IndexOf(selected_command);
                m_Commands.Remove(selected_command);
                m_Commands.Insert(index, c_new);
                RefreshSwitchDelete(c_new);

                // The queue document is saved only when BuildQueueNode reports success, so a
                // failed build leaves the saved queue unchanged.
                if (c_new.BuildQueueNode())
                {
                    QueueDocument.Instance.Save();
                }


                // The default collection view is refreshed explicitly only when the edited command
                // sits first in the list.
                if (index == 0)
                {
                    CollectionViewSource.GetDefaultView(m_Commands).Refresh();
                }

                // Conversion is restarted after every applied edit, which picks up commands that
                // were just requeued.
                StartConversion();
            }
        }

        /// <summary>
        /// Add command as external from API
        /// </summary>
        /// <param name="c"></param>
        public void AddExternalCommand(Command c)
        {
            // A null command is ignored. A command that fails IsLicenced is dropped silently: it
            // is neither queued nor added.
            if (c == null)
                return;

            if (IsLicenced(c))
            {
                // The node is only appended to the in-memory "queue" element. Unlike the edit
                // path, nothing here calls Save.
                if (c.BuildQueueNode())
                {
                    QueueDocument.Instance.Document.Element("queue").Add(c.QueueNode);
                }

                // Commands from the TMA caller clear m_bStopAll, so a stop-all issued earlier does
                // not block them.
                if (c.InputSlide.caller == CallerApp.TMA)
                {
                    m_bStopAll = false;
                }

                AddCommand(c);

                OrderNumber++;

                // The delete-all button is only enabled here, never disabled. The select-all
                // checkbox follows whether the queue list has any items.
                if (listFilesSelected.Items.Count > 0)
                {
                    btnDeleteAll.IsEnabled = true;
                    checkboxAllSelected.IsEnabled = true;
                }
                else
                {
                    checkboxAllSelected.IsEnabled = false;
                }
            }
        }

        private void RefreshTree()
        {
            //View at file system
            if (btnSource.IsChecked == false)
            {
                treeviewInputFolder.Items.Clear();
                ClearListView();
                InitSelectAll();

                m_TreeClass.initDrives(treeviewInputFolder);
                SelectFolder(Properties.Settings.Default.LastFolder);
            }
            //View at server
            if (btnSource.IsChecked == true && loader.Visibility != Visibility.Visible)
            {
                loader.Visibility = Visibility.Visible;
                treeviewServerFolder.IsEnabled = false;
                treeviewServerFolder.Opacity = 0.2;
                menuToolbar.IsEnabled = false;
                borderList.IsEnabled = false;
                borderList.Opacity = 0.2;
                selectedserverfolderbeforerefresh = selectedserverfolder;
                ClearListView();
                InitSelectAll();

                m_bIsManualExpand = false;
                m_ServerTree.refreshserver();
            }
        }

        public void SelectServerFolderPath(FolderData root)
        {
            m_bIsManualExpand = false;

            // m_bIsManualExpand is cleared just above, so this block runs on every call. The
            // stored folder is copied into a local before the worker starts, and both it and the
            // new root are passed as the worker argument.
            if (!m_bIsManualExpand)
            {
                var selectedserverfolderbeforerefresh = MainWindow.selectedserverfolderbeforerefresh;
                loader.Visibility = Visibility.Visible;
                treeviewServerFolder.IsEnabled = false;
                treeviewServerFolder.Opacity = 0.2;
                menuToolbar.IsEnabled = false;
                borderList.IsEnabled = false;
                borderList.Opacity = 0.2;

                BackgroundWorker m_SelectServerFolderWorker = new BackgroundWorker();
                m_SelectServerFolderWorker.DoWork += new DoWorkEventHandler(bw_selectServerFolder_DoWork);
                m_SelectServerFolderWorker.RunWorkerCompleted += new
                RunWorkerCompletedEventHandler(bw_selectServerFolder_RunWorkerCompleted);
                object[] d = { selectedserverfolderbeforerefresh, root };

                m_SelectServerFolderWorker.RunWorkerAsync(d);
            }
        }


        private void bw_selectServerFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Manual expansion is allowed again once the restored path has been applied.
            m_bIsManualExpand = true;
            FolderData result = e.Result as FolderData;
            InitSelectAll();

            // If the login has been lost, the tree and list are cleared and switchserver is called
            // instead of selecting anything. If DoWork set no result (no folder was stored),
            // nothing is selected.
            if (m_ServerTree.IsLoggedIn)
            {
                if (result != null)
                {
                    selectedserverfolder = result;
                    //Used in Convert to determine whether we have Read and or write access
                    if (result.write == 0)
                    {
                        radioNoActionForInput.IsChecked = true;
                        containerActionForInputSlide.IsEnabled = false;
                    }
                    else
                    {
                        this.UpdateActionForInputSlideEnabledState();
                    }

                    result.IsSelected = true;

                    selectedFolder(result);
                }
            }
            else
            {
                treeviewServerFolder.Items.Clear();
                ClearListView();
                InitSelectAll();

                m_ServerTree.switchserver();
            }
        }

        private void bw_selectServerFolder_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the two-element array built in SelectServerFolderPath: first the
            // folder selected before the refresh, then the new root.
            FolderData takenselectedfolder = (e.Argument as object[])[0] as FolderData;
            FolderData root = (e.Argument as object[])[1] as FolderData;

            m_bIsManualExpand = false;
            if (takenselectedfolder != null)
            {
                List<FolderData> treepathreversed = new List<FolderData>();

                // The parent chain is walked up to the folder whose id is "ROOTFOLDERGUID", and
                // the root itself is not collected. Reversing gives the path from the top down.
                // For example, C under B under A under the root is collected as C, B, A and walked
                // as A, B, C.
                while (takenselectedfolder.id != "ROOTFOLDERGUID")
                {
                    treepathreversed.Add(takenselectedfolder);
                    takenselectedfolder = takenselectedfolder.parent;
                }

                //Reverse list
                treepathreversed.Reverse();
                var treepath = treepathreversed.ToArray();

                FolderData rr = root;

                // The root's subfolders are reloaded from the server, because the objects in the
                // stored path belong to the tree from before the refresh. Matching is by id, not
                // by reference.
                rr.Items = m_ServerTree.Subfolders(root, root.id);

                //Expand
                foreach (FolderData f in treepath)
                {
                    // Each folder on the path is looked up among the current level's fresh items
                    // by id. A match is expanded, its subfolders are loaded and marked as loaded,
                    // and the walk moves down one level. When nothing matches, the walk stays at
                    // the same level.
                    if (rr.Items.Count(x => x.id == f.id) > 0)
                    {
                        var ff = rr.Items.ToList().Where(x => x.id == f.id).First();
                        if (ff != null)
                        {
                            ff.IsExpanded = true;
                            ObservableCollection<FolderData> collF = m_ServerTree.Subfolders(ff, ff.id);
                            ff.Items = collF;
                            ff.folderloaded = true;
                        }
                        rr = ff;
                    }
                }

                // The result is the deepest folder that was found again, or the root itself when
                // none of the path could be matched.
                e.Result = rr;
            }
        }

        private void btnRefreshTree_Click(object sender, RoutedEventArgs e)
        {
            RefreshTree();
        }



        private void comboboxInputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The new format comes from the Name of the ComboBoxItem just selected. The output
            // format is read before any change below, so the reset at the end compares against the
            // output that was chosen before this switch.
            SlideFormat inputFormat = InputDropdownStringToFormat((e.AddedItems[0] as ComboBoxItem).Name);
            SlideFormat outputFormat = GetOutputFormat();

            ClearListView();

            CancelRecursiveSearch();

            // The visible file list is cleared and any recursive search is cancelled. The current
            // folder is then filtered again for the new input format, but only when a folder is
            // selected.
            if (SelectedItemFullPath != null && SelectedItemFullPath != string.Empty)
            {
                FilterInput(inputFormat, SelectedItemFullPath);
            }

            if (msgCaseViewerInput.Visibility == Visibility.Visible)
            {
                btnSource.IsChecked = false;
            }

            listviewFiles.Items.Refresh();

            InitSelectAll();

            // MRXS input offers DICOM output, enabled only by the MrxsToDicom licence. If DICOM
            // was already selected without that licence, the selection falls back to MRXS output.
            if (inputFormat == SlideFormat.MRXS)
            {
                outDicom.Visibility = Visibility.Visible;
                if (m_Licence.MrxsToDicom)
                {
                    outDicom.IsEnabled = true;
                }
                else
                {
                    outDicom.IsEnabled = false;
                    if (outDicom.IsSelected)
                    {
                        comboboxOutputFormat.SelectedItem = outMrxs;
                    }
                }

                outAperio.Visibility = Visibility.Visible;
                outRoche.Visibility = Visibility.Visible;
                outTiledTiff.Visibility = Visibility.Visible;
                outAnnotationXML.Visibility = Visibility.Visible;
            }
            else if (inputFormat == SlideFormat.MICRO_CT)
            {
                outDicom.Visibility = Visibility.Visible;
                if (m_Licence.MicroCtToDicom)
                {
                    outDicom.IsEnabled = true;
                }
                else
                {
                    outDicom.IsEnabled = false;
                }

                outAperio.Visibility = Visibility.Collapsed;
                outRoche.Visibility = Visibility.Collapsed;
                outTiledTiff.Visibility = Visibility.Collapsed;
                outAnnotationXML.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Other input formats hide DICOM and the other extra outputs, and they always use
                // the slide name as the barcode.
                outDicom.Visibility = Visibility.Collapsed;

                outAperio.Visibility = Visibility.Collapsed;
                outRoche.Visibility = Visibility.Collapsed;
                outTiledTiff.Visibility = Visibility.Collapsed;
                outAnnotationXML.Visibility = Visibility.Collapsed;
                checkboxUseSlideNameAsBarcode.IsChecked = true;
            }
            btnProperties.IsEnabled = true;

            this.HandleOutputServerControlsVisibility();
            this.HandleAnonymizeSlideCheckboxVisibilityState();
            this.UpdateActionForInputSlideEnabledState();

            // Only MRXS and DICOM input let the user choose the slide-name barcode, and even then
            // not while anonymizing. All other inputs lock it to checked.
            if (((inputFormat == SlideFormat.MRXS) || (inputFormat == SlideFormat.DICOM)))
            {
                if ((bool)this.checkboxAnonymizeSlide.IsChecked)
                {
                    checkboxUseSlideNameAsBarcode.IsEnabled = false;
                }
                else
                {
                    checkboxUseSlideNameAsBarcode.IsEnabled = true;
                }
            }
            else
            {
                checkboxUseSlideNameAsBarcode.IsEnabled = false;
                checkboxUseSlideNameAsBarcode.IsChecked = true;
            }
            btnProperties.Visibility = Visibility.Visible;

            //Select last used input format
            Properties.Settings.Default.PreferredInputFormat = (int)inputFormat;
            Properties.Settings.Default.Save();

            //Reset to first output
            if (!(((inputFormat == SlideFormat.MRXS) || (inputFormat == SlideFormat.MICRO_CT)) && (outputFormat == SlideFormat.DICOM)))
                comboboxOutputFormat.SelectedIndex = 0;
        }

        private void comboboxOutputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SlideFormat outputFormat = OutputDropdownStringToFormat((e.AddedItems[0] as ComboBoxItem).Name);

            // MRXS output can go to a server folder. Without the ConvertToLocalMrxs licence, the
            // local folder is hidden and server output is forced. With the licence, a DICOM
            // destination that was ticked is switched to local output.
            if (outputFormat == SlideFormat.MRXS)
            {
                containerOutputServerFolder.Visibility = Visibility.Visible;
                containerOutputDicomServer.Visibility = Visibility.Collapsed;
                containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;

                btnProperties.Visibility = Visibility.Visible;

                if (m_Licence.ConvertToLocalMrxs)
                {
                    if (((bool)chbxDicomServerOutput.IsChecked) || ((bool)chbxDicomServerOutputStowRS.IsChecked))
                    {
                        chbxLocalOutput.IsChecked = true;
                    }
                }
                else
                {
                    containerOutputFolder.Visibility = Visibility.Collapsed;
                    chbxServerOutput.IsChecked = true;
                }
            }
            else if (outputFormat == SlideFormat.DICOM)
            {
                containerOutputFolder.Visibility = Visibility.Visible;
                containerOutputServerFolder.Visibility = Visibility.Collapsed;

                if (GetInputFormat() == SlideFormat.MICRO_CT)
                {
                    containerOutputDicomServer.Visibility = Visibility.Collapsed;
                    containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;
                }
                else
                {
                    containerOutputDicomServer.Visibility = Visibility.Visible;
                    containerOutputDicomServerStowRS.Visibility = Visibility.Visible;
                }

                checkboxAnonymizeSlide.IsEnabled = true;

                btnProperties.Visibility = Visibility.Visible;

                if ((bool)chbxServerOutput.IsChecked)
                {
                    chbxLocalOutput.IsChecked = true;
                }

            }
            else if (outputFormat == SlideFormat.ANNOTATION_XML)
            {
                containerOutputFolder.Visibility = Visibility.Visible;
                btnProperties.Visibility = Visibility.Collapsed;

                containerOutputServerFolder.Visibility = Visibility.Collapsed;
                containerOutputDicomServer.Visibility = Visibility.Collapsed;
                containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;
                chbxLocalOutput.IsChecked = true;
            }
            else
            {
                containerOutputFolder.Visibility = Visibility.Visible;
                btnProperties.Visibility = Visibility.Visible;

                containerOutputServerFolder.Visibility = Visibility.Collapsed;
                containerOutputDicomServer.Visibility = Visibility.Collapsed;
                containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;
                chbxLocalOutput.IsChecked = true;
            }

            this.HandleAnonymizeSlideCheckboxVisibilityState();
            this.HandleServerInputWithAnonymizedFlagCase();

            Properties.Settings.Default.PreferredOutputFormat = (int)outputFormat;
            Properties.Settings.Default.Save();
        }

        #region MenuItems
        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow settings = new SettingsWindow(m_Licence);
            settings.Owner = this;
            // The window is dimmed while the modal settings dialog is open. It is brought back to
            // full opacity here only when the dialog returns false.
            this.Opacity = 0.5;
            bool? isOK = settings.ShowDialog();
            if (isOK == false)
            {
                this.Opacity = 1;
            }
        }

        #endregion

        #region SelectAll

        public void InitSelectAll()
        {
            // Select-all is enabled only when the file list has items. It is checked only when
            // every item is selected, so an empty list leaves it unchecked.
            int count = listviewFiles.Items.Count;
            if (count == 0)
            {
                selectAll.IsEnabled = false;
            }
            else
            {
                selectAll.IsEnabled = true;
            }

            if (listviewFiles.SelectedItems.Count == listviewFiles.Items.Count
                && count != 0)
            {
                selectAll.IsChecked = true;
            }
            else
            {
                selectAll.IsChecked = false;
            }

        }

        private void listFilesSelected_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitDeleteButton();

            // Unlike InitSelectAll, there is no count check here, so an empty queue list also
            // ticks the all-selected checkbox.
            if (listFilesSelected.SelectedItems.Count == listFilesSelected.Items.Count)
            {
                checkboxAllSelected.IsChecked = true;
            }
            else
            {
                checkboxAllSelected.IsChecked = false;
            }
        }
        #endregion 

        #region Recursive Search
        private void InitDeleteButton()
        {
            if (listFilesSelected.SelectedItems != null)
            {
                // Delete is blocked while any selected command is in progress or stopping, and
                // also when nothing is selected.
                int stopping = 0;
                foreach (Command c in listFilesSelected.SelectedItems)
                {
                    if (c.Status == ConvertStatus.InProgress || c.Status == ConvertStatus.Stopping)
                    {
                        stopping++;
                    }
                }

                if (listFilesSelected.SelectedItems.Count == 0 || stopping != 0)
                {
                    btnDelete.IsEnabled = false;
                }
                else
                {
                    btnDelete.IsEnabled = true;
                }
            }
        }

        public bool IsRecursive()
        {
            // IsChecked is nullable. Only true counts as recursive, and both null and false return
            // false.
            if (btnRecursiveFolder.IsChecked == true)
            {
                return true;
            }
            return false;
        }

        public void CancelRecursiveSearch()
        {
            // CancelAsync only sets CancellationPending on a busy worker. Each worker's own loop
            // has to check that flag and stop.
            foreach (BackgroundWorker bw in m_listBackgroundWorkers)
            {
                if (bw.IsBusy)
                {
                    bw.CancelAsync();
                }
            }
        }

        private void btnCancelSearch_Click(object sender, RoutedEventArgs e)
        {
            CancelRecursiveSearch();
        }

        private void btnReportSearch_Click(object sender, RoutedEventArgs e)
        {
            // Each tracked worker's ToString output is written to the console between "--"
            // markers.
            Console.WriteLine("--");

            foreach (BackgroundWorker bw in m_listBackgroundWorkers)
            {
                Console.WriteLine(bw.ToString());
            }
            Console.WriteLine("--");
        }
        #endregion
    }
}
