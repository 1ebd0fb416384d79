/*
 * Finishes one slide conversion and drives the conversion queue. CleanupConvert runs after a
 * conversion attempt. It releases the COM slide objects held in the shared fields, maps the
 * command's status onto cleanup for local, Case Center or DICOM outputs, applies the configured
 * input-slide action, logs the result, and then either restarts the same command or calls
 * ConvertNext. ConvertNext walks m_Commands from a given index and starts the first command still
 * eligible to run. The error and issue handlers build localized error texts from the converter's
 * HRESULT and issue list. The DICOM series UID helpers read or write slide parameters on a Case
 * Center connection before and during a conversion.
 */
using ClCHand.wrapper;
using Converter.Common;
using Converter.XliffEnums;
using SlideConverterManaged;
using SlideConverterManaged.XliffEnums;
using SlideConverterManagedInterface;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Converter
{
    public partial class MainWindow : Window
    {
        #region Cleanup

        /// <summary>
        /// Runs once per finished, failed or stopped conversion. The order matters: COM slides are
        /// released first, so a release failure turns the command into Error before the status
        /// branches run. Status branches are chosen while Progress still holds its final value. The
        /// input-slide action, logging and queue continuation come last and see the final status.
        /// It ends by saving the queue document.
        /// </summary>
        private void CleanupConvert(Command c)
        {
            // Sets the current thread's UI culture to the app override, so every localized status
            // text fetched below uses that culture.
            Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;

            // Fetched once up front and reused by every slide deletion below. Either may be null,
            // which is why calls on them use ?. or a null check.
            SeClientConnectionHandler clc = GetInputConnection(c);
            SeClientConnectionHandler clo = GetOutputConnection(c);

            c.UpdateQueueNodeConversionAttemptCount(false);

            c.progressCommand = null;

            // The streamed MRXS slides are closed and released here. Setting the fields to null
            // makes every later "!= null" check skip them, so no slide is closed twice.
            if (c.InputFormat == SlideFormat.MRXS && m_slideInput != null)
            { // Deleting the slide for the streamed input is handled here not in the converter.
                try
                {
                    m_slideInput.CloseSlide();
                    Marshal.FinalReleaseComObject(m_slideInput);
                    m_slideInput = null;
                }
                catch (Exception ex)
                {
                    // Any release failure follows one pattern: Error status, a connection-error
                    // text with the HRESULT appended, and finishedsuccess false. Because this runs
                    // before the status branches, such a failure routes the command into the Error
                    // branch below.
                    c.Status = ConvertStatus.Error;
                    c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                    c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                    c.finishedsuccess = false;
                }
            }

            if (c.OutputFormat == SlideFormat.MRXS && m_slideOutput != null)
            { // Deleting the slide for the streamed output is handled here not in the converter.
                try
                {
                    m_slideOutput.CloseSlide();
                    Marshal.FinalReleaseComObject(m_slideOutput);
                    m_slideOutput = null;
                }
                catch (Exception ex)
                {
                    c.Status = ConvertStatus.Error;
                    c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                    c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                    c.finishedsuccess = false;
                }
            }

            // Exactly one of the following status branches runs. Each one decides whether the
            // command is re-queued, marked failed or finished, and what is removed from the output
            // target.
            if (c.Status == ConvertStatus.Error) // Internal conversion error.
            {
                if (c.OutputType == FileType.FT_LOCAL)
                {
                    c.Status = ConvertStatus.Error;
                    // For a local target the partially written output is removed, so a failed run
                    // leaves no incomplete slide on disk.
                    DeleteOutput(c);
                }
                else if (c.OutputType == FileType.FT_CC_SERVER) // Output is Case Center.
                {
                    // For Case Center output, the output slide and any remnant are released first.
                    // Then the server-side output slide is deleted and its scanning state is
                    // updated.
                    try
                    {
                        if (m_slideOutput != null)
                        {
                            m_slideOutput.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideOutput);
                            m_slideOutput = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        c.Status = ConvertStatus.Error;
                        c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                        c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                        c.finishedsuccess = false;
                    }

                    try
                    {
                        if (m_slideInputRemnant != null)
                        {
                            m_slideInputRemnant.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideInputRemnant);
                            m_slideInputRemnant = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        c.Status = ConvertStatus.Error;
                        c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                        c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                        c.finishedsuccess = false;
                    }

                    try
                    {
                        clo?.DeleteSlide(m_strOutputSlideID);
                    }
                    catch (Exception ex)
                    {
                        // A failed server delete is not reported on the command. The connection
                        // pool gets the HRESULT and may drop the connection, so the next use does
                        // not reuse a dead slot.
                        ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clo);
                    }

                    //Set new server state for slides
                    SetServerSlideState(m_strOutputSlideID,
                        m_slideInputRemnant == null ? ServerScanningState.Failed : ServerScanningState.ConversionFailure,
                        m_slideInputRemnant == null,
                        0.0,
                        unchecked((int)0x80004005),
                        App.returnStatusText(c.Status));
                }

                // Pushes the updated status into the command's queue node so the persisted queue
                // matches the command.
                c.UpdateQueueNodeConversionStatus();
            }
            else if (c.Status == ConvertStatus.InitError) // Converter initialization error.
            {
                // InitError becomes Error here. All later steps, such as the failed-conversion
                // input action and logging, then treat it like any other failure.
                c.Status = ConvertStatus.Error;

                //Set new server state for slides
                SetServerSlideState(m_strOutputSlideID, ServerScanningState.Failed, m_slideInputRemnant == null, 0.0, unchecked((int)0x80004005), App.returnStatusText(c.Status));

                try
                {
                    clo?.DeleteSlide(m_strOutputSlideID);
                }
                catch (Exception ex)
                {
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clo);
                }

                if (m_slideOutput != null)
                {
                    try
                    {
                        m_slideOutput.CloseSlide();
                        Marshal.FinalReleaseComObject(m_slideOutput);
                        m_slideOutput = null;
                    }
                    catch (Exception ex)
                    {
                        c.Status = ConvertStatus.Error;
                        c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                        c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                        c.finishedsuccess = false;
                    }
                }

                c.UpdateQueueNodeConversionStatus();
            }
            else if (c.Status == ConvertStatus.Stopping || c.Status == ConvertStatus.Stopped)
            {
                // A stop puts the command back to Queued so it can run again. A local output is
                // deleted because it is incomplete.
                if (c.OutputType == FileType.FT_LOCAL) // Output is local file.
                {
                    c.Status = ConvertStatus.Queued;
                    DeleteOutput(c);
                }
                else if (c.OutputType == FileType.FT_CC_SERVER) // Output is Case Center.
                {
                    // The Case Center output is reset the same way as in the Error branch, but the
                    // command ends up Queued unless a release step fails and sets Error.
                    c.Status = ConvertStatus.Queued;

                    try
                    {
                        if (m_slideOutput != null)
                        {
                            m_slideOutput.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideOutput);
                            m_slideOutput = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        c.Status = ConvertStatus.Error;
                        c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                        c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                        c.finishedsuccess = false;
                    }

                    try
                    {
                        if (m_slideInputRemnant != null)
                        {
                            m_slideInputRemnant.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideInputRemnant);
                            m_slideInputRemnant = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        c.Status = ConvertStatus.Error;
                        c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                        c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                        c.finishedsuccess = false;
                    }

                    try
                    {
                        clo?.DeleteSlide(m_strOutputSlideID);
                    }
                    catch (Exception ex)
                    {
                        ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clo);
                    }

                    //Set new server state for slides
                    SetServerSlideState(m_strOutputSlideID,
                        m_slideInputRemnant == null ? ServerScanningState.Failed : ServerScanningState.ConversionFailure,
                        m_slideInputRemnant == null,
                        0.0,
                        unchecked((int)0x80004005),
                        App.returnStatusText(c.Status));
                }
                else if (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS) // Output is DICOM server.
                {
                    // A DICOM server target has nothing released or deleted here. The command is
                    // only re-queued.
                    c.Status = ConvertStatus.Queued;
                }

                c.UpdateQueueNodeConversionStatus();
            }
            else if (c.Status == ConvertStatus.MissingInput) // Input is not available any more.
            {
                // The status stays MissingInput. Only the message and the failure flag are set, so
                // the status text at the end reports the missing input.
                if (c.OutputType == FileType.FT_LOCAL) // Output is local file.
                {
                    c.errormessage = App.returnStatusText(ConvertStatus.MissingInput);
                    c.finishedsuccess = false;
                }
                else if (c.OutputType == FileType.FT_CC_SERVER) // Output is Case Center.
                {
                    //Set new server state for slides
                    SetServerSlideState(m_strOutputSlideID, ServerScanningState.Failed, m_slideInputRemnant == null, 0.0, unchecked((int)0x80004005), App.returnStatusText(c.Status));

                    if (m_slideOutput != null)
                    {
                        try
                        {
                            m_slideOutput.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideOutput);
                            m_slideOutput = null;
                        }
                        catch (Exception ex)
                        {
                            c.Status = ConvertStatus.Error;
                            c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                            c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                            c.finishedsuccess = false;
                        }
                    }
                }
                else if (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS) // Output is DICOM server.
                {
                    c.errormessage = App.returnStatusText(ConvertStatus.MissingInput);
                    c.finishedsuccess = false;
                }

                c.UpdateQueueNodeConversionStatus();
            }
            else if (c.Status == ConvertStatus.Warning && c.Progress == 100) // The conversion finished with warning.
            {
                // The output file name is written into the queue node only for completed runs:
                // this branch and nothing else.
                c.UpdateQueueNodeOutputFileName();
                c.UpdateQueueNodeConversionStatus();

                c.finishedsuccess = true;
            }
            else if (c.Status == ConvertStatus.InProgress && c.Progress == 100) // The conversion finished.
            {
                // A completed run with no earlier status change becomes Finished.
                c.Status = ConvertStatus.Finished;
                c.finishedsuccess = true;

                //Set new server state for slides and close output
                if (c.OutputType == FileType.FT_CC_SERVER)
                {

                    // Marks the Case Center slide as scanned with full progress (1.0), a zero
                    // result code and an empty message.
                    SetServerSlideState(m_strOutputSlideID, ServerScanningState.Scanned, m_slideInputRemnant == null, 1.0, 0, "");

                    if (m_slideOutput != null)
                    {
                        try
                        {
                            m_slideOutput.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideOutput);
                            m_slideOutput = null;
                        }
                        catch (Exception ex)
                        {
                            c.Status = ConvertStatus.Error;
                            c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                            c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                            c.finishedsuccess = false;
                        }
                    }
                }

                // The BOT overflow retry counter starts again at zero after any successful
                // conversion. The command's queue node is removed because it is done.
                m_CallBOTOverflowEventCounter = 0;
                c.DeleteQueueNode();
            }

            // isWarning overrides whatever status the branches above produced, including Finished
            // or Error. The later input-slide action and logging therefore see Warning.
            if (c.isWarning)
            {
                c.Status = ConvertStatus.Warning;

                AddWarningText(c, c.isWarningMessage);
                c.ProgressText = App.returnStatusText(c.Status);
            }

            // Remnant cleanup runs only for a DICOM input converted to Case Center that ended
            // Finished. A Warning status from the override above skips it.
            if (c.InputFormat == SlideFormat.DICOM && c.OutputType == FileType.FT_CC_SERVER)
            {
                if (c.Status == ConvertStatus.Finished)
                {
                    if (m_slideInputRemnant != null) // There is a remnant only if the output full resolution zoom level was provided by the input.
                    { // We should remove the generated remnant slide on the server.
                        try
                        {
                            m_slideInputRemnant.CloseSlide();
                            Marshal.FinalReleaseComObject(m_slideInputRemnant);
                            m_slideInputRemnant = null;

                            ((ISeClientConnectionHandler11)clo).DeleteSlide2(m_strOutputSlideID, false, true);
                        }
                        catch (Exception ex)
                        {
                            c.Status = ConvertStatus.Error;
                            c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                            c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                            c.finishedsuccess = false;

                            ErrorLog.ErrorLogSingleton.Instance.AddStringLogToFile(ErrorLog.CallerInfo.GetCurrent(), "Remnant slide deletion error.");
                        }
                    }
                }
            }

            // The Case Center input slide is always released here. The server copy is deleted only
            // when the matching setting is 1 and the permission check passes.
            if (c.InputType == FileType.FT_CC_SERVER)
            {
                if (m_slideInput != null)
                {
                    try
                    {
                        m_slideInput.CloseSlide();
                        Marshal.FinalReleaseComObject(m_slideInput);
                        m_slideInput = null;
                    }
                    catch (Exception ex)
                    {
                        c.Status = ConvertStatus.Error;
                        c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                        c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                        c.finishedsuccess = false;
                    }
                }

                // Only code 1 (delete) is handled for Case Center input. Any other action value
                // leaves the server slide in place.
                if (c.Status == ConvertStatus.Finished && c.swActionForInputSlideOfFinishedConversions == 1)
                {
                    try
                    {
                        if (CheckIfCanDelete(c) && clc != null)
                            clc.DeleteSlide(c.InputSlide.id);
                    }
                    catch (Exception ex)
                    {
                        ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clc);
                    }
                }
                else if (c.Status == ConvertStatus.Warning && c.swActionForInputSlideOfWarningConversions == 1)
                {
                    try
                    {
                        if (CheckIfCanDeleteWithWarning(c) && clc != null)
                            clc.DeleteSlide(c.InputSlide.id);
                    }
                    catch (Exception ex)
                    {
                        ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clc);
                    }
                }
            }
            else if (c.InputType == FileType.FT_LOCAL) // Input is local file.
            {
                // Any exception from the checks, the delete or the move is swallowed here, so the
                // rest of cleanup and the queue continuation still run.
                try
                {
                    if (c.Status == ConvertStatus.Finished)
                    {
                        if (c.swActionForInputSlideOfFinishedConversions == 1)
                        {
                            if (CheckIfCanDelete(c))
                                DeleteInput(c);
                        }
                        else if (c.swActionForInputSlideOfFinishedConversions == 2)
                        {
                            if (CheckIfCanMove(c))
                                MoveInput(c);
                        }
                    }
                    else if (c.Status == ConvertStatus.Warning)
                    {
                        if (c.swActionForInputSlideOfWarningConversions == 1)
                        {
                            if (CheckIfCanDeleteWithWarning(c))
                                DeleteInput(c);
                        }
                        else if (c.swActionForInputSlideOfWarningConversions == 2)
                        {
                            if (CheckIfCanMove(c))
                                MoveInput(c);
                        }
                    }
                    else if (c.Status == ConvertStatus.Error)
                    {
                        if (c.swActionForInputSlideOfFailedConversions == 2)
                        {
                            if (CheckIfCanMove(c))
                                MoveInput(c);
                        }
                    }
                }
                catch { }
            }

            // Progress is reset only after every branch above has read it. Resetting it earlier
            // would stop the "Progress == 100" branches from matching.
            c.ProgressText = App.returnStatusText(c.Status);
            c.Progress = 0;

            c.conversionEndGross = DateTime.Now;

            // The post-conversion program runs only for successful runs. It can turn the status
            // into Warning, so the status text is refreshed afterwards.
            if (c.Status == ConvertStatus.Finished || c.Status == ConvertStatus.Warning)
            {
                CallExternalApplication(c);

                c.ProgressText = App.returnStatusText(c.Status);
            }

            // Re-queued commands are not logged because their run is not complete. The log is
            // saved right after each entry.
            if (Converter.Properties.Settings.Default.Logging && c.Status != ConvertStatus.Queued)
            {
                ConversionLog.Instance.AddConversionLog(c);
                ConversionLog.Instance.Save();
            }

            // Commands added as part of a folder do not drive the queue here. Only other commands
            // close the PACS dialog and pick the next work.
            if (!c.isFolderAdd)
            {
                ClosePacsUploadWarningDlg();
                m_bIsConverting = false;

                // A stopped command that is still meant to run (Queued while m_bSetToStarted)
                // restarts at once instead of moving on through the queue.
                if (c.Status == ConvertStatus.Queued && m_bSetToStarted)
                {
                    StartConvertingSlide(c);
                }
                else if (m_BOTOverflowEvent == null)
                {
                    // If no command is Queued, the search falls back to the current command's
                    // index, so ConvertNext continues with the command after it.
                    int actIndex = m_Commands.IndexOf(c);

                    foreach (Command ctemp in m_Commands)
                    {
                        if (ctemp.Status == ConvertStatus.Queued)
                        {
                            // The index is one before the first Queued command, because
                            // ConvertNext starts at index + 1. Example: with [Finished, Finished,
                            // Queued], the first Queued is at 2, actIndex is 1, and ConvertNext
                            // starts at 2.
                            actIndex = m_Commands.IndexOf(ctemp) - 1;

                            if (actIndex < -1)
                            {
                                // The lower bound is -1, so ConvertNext never starts below index
                                // 0.
                                actIndex = -1;
                            }

                            break;
                        }
                    }

                    ConvertNext(actIndex);
                }
            }

            // The queue document is saved last, after every status and queue-node change above.
            QueueDocument.Instance.Save();
        }

        /// <summary>
        /// Removes finished commands from the queue when the setting for the command's caller type
        /// is on. Manual GUI or viewer items, external command or scanner items, folder-monitoring
        /// items and server-link items each have their own setting. Commands whose InputSlide is
        /// null are left alone.
        /// </summary>
        private void RemoveFinishedFromQueueByCallingType(Command c)
        {
            List<Command> removableItems = new List<Command>();

            foreach (Command command in listFilesSelected.Items)
            {
                if (command.Status == ConvertStatus.Finished && command.InputSlide != null)
                {
                    if (((command.InputSlide.caller == CallerApp.WpfGui || command.InputSlide.caller == CallerApp.CaseViewer) && Converter.Properties.Settings.Default.RemoveManualFinishedItem) ||
                        ((command.InputSlide.caller == CallerApp.ExternalCommand || command.InputSlide.caller == CallerApp.Scanner) && Converter.Properties.Settings.Default.RemoveExternalFinishedItem) ||
                        (command.InputSlide.caller == CallerApp.FolderMonitoring && Converter.Properties.Settings.Default.RemoveDirMonFinishedItem) ||
                        (command.InputSlide.caller == CallerApp.ServerLink && Converter.Properties.Settings.Default.RemoveServerLinkFinishedItem))
                    {
                        // The slide and folder references are cleared before the command is
                        // dropped from m_Commands.
                        command.InputSlide = null;
                        command.OutputSlide = null;
                        command.OutputServerFolder = null;
                        removableItems.Add(command);
                    }
                }
            }

            // Removal happens in a second loop after the scan, so the collection being enumerated
            // is not changed during the scan.
            foreach (Command removable in removableItems)
            {
                m_Commands.Remove(removable);
            }

            // When the list is empty, the select-all checkbox and the delete-all button are
            // disabled. The two Init calls then refresh the other delete buttons.
            if (listFilesSelected.Items.Count == 0)
            {
                checkboxAllSelected.IsChecked = false;
                checkboxAllSelected.IsEnabled = false;
                btnDeleteAll.IsEnabled = false;
            }

            InitDeleteButton();
            InitBtnDeleteFinished();
        }

        /// <summary>
        /// Starts the program set in the settings after a local output is produced. The template
        /// string is used after substitution: &lt;SLIDEPATH&gt; becomes the quoted output path and
        /// &lt;FORMAT&gt; becomes a format token. The first space outside quotes separates the
        /// program from its arguments.
        /// </summary>
        private void CallExternalApplication(Command c)
        {
            if (c.OutputType == FileType.FT_LOCAL && Converter.Properties.Settings.Default.ApplicationCallAfterConverting && Converter.Properties.Settings.Default.ApplicationCallAfterConvertingSettings != "")
            {
                try
                {
                    string arg_string = Converter.Properties.Settings.Default.ApplicationCallAfterConvertingSettings;
                    arg_string = arg_string.Replace("<SLIDEPATH>", "\"" + c.OutputFile + "\"");

                    // Output formats not listed below leave the token empty, so <FORMAT> is
                    // replaced with nothing.
                    string format = "";
                    switch (c.OutputFormat)
                    {
                        case SlideFormat.MRXS:
                            format = "mrxs";
                            break;
                        case SlideFormat.DICOM:
                            format = "dicom";
                            break;
                        case SlideFormat.SVS:
                            format = "svs";
                            break;
                        case SlideFormat.TIFF:
                            format = "tiledtiff";
                            break;
                        case SlideFormat.ROCHE:
                            format = "rochetiff";
                            break;
                    }
                    arg_string = arg_string.Replace("<FORMAT>", format);

                    // The regex matches runs of spaces followed by an even number of quotes up to
                    // the end, which means spaces outside quoted parts. Example: for viewer.exe "a
                    // b.mrxs" mrxs, the split gives viewer.exe, then "a b.mrxs", then mrxs.
                    // Element 0 is the program.
                    string app = Regex.Split(arg_string, @" +(?=(?:[^\""]*\""[^\""]*\"")*[^\""]*$)")[0];
                    // Skips the program name plus one separator character. Example: the arguments
                    // become "a b.mrxs" mrxs. A template with no space after the program makes
                    // Substring throw, which the catch below turns into a warning.
                    string arg = arg_string.Substring(app.Length + 1);

                    Process.Start(app, arg);
                }
                catch
                {
                    // Any failure, in parsing the template or in starting the process, turns the
                    // conversion into a Warning with a localized message. It never becomes an
                    // Error.
                    c.Status = ConvertStatus.Warning;
                    AddWarningText(c, (string)App.ResourceLocalizer.GetString(RESOURCES.labelWarningExternalCallFailed));
                }
            }
        }
        #endregion

        #region Proccess conversion

        /// <summary>
        /// Advances the queue from position index + 1. Commands that cannot run are skipped by
        /// calling itself with the next index, one nested call per skipped command, until it starts
        /// a conversion or passes the end of m_Commands. Passing -1 starts at the first command.
        /// </summary>
        private void ConvertNext(int index)
        {
            // Event handlers are removed from the old worker before it is dropped, so a finished
            // worker cannot call back into this window again.
            if (m_bwConvert != null)
            {
                m_bwConvert.DoWork -= new DoWorkEventHandler(bwConvert_DoWork);
                m_bwConvert.ProgressChanged -= new ProgressChangedEventHandler(bwConvert_ProgressChanged);
                m_bwConvert.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwConvert_RunWorkerCompleted);
            }
            m_bwConvert = null;

            int i = index + 1;

            // The overall progress shows how many commands come before the one being examined.
            // Example: index -1 with 3 commands shows "0/3" and value 0.
            progressAllValue.Tag = i.ToString() + "/" + (m_Commands.Count()).ToString();
            progressAllValue.Value = i;

            if (i != m_Commands.Count())
            {
                // While stop-all is set, nothing new starts. If the window is closing, the queue
                // stops and the window closes. Otherwise the recursion runs on to the end of the
                // queue, where the flags are reset.
                if (m_bStopAll)
                {
                    if (m_bIsClose)
                    {
                        m_bIsConverting = false;
                        Close();
                    }
                    else
                    {
                        ConvertNext(i);
                    }
                }
                else
                {
                    // Finished, NotConnected, Warning and Error commands are never restarted by
                    // this walk. Only other states become the current command.
                    if (m_Commands[i].Status != ConvertStatus.Finished && m_Commands[i].Status != ConvertStatus.NotConnected && m_Commands[i].Status != ConvertStatus.Warning && m_Commands[i].Status != ConvertStatus.Error)
                    {
                        m_cmdCurrent = m_Commands[i];

                        if (m_cmdCurrent.Status != ConvertStatus.Finished && m_cmdCurrent.Status != ConvertStatus.NotConnected)
                        {
                            // During auto-start, only commands that are exactly Queued start.
                            // Other non-terminal states, such as stopped ones, are passed over.
                            if (m_bIsAutoStart && m_cmdCurrent.Status != ConvertStatus.Queued)
                            {
                                ConvertNext(i);
                            }
                            else
                            {
                                StartConvertingSlide(m_cmdCurrent);
                            }
                        }
                        else
                        {
                            ConvertNext(i);
                        }
                    }
                    else
                    {
                        ConvertNext(i);
                    }
                }
            }
            else
            {
                // The end of the queue has been reached. The overall progress is cleared and
                // hidden, and the converting and auto-start flags are reset.
                progressAllValue.Tag = "";
                progressAllValue.Value = 0;

                progressContent.Visibility = System.Windows.Visibility.Collapsed;

                m_bIsConverting = false;
                m_bIsAutoStart = false;

                if (m_bIsClose)
                {
                    Close();
                }

                // A silent run with a hidden window ends the application window once the queue is
                // empty.
                if (Visibility!= Visibility.Visible && App.AppOptions.Silent)
                {
                    Close();
                }

            }
        }

        #endregion

        #region Handling errors/warning

        /// <summary>
        /// Turns a failed conversion into a localized error text on the command. It always returns
        /// true. A stop-all in progress leaves the command alone. An empty message becomes a
        /// generic unknown error. For DICOM output, the HRESULT selects either the BOT overflow
        /// message or a matching message from the converter's issue list.
        /// </summary>
        private bool HandleConversionError(Command c)
        {
            if (m_bStopAll && c.Status == ConvertStatus.Stopping)
            {
                return true;
            }

            if (c.errormessage == string.Empty || c.errormessage == null)
            {
                c.Status = ConvertStatus.Error;
                c.errormessage = (string)App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_UNKNOWN);
                return true;
            }

            if (c.OutputFormat == SlideFormat.DICOM)
            {
                // Masking with 0xFFFFFFFF turns a negative int HRESULT into its unsigned 32-bit
                // value, so it can be compared with the hex constant. Example: -1342177023 becomes
                // 0xB0000101 (2952790273).
                long lHResult = (c.ConversionHResult & 0xFFFFffff);

                // This code is treated as a DICOM BOT overflow. The converter reports the last
                // frame that fitted, and that frame number becomes the command's frame limit.
                if (lHResult == 0xB0000101)
                {
                    if (m_SlideConverter != null)
                    {
                        int iLastFrameNumber = m_SlideConverter.DicomLastFrameNumberOnBotOverflow;
                        if (iLastFrameNumber >= 0)
                        {
                            // Storing the last frame number limits the frame count for a later
                            // retry of this command.
                            c.swDicomMaxFrame = iLastFrameNumber;

                            c.errormessage = (string)App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_DCM_BOT_OVERFLOW, iLastFrameNumber);

                            c.errormessage = AppendErrorCode(c.errormessage, lHResult);

                            // Creating this event blocks the normal queue advance in
                            // CleanupConvert, because that step runs only when m_BOTOverflowEvent
                            // is null. DoBOTOverFlowEvent then handles what happens next.
                            m_BOTOverflowEvent = new CBOTOverflowEvent();
                            m_BOTOverflowEvent.BOTOverflowEventHadler += new DBOTOverflowEventHadler(DoBOTOverFlowEvent);

                        }
                        else
                        {
                            // A negative frame number means no usable limit, so the frame limit is
                            // reset to 0 and a generic error is reported.
                            c.swDicomMaxFrame = 0;

                            c.errormessage = (string)App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_UNKNOWN);

                            c.errormessage = AppendErrorCode(c.errormessage, lHResult);
                        }
                    }
                }
                else
                {
                    if (m_SlideConverter != null)
                    {
                        List<Tuple<int, string, object[]>> lstRrrorMessage = m_SlideConverter.ConversionIssueMessages;
                        foreach (Tuple<int, string, object[]> message in lstRrrorMessage)
                        {
                            // Only issues whose code equals the conversion HRESULT are considered.
                            // Their name must parse as a shared resource key to be localized with
                            // the issue's arguments.
                            if (c.ConversionHResult == message.Item1)
                            {
                                string sErrorMessage = null;
                                if (Enum.TryParse<SlideConverterManaged.XliffEnums.SHAREDRESOURCES>(message.Item2, out var enumValue))
                                {
                                    if (_sharedLocalizer != null)
                                    {
                                        sErrorMessage = (string)_sharedLocalizer.GetString(enumValue, message.Item3);
                                        sErrorMessage = AppendErrorCode(sErrorMessage, message.Item1);
                                    }
                                }

                                if (sErrorMessage == null)
                                {
                                    // An issue with a matching code that cannot be localized sets
                                    // the generic text, but the search continues, so a later
                                    // localizable match can still replace it.
                                    c.errormessage = (string)App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_UNKNOWN);
                                }
                                else
                                {
                                    // The first localizable match wins. Characters not valid in
                                    // XML are removed, so the message can be stored in the XML
                                    // queue and log documents.
                                    c.errormessage = XmlHelper.RemoveInvalidXmlChars(sErrorMessage);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Checks before a conversion that the Case Center input slide has no DICOM series UID yet.
        /// It applies only when sending the UID is on and the output is DICOM. On any problem it
        /// sets InitError on both the command and the current command, sets a message and returns
        /// false.
        /// </summary>
        private bool CheckDicomSeriesUIDPresenceForSlideOnCC(Command c)
        {
            if (!c.SendDicomSeriesUID || SlideFormat.DICOM != c.OutputFormat)
            {
                return true;
            }

            SeClientConnectionHandler clc = GetInputConnection(c);

            if (clc == null)
            {
                c.Status = ConvertStatus.InitError;
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
                return false;
            }

            // Series UID handling needs server version 3.010115 or later. Older servers stop the
            // command with an "unsupported" message.
            if (clc.GetServerVersion() < 3.010115)
            {
                c.Status = ConvertStatus.InitError;
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.errormessage = (string)App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_DICOM_SERIESUID_HANDLING_NOT_SUPPORTED_BY_CC);
                return false;
            }

            int[] ptagArray = new int[1];
            // Parameter tag 19 is the one the upload below fills with the series UID.
            ptagArray[0] = 19;
            object pParams = null;
            object plResults = null;

            try
            {
                clc.GetSlideParams(c.InputSlide.id,
                    (object)ptagArray,
                    out pParams, out plResults);
            }
            catch (Exception ex)
            {
                ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clc);
                c.Status = ConvertStatus.InitError;
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.errormessage = App.returnStatusText(ConvertStatus.DownloadError);
                c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                return false;
            }
            // The result is a two-row table indexed by tag: row 1 holds the values, so [1, 19] is
            // the stored series UID.
            string sSeriesUID = ((object[,])pParams)[1, ptagArray[0]].ToString();

            // A non-empty UID means the slide already has a series, and the conversion is refused.
            // An empty string lets it continue.
            if (string.Empty != sSeriesUID)
            {
                c.Status = ConvertStatus.InitError;
                m_cmdCurrent.Status = ConvertStatus.InitError;
                c.errormessage = (string)App.ResourceLocalizer.GetString(RESOURCES.E_CNV_ERROR_DICOM_SERIESUID_FOR_SLIDE_ON_CC_ALREADY_PRESENT);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Writes the series and study UIDs generated by the converter back onto the Case Center
        /// input slide. It does this only while the conversion is in progress, the input is on Case
        /// Center, the output is DICOM, and the input utilization, taken from the command or its
        /// connection, equals 1. In every other case it returns true and does nothing.
        /// </summary>
        private bool UploadDicomSeriesUIDForInputSlideOnCC(Command c)
        {
            if (!c.SendDicomSeriesUID || ConvertStatus.InProgress != c.Status || FileType.FT_CC_SERVER != c.InputType
                || SlideFormat.DICOM != c.OutputFormat || (c.InputUtilization != 1 && !(c.InputConnection?.utilization == 1)))
            {
                return true;
            }

            if (m_SlideConverter == null)
            {
                c.Status = ConvertStatus.Error;
                m_cmdCurrent.Status = ConvertStatus.Error;
                c.errormessage = App.returnStatusText(ConvertStatus.Error);
                return false;
            }

            // The UIDs are the ones the converter last wrote into the DICOM output, so the input
            // slide on the server refers to that output series.
            return UploadDicomSeriesUIDForSlideOnCC(c,
                GetInputConnection(c),
                c.InputSlide.id,
                m_SlideConverter.DicomLastSlideUID,
                m_SlideConverter.DicomLastStudyInstanceUID);
        }
        /// <summary>
        /// Writes the series and study UIDs of a DICOM input onto the Case Center output slide.
        /// This happens only when no remnant slide exists, sending is on, the run is in progress,
        /// and the output connection or slide has utilization 1. Otherwise it returns true and does
        /// nothing.
        /// </summary>
        private bool UploadDicomSeriesUIDForOutputSlideOnCC(Command c)
        {
            if (null != m_slideInputRemnant || !c.SendDicomSeriesUID || ConvertStatus.InProgress != c.Status || FileType.FT_CC_SERVER != c.OutputType
                || SlideFormat.DICOM != c.InputFormat || (c.OutputConnection?.utilization != 1 && c.OutputSlide?.utilization != 1))
            {
                return true;
            }

            if (null == c.InputSlide.path)
            {
                c.Status = ConvertStatus.Error;
                m_cmdCurrent.Status = ConvertStatus.Error;
                c.errormessage = App.returnStatusText(ConvertStatus.Error);
                return false;
            }

            string sSeriesUID;
            string sStudyInstanceUID;

            try
            {
                // The UIDs are read from the DICOM input file at InputSlide.path. Any read failure
                // stops the command with an Error that includes the HRESULT.
                sSeriesUID = ConverterHelperWrapper.GetDicomSlideID(c.InputSlide.path, out sStudyInstanceUID);
            }
            catch (Exception ex)
            {
                c.Status = ConvertStatus.Error;
                m_cmdCurrent.Status = ConvertStatus.Error;
                c.errormessage = App.returnStatusText(ConvertStatus.Error);
                c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                return false;
            }

            return UploadDicomSeriesUIDForSlideOnCC(c,
                GetOutputConnection(c),
                c.OutputSlide.id,
                sSeriesUID,
                sStudyInstanceUID);
        }
        /// <summary>
        /// Shared writer for both upload directions. It sends tag 19 with the series UID and tag 21
        /// with the study instance UID to one slide. It returns false and sets Error on both the
        /// command and the current command when an argument is missing, there is no connection, or
        /// the write fails.
        /// </summary>
        private bool UploadDicomSeriesUIDForSlideOnCC(Command c, SeClientConnectionHandler? clc, string? strSlideID, string? strDicomSeriesUID, string? strDicomStudyInstanceUID)
        {
            if (null == c || null == strSlideID || null == strDicomSeriesUID || null == strDicomStudyInstanceUID || null == m_SlideConverter)
            {
                c.Status = ConvertStatus.Error;
                m_cmdCurrent.Status = ConvertStatus.Error;
                c.errormessage = App.returnStatusText(ConvertStatus.Error);
                return false;
            }

            if (null == clc)
            {
                c.Status = ConvertStatus.Error;
                m_cmdCurrent.Status = ConvertStatus.Error;
                c.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                return false;
            }

            // Layout: row 0 holds the parameter tags and row 1 their values, with one column per
            // parameter. This matches the [1, tag] reading used in the presence check.
            object[,] pParamsWrite = new object[2, 2];
            pParamsWrite[0, 0] = 19;
            pParamsWrite[1, 0] = strDicomSeriesUID;
            pParamsWrite[0, 1] = 21;
            pParamsWrite[1, 1] = strDicomStudyInstanceUID;

            try
            {
                clc.SetSlideParams(strSlideID,
                    (object)pParamsWrite);
            }
            catch (Exception ex)
            {
                // A failed write reports UploadError with the HRESULT. The pool may drop the
                // connection if the HRESULT shows an expired or missing slot.
                ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, clc);
                c.Status = ConvertStatus.Error;
                m_cmdCurrent.Status = ConvertStatus.Error;
                c.errormessage = App.returnStatusText(ConvertStatus.UploadError);
                c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);

                return false;
            }

            return true;
        }
        /// <summary>
        /// Collects the converter's non-fatal issues into the command's error text. Every issue
        /// that can be localized is written to the error log, but only the first three appear in
        /// the message. Any localized issue makes the command a Warning. It always returns true,
        /// and it does nothing during a stop-all.
        /// </summary>
        private bool HandleConversionIssueMessages(Command c)
        {
            if (m_bStopAll)
            {
                return true;
            }

            List<Tuple<int, string, object[]>> lstMessages = m_SlideConverter.ConversionIssueMessages;

            // i counts only issues that could be localized. Issues with an unknown resource name
            // are neither shown, logged nor counted.
            int i = 0;
            foreach (Tuple<int, string, object[]> message in lstMessages)
            {
                string messageString = null;
                if (Enum.TryParse<SlideConverterManaged.XliffEnums.SHAREDRESOURCES>(message.Item2, out var enumValue))
                {
                    if (_sharedLocalizer != null)
                    {
                        messageString = (string)_sharedLocalizer.GetString(enumValue, message.Item3);
                    }
                }

                if (messageString != null)
                {
                    if (i < 3) // Don't display all the issues only the first three.
                    {
                        c.errormessage += messageString;

                        c.errormessage = AppendErrorCode(c.errormessage, message.Item1);

                        // The blank-line separator is added after each shown issue except the last
                        // entry of the list. Example: with 5 localizable issues, the first three
                        // are each followed by "\n\n".
                        if (i < lstMessages.Count - 1)
                        {
                            c.errormessage += "\n\n";
                        }
                    }

                    if (messageString != null)
                    {
                        ErrorLog.ErrorLogSingleton.Instance.AddStringLogToFile(ErrorLog.CallerInfo.GetCurrent(), messageString);
                    }

                    i++;
                }
            }

            // Example: with 5 localizable issues, i ends at 5, so the hint is appended after the
            // three shown messages.
            if (i > 4)
            {
                c.errormessage += "See more in log file...";
            }

            // Any localized issue, even a single one, marks the command as Warning.
            if (i > 0)
            { // Set the warning mark on the status bar.
                c.Status = ConvertStatus.Warning;
            }

            return true;
        }
        #endregion

    }
}
