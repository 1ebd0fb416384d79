/*
 * Moves a converted slide's input files into the finished, warning or failed folder, renames
 * slides with a prefix, drives the lazily loaded server folder tree, and works out output paths
 * and options from the window's controls. MoveInput picks a strategy by input format. When source
 * and destination share a path root it uses a native move; otherwise it uses copy-then-delete or
 * ConverterHelperWrapper.MoveFolder. Failed moves lower Finished to Warning, add a move-failed
 * warning and register the slide as stuck. Server-tree selection and expansion hand loading to a
 * BackgroundWorker, whose completion handler refills the file list and re-enables the controls
 * disabled before the load. InitOutput and the Get* methods read checkboxes and the selected input
 * folder to produce output paths and enum choices.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SlideConverterManagedInterface;
using Converter.Properties;
using Converter.Common;
using Converter.XliffEnums;

namespace Converter
{ 
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // This is the method that will be executed after conversion of input file was successful.
        // Purpose is to move the src file to the succeeded, failed, warned folder and to eventually rename it to avoid overwriting.
        // It passes the src file and destination file booleans to a routine that will perform the move/rename operation.
        public bool MoveInput(Command c) {
            // Moving only for local input.
            if (c.InputType != FileType.FT_LOCAL)
                return true;

            // Not for input w/o input slide because nothing to move was found.
            if (c.InputSlide == null)
                return true;
            // Past the early exits, MoveInput returns true when the input was moved, possibly
            // under an altered name, and false when a move failed. In the failure paths a Finished
            // status is lowered to Warning and the slide is registered as stuck, while a Warning
            // or Error status stays as it is.
            string srcSlidePath = c.InputSlide.path;
            string srcSlideDirectory = Path.GetDirectoryName(srcSlidePath);
            string srcSlideName = System.IO.Path.GetFileName(srcSlidePath);
            // The lowercased path roots of source and destination (computed below) decide every
            // branch: equal roots use Directory.Move or File.Move, different roots use File.Copy
            // plus File.Delete or ConverterHelperWrapper.MoveFolder. Lowercasing makes "C:\" and
            // "c:\" count as the same root.
            string srcDriveLetter = System.IO.Path.GetPathRoot(srcSlidePath).ToLower(); // Seems to work also for slides on NFS storage

            // Not for input, which is already in the moved-to folder as the conversion crashed or was aborted
            if ((c.Status == ConvertStatus.Finished && srcSlideDirectory == c.swFinishedMoveFolder) ||
                ((c.Status == ConvertStatus.Warning) && srcSlideDirectory == c.swWarningMoveFolder) ||
                (c.Status == ConvertStatus.Error && srcSlideDirectory == c.swFailedMoveFolder))
                return true;

            // Check for the folder we need to move
            string destFolder = c.Status == ConvertStatus.Finished ? c.swFinishedMoveFolder : c.Status == ConvertStatus.Warning ? c.swWarningMoveFolder : c.swFailedMoveFolder;
            // The target folder follows the status: Finished goes to swFinishedMoveFolder, Warning
            // to swWarningMoveFolder, and any other status, Error included, to swFailedMoveFolder.
            // The slide keeps its own name there, e.g. C:\in\a.svs with status Error becomes
            // <failed folder>\a.svs.
            string destSlidePath = Path.Combine(destFolder, srcSlideName);
            string destDriveLetter = Path.GetPathRoot(destSlidePath).ToLower(); // Seems to work also for slides on NFS storage


            // Moving slides is tricky as there are three different cases:
            // 1) MIRAX slides are represented by files AND folders.
            // 2) DICOM could be represented by a single DCM file but also by a folder
            // 3) Any TIFF comes as a single TIF file.
            try
            {
                // For MRXS the slide path names a folder, and its companions sit beside it as the
                // same path plus ".mrxs" and ".xml", e.g. folder C:\in\S1 with C:\in\S1.mrxs and
                // C:\in\S1.xml. The folder moves first and the companions follow under the
                // destination path plus the same suffixes.
                if (c.InputFormat == SlideFormat.MRXS)
                {
                    bool renamed = false;
                    // Check for name overwrite
                    if (Directory.Exists(destSlidePath))
                    {
                        // An existing folder of that name would make the move throw, so
                        // AddTimeStamp rewrites destSlidePath in place and the flag later becomes
                        // a moved-and-renamed warning.
                        renamed = true;
                        AddTimeStamp(ref destSlidePath);
                    }

                    string slideFolderData = srcSlidePath + ".mrxs";
                    string slideIndexData = srcSlidePath + ".xml";

                    // First, try to move locally.
                    if (srcDriveLetter == destDriveLetter)
                    {
                        // For performance reasons, we use native operation here.
                        Directory.Move(srcSlidePath, destSlidePath);

                        // Companion files are optional; each moves only if it exists, and it takes
                        // the possibly altered destination name so it stays paired with the
                        // folder.
                        if (File.Exists(slideFolderData)) File.Move(slideFolderData, destSlidePath + ".mrxs");
                        if (File.Exists(slideIndexData)) File.Move(slideIndexData, destSlidePath + ".xml");

                        // The rename warning is added only after the moves returned. Finished
                        // becomes Warning, and Error stays Error.
                        if (renamed)
                        {
                            if (c.Status == ConvertStatus.Finished)
                                c.Status = ConvertStatus.Warning;

                            AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                        }

                        return true;
                    }

                    // else move via network
                    try
                    {
                        // Across roots the folder goes through ConverterHelperWrapper.MoveFolder.
                        // If that throws, the companion files are left untouched at the source and
                        // false is returned after the status change, warning and stuck
                        // registration.
                        ConverterHelperWrapper.MoveFolder(srcSlidePath, destSlidePath);
                    }
                    catch (Exception)
                    {
                        if (c.Status == ConvertStatus.Finished)
                            c.Status = ConvertStatus.Warning;
                        AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMoveFailed));
                        // Registration uses the original source path, where the slide was found.
                        DirMonitorRegisterSlideAsStucked(c, srcSlidePath);
                        return false;
                    }

                    // Move the other two files
                    if (File.Exists(slideFolderData))
                    {
                        // Copy then delete stands in for a move across roots. The delete runs only
                        // after the copy returned, so a failing copy leaves the source file in
                        // place and lands in the outer catch.
                        File.Copy(slideFolderData, destSlidePath + ".mrxs");
                        File.Delete(slideFolderData);
                    }

                    if (File.Exists(slideIndexData))
                    {
                        File.Copy(slideIndexData, destSlidePath + ".xml");
                        File.Delete(slideIndexData);
                    }

                    if (renamed)
                    {
                        if (c.Status == ConvertStatus.Finished)
                            c.Status = ConvertStatus.Warning;

                        AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                    }

                    return true;
                }
                else if (c.InputFormat == SlideFormat.DICOM)
                {
                    // DICOM follows the MRXS steps with a folder slide and one optional companion,
                    // the slide path plus ".xml".
                    bool renamed = false;
                    // Check for name overwrite
                    if (Directory.Exists(destSlidePath))
                    {
                        renamed = true;
                        AddTimeStamp(ref destSlidePath);
                    }

                    string slideIndexData = srcSlidePath + ".xml";

                    // First, try to move locally.
                    if (srcDriveLetter == destDriveLetter)
                    {
                        // For performance reasons, we use native operation here.
                        Directory.Move(srcSlidePath, destSlidePath);

                        if (File.Exists(slideIndexData)) File.Move(slideIndexData, destSlidePath + ".xml");

                        if (renamed)
                        {
                            if (c.Status == ConvertStatus.Finished)
                                c.Status = ConvertStatus.Warning;

                            AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                        }

                        return true;
                    }

                    // else move via network
                    try
                    {
                        ConverterHelperWrapper.MoveFolder(srcSlidePath, destSlidePath);
                    }
                    catch (Exception)
                    {
                        if (c.Status == ConvertStatus.Finished)
                            c.Status = ConvertStatus.Warning;
                        AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMoveFailed));
                        DirMonitorRegisterSlideAsStucked(c, srcSlidePath);
                        return false;
                    }

                    // Move the other file
                    if (File.Exists(slideIndexData))
                    {
                        File.Copy(slideIndexData, destSlidePath + ".xml");
                        File.Delete(slideIndexData);
                    }

                    if (renamed)
                    {
                        if (c.Status == ConvertStatus.Finished)
                            c.Status = ConvertStatus.Warning;

                        AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                    }

                    return true;
                }
                else if (c.InputFormat == SlideFormat.OME_TIFF)
                {
                    // OME-TIFF is handled in two ways depending on SlideIsDirectory. It is either
                    // a folder slide moved like DICOM, or a file inside a folder whose listed
                    // files, and finally the rest of that folder, are carried to a destination
                    // folder.
                    bool renamed;
                    string slideIndexData;

                    // Single DCM file (SlideIsDirectory == false) and folder (SlideIsDirectory == true)
                    // Prepare for directory
                    if (SlideIsDirectory)
                    {
                        renamed = false;
                        // Check for name overwrite
                        if (Directory.Exists(destSlidePath))
                        {
                            renamed = true;
                            AddTimeStamp(ref destSlidePath);
                        }

                        // As with DICOM, the only companion considered is the slide path plus
                        // ".xml".
                        slideIndexData = srcSlidePath + ".xml";

                        // First, try to move locally.
                        if (srcDriveLetter == destDriveLetter)
                        {
                            // For performance reasons, we use native operation here.
                            if (c.InputFormat == SlideFormat.OME_TIFF && !SlideIsDirectory)
                                Directory.Move(srcSlideDirectory, destSlidePath);
                            else
                                Directory.Move(srcSlidePath, destSlidePath);

                            if (File.Exists(slideIndexData)) File.Move(slideIndexData, destSlidePath + ".xml");

                            if (renamed)
                            {
                                if (c.Status == ConvertStatus.Finished)
                                    c.Status = ConvertStatus.Warning;

                                AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                            }
                            return true;
                        }

                        // else move via network ...
                        try
                        {
                            if (c.InputFormat == SlideFormat.OME_TIFF && !SlideIsDirectory)
                                ConverterHelperWrapper.MoveFolder(srcSlideDirectory, destSlidePath);
                            else
                                ConverterHelperWrapper.MoveFolder(srcSlidePath, destSlidePath);
                        }
                        catch
                        {
                            if (c.Status == ConvertStatus.Finished)
                                c.Status = ConvertStatus.Warning;
                            AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMoveFailed));
                            DirMonitorRegisterSlideAsStucked(c, srcSlidePath);
                            return false;
                        }

                        if (File.Exists(slideIndexData))
                        {
                            File.Copy(slideIndexData, destSlidePath + ".xml");
                            File.Delete(slideIndexData);
                        }

                        if (renamed)
                        {
                            if (c.Status == ConvertStatus.Finished)
                                c.Status = ConvertStatus.Warning;

                            AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                        }

                        return true;
                    }

                    // Prepare for File
                    destSlidePath = Path.Combine(destFolder, Path.GetFileName(srcSlideDirectory));
                    // In the file case the destination is a folder named after the slide's parent
                    // folder, e.g. C:\in\Case7\a.ome.tiff with finished folder D:\done gives
                    // D:\done\Case7, and files land inside it under their own names. The path
                    // before any timestamp is kept for the collision test.
                    string destSlidePathBeforeRename = destSlidePath;
                    // A rename is needed when any file listed in ListInputSlideFilesToHandle
                    // already exists in that folder; with a null list no collision is found. The
                    // folder merely existing is not a collision, so several slides from one source
                    // folder can land in the same destination folder.
                    renamed = c.ListInputSlideFilesToHandle != null && c.ListInputSlideFilesToHandle.Any(f => File.Exists(Path.Combine(destSlidePathBeforeRename, f)));
                    if (renamed)
                    {
                        AddTimeStamp(ref destSlidePath);
                    }
                    // The folder is created up front, so both the master-file move and the
                    // listed-file moves have a target.
                    if (!Directory.Exists(destSlidePath))
                    {
                        Directory.CreateDirectory(destSlidePath);
                    }
                    
                    // With ExpectDedicatedMasterFiles set, the slide file itself is moved
                    // separately under its original name before the listed files.
                    if (ExpectDedicatedMasterFiles)
                    {
                        // Only master file from srcSlideDirectory, query given src file name
                        if (srcDriveLetter == destDriveLetter)
                        {
                            File.Move(srcSlidePath, Path.Combine(destSlidePath, srcSlideName));
                        }
                        else
                        {
                            File.Copy(srcSlidePath, Path.Combine(destSlidePath, srcSlideName));
                            File.Delete(srcSlidePath);
                        }
                    }
                    // Handling other not master files
                    if (c.ListInputSlideFilesToHandle != null)
                    {
                        // Each listed name is resolved against both the source folder and the
                        // destination folder. The existence check and the repeated Combine follow
                        // a destSlidePath that may have been timestamped above.
                        foreach (string file in c.ListInputSlideFilesToHandle)
                        {
                            string src = Path.Combine(srcSlideDirectory, file);
                            string dest = Path.Combine(destSlidePath, file);

                            // In case of slide name check above changed the folder we need to check if it exists and create it if needed
                            if (!Directory.Exists(destSlidePath))
                            {
                                Directory.CreateDirectory(destSlidePath);
                            }

                            // So we need to redo the combination to reflect the above done changes
                            dest = Path.Combine(destSlidePath, file);

                            if (srcDriveLetter == destDriveLetter)
                            {
                                File.Move(src, dest);
                            }
                            else
                            {
                                File.Copy(src, dest);
                                File.Delete(src);
                            }

                            // The moved-and-renamed warning is added once: the flag is cleared
                            // after the first file, so later files don't repeat it.
                            if (renamed)
                            {
                                if (c.Status == ConvertStatus.Finished)
                                    c.Status = ConvertStatus.Warning;

                                AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                                renamed = false;
                            }
                        }
                    }

                    // Once no .tif or .tiff files remain at the top level of the source folder,
                    // all files and subfolders left there follow to the destination, and the
                    // source folder is then deleted recursively. While TIFF images remain, the
                    // folder stays for them. ToLower makes the extension test case-insensitive.
                    if (!Enumerable.Any(Directory.EnumerateFiles(srcSlideDirectory, "*.*", SearchOption.TopDirectoryOnly), x => x.ToLower().EndsWith(".tif") || x.ToLower().EndsWith(".tiff")))
                    {
                        foreach (string sourceFilePath in Directory.EnumerateFiles(srcSlideDirectory, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            string destFilePath = System.IO.Path.Combine(destSlidePath, System.IO.Path.GetFileName(sourceFilePath));
                            if (srcDriveLetter == destDriveLetter)
                            {
                                File.Move(sourceFilePath, destFilePath);
                            }
                            else
                            {
                                 File.Copy(sourceFilePath, destFilePath);
                                 File.Delete(sourceFilePath);
                            }
                        }
                        // Subfolders follow the same root rule as files: Directory.Move on the
                        // same root, ConverterHelperWrapper.MoveFolder otherwise.
                        foreach (string sourceDirPath in Directory.GetDirectories(srcSlideDirectory, "*", SearchOption.TopDirectoryOnly))
                        {
                            string destDirPath = System.IO.Path.Combine(destSlidePath, System.IO.Path.GetFileName(sourceDirPath));
                            if (srcDriveLetter == destDriveLetter)
                                Directory.Move(sourceDirPath, destDirPath);
                            else
                                ConverterHelperWrapper.MoveFolder(sourceDirPath, destDirPath);
                        }
                        // The true argument deletes the folder together with anything still inside
                        // it.
                        Directory.Delete(srcSlideDirectory, true);
                    }                       
                    return true;
                }
                else // TIFF or CUSTOM
                {
                    // For single-file formats a collision is a file of the same name at the
                    // destination. The timestamp goes on the name without extension and ".svs" or
                    // the like is added back, so the extension is preserved.
                    bool renamed = File.Exists(destSlidePath);
                    if (renamed)
                    {
                        string path = Path.GetDirectoryName(destSlidePath);
                        string strFileName = Path.GetFileNameWithoutExtension(destSlidePath);
                        string strFileExt = Path.GetExtension(destSlidePath);

                        AddTimeStamp(ref strFileName);
                        destSlidePath = Path.Combine(path, strFileName + strFileExt);
                    }

                    if (srcDriveLetter == destDriveLetter)
                    {
                        // The slide file moves first; sidecars then follow under names derived
                        // from the final destination, including any timestamp.
                        File.Move(srcSlidePath, destSlidePath);

                        // An NDPI slide may have a .fic file with the same base name, e.g. a.ndpi
                        // with a.fic; it is moved only if present.
                        if (c.InputFormat == SlideFormat.NDPI)
                        {
                            // if finds fic file, moves it
                            string srcFicData = Path.ChangeExtension(srcSlidePath, "fic");
                            string dstFicData = Path.ChangeExtension(destSlidePath, "fic");
                            if (File.Exists(srcFicData))
                            {
                                File.Move(srcFicData, dstFicData);
                            }
                        }

                        // if finds xml file with the same base name, moves it
                        string srcXmlSidecar = Path.ChangeExtension(srcSlidePath, "xml");
                        // Two xml sidecar forms are handled, each independently if it exists:
                        // extension replaced (a.svs to a.xml) and extension appended (a.svs to
                        // a.svs.xml).
                        string dstXmlSidecar = Path.ChangeExtension(destSlidePath, "xml");
                        if (File.Exists(srcXmlSidecar))
                        {
                            File.Move(srcXmlSidecar, dstXmlSidecar);
                        }

                        string srcXmlFile = srcSlidePath + ".xml";
                        string dstXmlFile = destSlidePath + ".xml";
                        if (File.Exists(srcXmlFile))
                        {
                            File.Move(srcXmlFile, dstXmlFile);
                        }
                    }
                    else
                    {
                        // Across roots every file is copied and then deleted, in the same order as
                        // the same-root branch.
                        File.Copy(srcSlidePath, destSlidePath);
                        File.Delete(srcSlidePath);

                        if (c.InputFormat == SlideFormat.NDPI)
                        {
                            // if finds fic file, moves it
                            string srcFicData = Path.ChangeExtension(srcSlidePath, "fic");
                            string dstFicData = Path.ChangeExtension(destSlidePath, "fic");
                            if (File.Exists(srcFicData))
                            {
                                File.Copy(srcFicData, dstFicData);
                                File.Delete(srcFicData);
                            }
                        }

                        // if finds xml file with the same base name, moves it
                        string srcXmlSidecar = Path.ChangeExtension(srcSlidePath, "xml");
                        string dstXmlSidecar = Path.ChangeExtension(destSlidePath, "xml");
                        if (File.Exists(srcXmlSidecar))
                        {
                            File.Copy(srcXmlSidecar, dstXmlSidecar);
                            File.Delete(srcXmlSidecar);
                        }

                        string srcXmlFile = srcSlidePath + ".xml";
                        string dstXmlFile = destSlidePath + ".xml";
                        if (File.Exists(srcXmlFile))
                        {
                            File.Copy(srcXmlFile, dstXmlFile);
                            File.Delete(srcXmlFile);
                        }
                    }

                    // The rename warning is added once for the whole slide, after all its files
                    // were moved.
                    if (renamed)
                    {
                        if (c.Status == ConvertStatus.Finished)
                            c.Status = ConvertStatus.Warning;

                        AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMovedAndRenamed));
                    }

                    return true;
                }
            }
            catch {

                // Any exception not caught earlier ends here, whether from a local Directory.Move,
                // a copy, a delete or an enumeration. It gets the same status downgrade,
                // move-failed warning and stuck registration, and files already moved stay at the
                // destination.
                if(c.Status == ConvertStatus.Finished)
                    c.Status = ConvertStatus.Warning;
                AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputMoveFailed));
                DirMonitorRegisterSlideAsStucked(c, srcSlidePath);
                return false;
            }
        }
        /// <summary>
        /// Renames a slide within its own folder by putting strPrefix before its name, e.g.
        /// C:\in\S1 with prefix "done_" becomes C:\in\done_S1, and carries its companion files
        /// along. A target that already exists is altered by AddTimeStamp. It returns false if any
        /// step throws and true otherwise.
        /// </summary>
        bool RenameSlide(string strSlideFullPath, string strPrefix, SlideFormat eSlideFormat)
        {
            try
            {
                if (eSlideFormat == SlideFormat.MRXS)
                {
                    string slideFolderData = strSlideFullPath + ".mrxs";
                    string slideIndexData = strSlideFullPath + ".xml";

                    // Only the last path segment (strAux) is passed to AddTimeStamp, so the
                    // renamed folder stays in the original directory.
                    String str = Path.Combine(Path.GetDirectoryName(strSlideFullPath), (strPrefix + Path.GetFileName(strSlideFullPath)));
                    if (Directory.Exists(str))
                    {
                        String strAux = Path.GetFileName(str);
                        AddTimeStamp(ref strAux);
                        str = Path.Combine(Path.GetDirectoryName(str), strAux);
                    }

                    // The folder is renamed first; the .mrxs and .xml companions then take the new
                    // folder path plus the same suffixes, each only if it exists.
                    Directory.Move(strSlideFullPath, str);

                    if (File.Exists(slideFolderData))
                        File.Move(slideFolderData, str + ".mrxs");

                    if (File.Exists(slideIndexData))
                        File.Move(slideIndexData, str + ".xml");
                }
                else if (eSlideFormat == SlideFormat.DICOM)
                {
                    // DICOM renames the folder and its optional ".xml" companion the same way as
                    // MRXS.
                    String slideIndexData = strSlideFullPath + ".xml";

                    String str = Path.Combine(Path.GetDirectoryName(strSlideFullPath), (strPrefix + Path.GetFileName(strSlideFullPath)));
                    if (Directory.Exists(str))
                    {
                        String strAux = Path.GetFileName(str);
                        AddTimeStamp(ref strAux);
                        str = Path.Combine(Path.GetDirectoryName(str), strAux);
                    }

                    Directory.Move(strSlideFullPath, str);

                    if (File.Exists(slideIndexData))
                        File.Move(slideIndexData, str + ".xml");
                }
                else // TIFF, CUSTOM, TRON
                {
                    // File formats get the prefix on the full file name, e.g. a.svs becomes
                    // done_a.svs. On collision the timestamp goes on the base name so the
                    // extension survives.
                    string destFileName = Path.Combine(Path.GetDirectoryName(strSlideFullPath), (strPrefix + Path.GetFileName(strSlideFullPath)));
                    if (File.Exists(destFileName))
                    {
                        string fileName = Path.GetFileNameWithoutExtension(destFileName);
                        string fileExt = Path.GetExtension(destFileName);
                        AddTimeStamp(ref fileName);
                        destFileName = Path.Combine(Path.GetDirectoryName(destFileName), fileName + fileExt);
                    }

                    // After the slide file, an NDPI .fic file and the .xml sidecar with the
                    // extension replaced follow under the new base name.
                    File.Move(strSlideFullPath, destFileName);

                    // if finds fic file, moves it
                    if (eSlideFormat == SlideFormat.NDPI)
                    {
                        string srcFicFile = Path.ChangeExtension(strSlideFullPath, "fic");
                        string dstFicFile = Path.ChangeExtension(destFileName, "fic");
                        if (File.Exists(srcFicFile))
                        {
                            File.Move(srcFicFile, dstFicFile);
                        }
                    }

                    // if finds xml file with the same base name, moves it
                    string srcXmlFile = Path.ChangeExtension(strSlideFullPath, "xml");
                    string dstXmlFile = Path.ChangeExtension(destFileName, "xml");
                    if (File.Exists(srcXmlFile))
                    {
                        File.Move(srcXmlFile, dstXmlFile);
                    }
                }
            }
            catch
            {
                // Any exception gives false; files renamed before it keep their new names.
                return false;
            }

            return true;
        }
        private void btnMinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void btnTest_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnTest2_Click(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// Switches the left pane from the local folder tree to the server tree and builds a new
        /// ServerTreeClass on every call from the current m_connectionSelectedInput. The tree
        /// content is loaded only when the tree is empty or no input connection is set, with the
        /// window at half opacity meanwhile.
        /// </summary>
        public void InitServerSource()
        {
            treeviewServerFolder.Visibility = Visibility.Visible;
            treeviewInputFolder.Visibility = Visibility.Collapsed;
            m_ServerTree = new ServerTreeClass(m_connectionSelectedInput, this, treeviewServerFolder,loader, m_Licence);
            ClearListView();
            InitSelectAll();
            if (treeviewServerFolder.Items.Count == 0 || m_connectionSelectedInput==null)
            {
                Opacity = 0.5;
                treeviewServerFolder.Items.Clear();

                m_ServerTree.initContent();


                Opacity =1.0;
            }
            // Called again so the select-all state matches the list after any reload.
            InitSelectAll();
        }

        private void treeviewServerFolder_Expanded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the TreeViewItem that actually expanded, which may be a nested
            // item rather than the tree itself; its Header carries the FolderData.
            var item = e.OriginalSource as TreeViewItem;
            FolderData header = item.Header as FolderData;
            // Only manual expansions start a load, and only for folders whose folderloaded is
            // still false. IsExpanded is set first because the worker loads subfolders only for
            // expanded folders.
            if (m_bIsManualExpand == true)
            {
                if (header != null && header.folderloaded == false)
                {
                    header.IsExpanded = true;
                    selectedFolder(header);
                }
            }
        }
        void selectedFolder(FolderData currentitem)
        {
            if (currentitem != null)
            {
                if (m_bIsManualExpand == true)
                {
                    // The loader is shown, and the tree, toolbar and file list are disabled and
                    // dimmed while the worker runs, so no other folder can be picked mid-load.
                    // bw_expand_RunWorkerCompleted restores them.
                    loader.Visibility = Visibility.Visible;
                    treeviewServerFolder.IsEnabled = false;
                    treeviewServerFolder.Opacity = 0.2;
                    menuToolbar.IsEnabled = false;
                    borderList.IsEnabled = false;
                    borderList.Opacity = 0.2;
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += bw_expand_DoWork;
                    worker.RunWorkerCompleted += bw_expand_RunWorkerCompleted;
                    // RunWorkerAsync takes a single argument, so the folder and the flag travel in
                    // an object array that DoWork unpacks by index 0 and 1.
                    object[] paras = new object[2] { currentitem, m_bIsManualExpand };
                    worker.RunWorkerAsync(paras);
                }
            }
        }
        /// <summary>
        /// Runs on a worker thread and uses only FolderData and m_ServerTree, no controls. With the
        /// flag set, subfolders load once per folder while slides reload whenever the folder is
        /// selected; with it clear, slides load only if not yet loaded. The FolderData goes back
        /// through e.Result.
        /// </summary>
        void bw_expand_DoWork(object sender, DoWorkEventArgs e)
        {
            var currentitem = (e.Argument as object[])[0] as FolderData;
            if ((bool)(e.Argument as object[])[1] == true)
            {
                if (currentitem.IsExpanded == true && currentitem.folderloaded == false)
                {
                    ObservableCollection<FolderData> subfolders = m_ServerTree.Subfolders(currentitem, currentitem.id);
                    currentitem.Items = subfolders;
                    currentitem.folderloaded = true;
                }
                if (currentitem.IsSelected == true)
                {
                    var folderslides = m_ServerTree.getFolderContent(currentitem);
                    currentitem.Slides = folderslides;
                    currentitem.slidesloaded = true;
                }
            }
            else
            {
                if (currentitem.slidesloaded == false)
                {
                    if (currentitem.IsSelected == true)
                    {
                        var folderslides = m_ServerTree.getFolderContent(currentitem);
                        currentitem.Slides = folderslides;
                        currentitem.slidesloaded = true;
                    }
                }
            }
            e.Result = currentitem;
        }
        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, the UI thread here, so
        /// controls can be updated.
        /// </summary>
        void bw_expand_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e)
        {
            FolderData currentitem = e.Result as FolderData;
            InitSelectAll();
            // When still logged in, the list is cleared and refilled from the selected folder's
            // Slides, so slides from a previous folder don't remain. When the login was lost, tree
            // and list are cleared and switchserver is called.
            if (m_ServerTree.IsLoggedIn == true)
            {
                if (currentitem != null && currentitem.IsSelected == true)
                {
                    ClearListView();
                    if (currentitem.Slides != null)
                    {
                        if (currentitem.Slides.Count != 0)
                        {
                            foreach (SlideData slidefile in currentitem.Slides)
                            {
                                listviewFiles.Items.Add(slidefile);
                            }
                        }
                    }
                    InitSelectAll();
                }
            }
            else
            {
                treeviewServerFolder.Items.Clear();
                ClearListView();
                InitSelectAll();


                m_ServerTree.switchserver();
            }
            // Controls disabled in selectedFolder are re-enabled here under the same flag check.
            if (m_bIsManualExpand == true)
            {
                loader.Visibility = Visibility.Collapsed;
                treeviewServerFolder.Visibility = Visibility.Visible;
                treeviewServerFolder.IsEnabled = true;
                treeviewServerFolder.Opacity = 1;
                menuToolbar.IsEnabled = true;
                borderList.IsEnabled = true;
                borderList.Opacity = 1;
            }
        }

        private void treeviewServerFolder_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selecting a folder records it in selectedserverfolder and sets the input-slide
            // action options. A folder with write == 0 forces "no action" and disables the choice;
            // otherwise UpdateActionForInputSlideEnabledState decides. IsSelected is set before
            // selectedFolder so the worker loads the folder's slides.
            FolderData currentitem = treeviewServerFolder.SelectedItem as FolderData;
            if (currentitem != null)
            {
                selectedserverfolder = currentitem;
                if (currentitem.write == 0)
                {
                    radioNoActionForInput.IsChecked = true;
                    containerActionForInputSlide.IsEnabled = false;
                }
                else
                {
                    UpdateActionForInputSlideEnabledState();
                }
                currentitem.IsSelected = true;
                selectedFolder(currentitem);
            }
        }
        void btnSwitch_Click(object sender, RoutedEventArgs e)
        {

            // A visible loader means a background load is running, so the switch is ignored until
            // it ends.
            if (loader.Visibility != Visibility.Visible)
            {
                Opacity = 0.5;
                ClearListView();
                InitSelectAll();
                m_ServerTree.switchserver_withoutClientReset();

                Opacity = 1.0;
                // After switching, the input connection is taken from the tree's current server.
                // With utilization == 1 the anonymize checkbox is unchecked before
                // HandleServerInputWithAnonymizedFlagCase runs; in both cases it stays enabled.
                m_connectionSelectedInput = m_ServerTree.m_connectionServer;

                if (m_connectionSelectedInput?.utilization == 1)
                {
                    checkboxAnonymizeSlide.IsEnabled = true;
                    checkboxAnonymizeSlide.IsChecked = false;
                    HandleServerInputWithAnonymizedFlagCase();
                }
                else
                {
                    checkboxAnonymizeSlide.IsEnabled = true;
                }

                if (m_ServerTree.IsLoggedIn)
                {
                    // The session button shows a logout icon when logged in and a login icon
                    // otherwise, each loaded as a pack URI resource from this assembly.
                    string assemblyName = this.GetType().Assembly.GetName().Name;
                    string newURI = String.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-logout.png");
                    SessionImage.Source = new BitmapImage(new Uri(newURI));
                }
                else
                {
                    string assemblyName = this.GetType().Assembly.GetName().Name;
                    string newURI = String.Format("pack://application:,,,/{0};component/{1}", assemblyName, "Resources/Icons/cc-mu-btnico-login.png");
                    SessionImage.Source = new BitmapImage(new Uri(newURI));
                }

            }
        }
        void InitBtnDeleteFinished()
        {
            // The delete-all-finished button is enabled exactly when at least one command in
            // m_Commands has status Finished.
            var results = m_Commands.Where(x => x.Status == ConvertStatus.Finished).ToList();
            if (results.Count > 0)
            {
                btnDeleteAllFinished.IsEnabled = true;
            }
            else
            {
                btnDeleteAllFinished.IsEnabled = false;
            }
        }

        private void btnRunSettings_Checked(object sender, RoutedEventArgs e)
        {
            panelRunSettings.Visibility = Visibility.Visible;
        }

        private void btnRunSettings_Unchecked(object sender, RoutedEventArgs e)
        {
            panelRunSettings.Visibility = Visibility.Collapsed;
        }

        private void btnDirMonitoring_Checked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked mirror each other: each stores the choice in the user
            // settings, then passes it to HandleDirMonitorState and refreshes the button state.
            Settings.Default.DirectoryMonitoring = true;
            HandleDirMonitorState(true);
            HandleDirMonitorButtonState();
        }

        private void btnDirMonitoring_Unchecked(object sender, RoutedEventArgs e)
        {
            Settings.Default.DirectoryMonitoring = false;
            HandleDirMonitorState(false);
            HandleDirMonitorButtonState();
        }

        private void btnSelectOutputFolder_Click(object sender, RoutedEventArgs e)
        {
            // The folder dialog opens modally with this window as owner, receiving the output text
            // box through getParent, and the window is dimmed while it is open. Only a false
            // dialog result is read, and a null selectedfolder leaves the text unchanged.
            var ofocus = new SelectFolderWindow();
            ofocus.Owner = this;
            ofocus.getParent(txtOutputFolder);
            Opacity = 0.5;
            var p = ofocus.ShowDialog();
            if (p == false)
            {
                if (ofocus.selectedfolder != null)
                {
                    txtOutputFolder.Text = ofocus.selectedfolder;
                }
                Opacity = 1;
            }
        }

        private void btnSelectOutputServerFolder_Click(object sender, RoutedEventArgs e)
        {
            Opacity = 0.5;
            // The server folder dialog opens on the output connection and the current output
            // folder. A false result that isn't flagged closed and carries a selection passes its
            // path, server path and directory path to SetCCPath. An exception from the dialog is
            // caught and just restores opacity.
            var ofocus = new ServerFolderWindow(false, m_connectionSelectedOutput, m_SelectedServerOutputFolder, m_Licence);
            ofocus.actwindow = this;
            ofocus.isMain = true;
            ofocus.isJustLogin = false;
            try
            {
                var p = ofocus.ShowDialog();
                if (p == false)
                {
                    if (ofocus.closed == false && ofocus.selection != null)
                    {
                        SetCCPath(ofocus.selection, ofocus.selection.path, ofocus.selection.serverpath, ofocus.selection.directorypath);
                    }
                    Opacity = 1.0;
                }
            }
            catch
            {
                Opacity = 1.0;
            }
        }
        

        #region GET/SET
        /// <summary>
        /// Maps three output formats to file extensions; every other format gets an empty string.
        /// </summary>
        public string SetOutputExtension(SlideFormat outputformat)
        {
            switch (outputformat)
            {
                case SlideFormat.SVS:
                    return ".svs";
                case SlideFormat.ROCHE:
                    return ".tif";
                case SlideFormat.ANNOTATION_XML:
                    return ".xml";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Builds output paths for one input slide and returns a two-element array: [0] the folder
        /// that holds the output, [1] the output slide path. It returns null if any step throws.
        /// The separator is "/" for server output and "\" otherwise.
        /// </summary>
        public string[] InitOutput(SlideData file, string selectedoutputfolder, SlideFormat informat, SlideFormat outformat, bool folderadd)
        {
            try
            {
                string fileSeparator = GetOutputType() == FileType.FT_CC_SERVER ? @"/" : @"\";
                string currentPath = file.path;                                     //SlidesListFolder\MiraxDataFile_3\TestData_Mirax4_9.mrxs
                string[] output = new string[2];

                string outputslidefile = string.Empty;
                string selectedoutputfolder_home = string.Empty;
                string selectedinputfolder = string.Empty;

                // The input root for relative paths is the selected local folder for local input,
                // or the selected server tree folder's path otherwise. With no server folder
                // selected it stays empty.
                if (file.inputtype == FileType.FT_LOCAL)
                    selectedinputfolder = this.SelectedItemFullPath;
                else
                {
                    FolderData folder = treeviewServerFolder.SelectedItem as FolderData;
                    if (folder != null)
                        selectedinputfolder = folder.path;
                }

                // In recursive mode the slide's path relative to the input folder is recreated
                // under the output folder. Example: input C:\in, slide C:\in\sub\a.svs and output
                // D:\out give "sub\a.svs" and D:\out\sub\a.svs. For a drive-root input such as C:\
                // the root itself is removed, so C:\sub\a.svs also gives "sub\a.svs".
                if (IsRecursive())
                {
                    string workon_outputfolder = selectedoutputfolder;
                    if (Path.GetPathRoot(selectedinputfolder) != selectedinputfolder)
                    {
                        string outputslidefile_purepath_new1 = currentPath.Replace(selectedinputfolder + @"\", string.Empty);
                        outputslidefile = workon_outputfolder + fileSeparator + outputslidefile_purepath_new1;
                        // Folder formats MRXS and DICOM keep the path as computed; other inputs
                        // converted to MRXS drop their extension, so D:\out\sub\a.svs becomes
                        // D:\out\sub\a.
                        switch (informat)
                        {
                            case SlideFormat.MRXS:
                                break;
                            case SlideFormat.DICOM:
                                break;
                            default:
                                if (outformat == SlideFormat.MRXS)
                                {
                                    string tmpOutputSlideFile = Path.Combine(Path.GetDirectoryName(outputslidefile_purepath_new1), Path.GetFileNameWithoutExtension(outputslidefile_purepath_new1));
                                    outputslidefile = selectedoutputfolder + fileSeparator + tmpOutputSlideFile;
                                    break;
                                }
                                break;
                        }
                    }
                    else
                    {
                        string outputslidefile_purepath_new2 = currentPath.Replace(selectedinputfolder, string.Empty);
                        outputslidefile = workon_outputfolder + fileSeparator + outputslidefile_purepath_new2;
                        switch (informat)
                        {
                            case SlideFormat.MRXS:
                                break;
                            case SlideFormat.DICOM:
                                break;
                            default:
                                if (outformat == SlideFormat.MRXS)
                                {
                                    string fileExt = System.IO.Path.GetExtension(outputslidefile_purepath_new2);
                                    // Replace removes every occurrence of the extension text,
                                    // which strips it from the end of the relative path.
                                    string tmpOutputSlideFile = outputslidefile_purepath_new2.Replace(fileExt, string.Empty);
                                    outputslidefile = workon_outputfolder + fileSeparator + tmpOutputSlideFile;
                                    break;
                                }
                                break;
                        }
                    }

                    // The home folder is the parent of the output slide path, D:\out\sub in the
                    // example above. DirectoryInfo throws on paths it can't parse, which sends
                    // control to the fallback below.
                    try
                    {
                        string folder = outputslidefile;
                        string tmpPath = new DirectoryInfo(folder).FullName;
                        string tmpName = new DirectoryInfo(folder).Name;

                        selectedoutputfolder_home = new DirectoryInfo(outputslidefile).Parent.FullName;
                    }
                    catch
                    {
                        // The fallback keeps everything before the last occurrence of the slide's
                        // base name, since the expression reduces to Substring(0, slindex). If the
                        // name is absent, slindex is -1, Substring throws and the outer catch
                        // returns null. This path returns without the annotation suffix.
                        int slindex = outputslidefile.LastIndexOf(System.IO.Path.GetFileNameWithoutExtension(file.name));
                        selectedoutputfolder_home = outputslidefile.Substring(0, outputslidefile.Length - (outputslidefile.Length - slindex));

                        output[0] = selectedoutputfolder_home;
                        output[1] = outputslidefile;
                        return output;
                    }
                    
                }
                else
                {
                    // Non-recursive mode puts each output directly in the selected output folder,
                    // which is also the home folder.
                    selectedoutputfolder_home = selectedoutputfolder;
                    bool isOutputNameSet = false;
                    switch (informat)
                    {
                        case SlideFormat.MRXS:
                            break;
                        case SlideFormat.DICOM:
                            break;
                        default:
                            // Non-folder input converted to MRXS keeps the input's file name, e.g.
                            // D:\out\a.svs.
                            if (outformat == SlideFormat.MRXS)
                            {
                                string tmpOutputSlideFile = Path.GetFileName(currentPath);
                                outputslidefile = selectedoutputfolder + fileSeparator + tmpOutputSlideFile;
                                isOutputNameSet = true;
                                break;
                            }
                            break;
                    }

                    if (!isOutputNameSet)
                    {
                        // Server input names come from file.name and, for local output, are
                        // cleaned by ReplaceInvalidCharacters before they join a local path.
                        if (file.inputtype == FileType.FT_CC_SERVER)
                        {
                            string tmpoutputslidefile2 = file.name;
                            if (GetOutputType() == FileType.FT_LOCAL)
                                ReplaceInvalidCharacters(ref tmpoutputslidefile2);

                            outputslidefile = selectedoutputfolder + fileSeparator + tmpoutputslidefile2;
                        }
                        else
                        {
                            try
                            {
                                DirectoryInfo dir = new DirectoryInfo(file.name);

                                // A local name that is itself a drive root maps to the output
                                // folder itself; a name DirectoryInfo can't parse is appended as
                                // it is.
                                if (dir.Root.FullName == file.name)
                                    outputslidefile = selectedoutputfolder;
                                else
                                    outputslidefile = selectedoutputfolder + fileSeparator + file.name;
                            }
                            catch
                            {
                                outputslidefile = selectedoutputfolder + fileSeparator + file.name;
                            }
                        }
                    }
                }

                // is corresponded annotation slide
                if (file.annotationdata != null)
                {
                    // Annotation slides get the cleaned annotation name appended, e.g.
                    // D:\out\a.svs with annotation "T1" gives "D:\out\a.svs - T1"; a name that is
                    // empty after cleaning adds nothing.
                    string annotationname = file.annotationdata.annotationname;
                    ReplaceInvalidCharacters(ref annotationname);
                    if (annotationname != string.Empty)
                    {
                        outputslidefile = outputslidefile + " - " + annotationname;
                    }
                }

                output[0] = selectedoutputfolder_home;
                output[1] = outputslidefile;

                return output;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The checkboxes are tested in a fixed order (server, DICOM server, DICOM STOW-RS), so if
        /// several are checked the first wins, and none checked means local output.
        /// GetValueOrDefault treats an indeterminate null as unchecked.
        /// </summary>
        public FileType GetOutputType()
        {
            if(chbxServerOutput.IsChecked.GetValueOrDefault() == true)
            {
                return FileType.FT_CC_SERVER;
            }

            if (chbxDicomServerOutput.IsChecked.GetValueOrDefault() == true)
            {
                return FileType.FT_DICOM_SERVER;
            }

            if (chbxDicomServerOutputStowRS.IsChecked.GetValueOrDefault() == true)
            {
                return FileType.FT_DICOM_SERVER_STOWRS;
            }

            return FileType.FT_LOCAL;
        }
        /// <summary>
        /// A checked direct-folder box selects SFT_CCFOLDER; unchecked or indeterminate selects
        /// SFT_CCBARCODEPARSE.
        /// </summary>
        public ServerFolderType GetServerFolderType()
        {
            if (chbxServerDirectFolder.IsChecked.GetValueOrDefault() == true)
            {
                return ServerFolderType.SFT_CCFOLDER;
            }

            return ServerFolderType.SFT_CCBARCODEPARSE;
        }
        /// <summary>
        /// A checked slide-name box makes the slide name the barcode source; otherwise the barcode
        /// itself is used.
        /// </summary>
        public BarcodeSource GetBarcodeSource()
        {
            if (checkboxUseSlideNameAsBarcode.IsChecked.GetValueOrDefault() == true)
                return BarcodeSource.BCS_SLIDENAME;
            return BarcodeSource.BCS_BARCODE;
        }
        #endregion
    }

}
