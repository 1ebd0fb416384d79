using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Converter.Common;
using Converter.XliffEnums;

namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: input and output clean-up after a conversion, stopping the converter.
    /// </summary>
    public partial class MainWindow : Window
    {
        // Helper program beside the converter that runs while the converter converts.
        private const string KEEP_ALIVE_PROCESS_NAME = _calvoNor.VersionInformation._ModuleName + "KeepAlive";

        private static readonly string ms_strProgressTextPreCaching = App.ResourceLocalizer.GetString(RESOURCES.labelProgressTextPreCaching);
        private static readonly string ms_strProgressTextPostfixUploading = App.ResourceLocalizer.GetString(RESOURCES.labelProgressTextPostfixUploading);
        private static readonly string ms_strProgressTextWaitingForEsponse = App.ResourceLocalizer.GetString(RESOURCES.labelProgressTextWaitingForResponse);

        /// <summary>
        /// The input slide of a finished job may be deleted when every other job of the same input slide has finished.
        /// </summary>
        private bool CheckIfCanDelete(Command c)
        {
            return !m_Commands.Any(x => x.ID != c.ID && IsSameInputSlide(x, c) && x.Status != ConvertStatus.Finished);
        }

        /// <summary>
        /// The input slide of a job finished with a warning may be deleted when every other job of the same input slide
        /// has finished, with or without a warning.
        /// </summary>
        private bool CheckIfCanDeleteWithWarning(Command c)
        {
            return !m_Commands.Any(x => x.ID != c.ID && IsSameInputSlide(x, c) &&
                x.Status != ConvertStatus.Finished && x.Status != ConvertStatus.Warning);
        }

        /// <summary>
        /// The input slide of a job may be moved when no other job of the same input slide is still to convert.
        /// </summary>
        private bool CheckIfCanMove(Command c)
        {
            return !m_Commands.Any(x => x.ID != c.ID && IsSameInputSlide(x, c) &&
                x.Status != ConvertStatus.Finished && x.Status != ConvertStatus.Warning && x.Status != ConvertStatus.Error);
        }

        private static bool IsSameInputSlide(Command x, Command c)
        {
            if (x.InputSlide == null || c.InputSlide == null || x.InputType != c.InputType)
                return false;

            return c.InputType == FileType.FT_CC_SERVER ? x.InputSlide.id == c.InputSlide.id : x.InputSlide.path == c.InputSlide.path;
        }

        /// <summary>
        /// Deletes the local input slide of a job: the files of the slide format and the other files of the slide.
        /// </summary>
        private void DeleteInput(Command c)
        {
            if (c.InputSlide == null)
                return;

            string strSlidePath = c.InputSlide.path;

            try
            {
                ConverterHelperWrapper.DeleteSlide(strSlidePath, (int)c.InputFormat);

                if (c.ListInputSlideFilesToHandle != null)
                {
                    string strSlideDirectory = Path.GetDirectoryName(strSlidePath);
                    foreach (string strFile in c.ListInputSlideFilesToHandle)
                    {
                        string strFilePath = Path.Combine(strSlideDirectory, strFile);
                        if (File.Exists(strFilePath))
                            File.Delete(strFilePath);
                    }
                }
            }
            catch (Exception)
            {
                if (c.Status == ConvertStatus.Finished)
                    c.Status = ConvertStatus.Warning;

                AddWarningText(c, XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelWarningInputDeleteFailed));
                DirMonitorRegisterSlideAsStucked(c, strSlidePath);
            }
        }

        /// <summary>
        /// Deletes what a failed or stopped conversion left of its local output slide.
        /// </summary>
        private void DeleteOutput(Command c)
        {
            if (string.IsNullOrEmpty(c.OutputFile))
                return;

            try
            {
                ConverterHelperWrapper.DeleteSlide(c.OutputFile, (int)c.OutputFormat);
            }
            catch (Exception ex)
            {
                ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), ex);
            }
        }

        /// <summary>
        /// Stops the converter. Stopping can take a while (file io, the data still to process), so it runs in its own
        /// thread; the conversion thread then ends the job.
        /// </summary>
        private void bwStopInnerConverter_DoWork(object sender, DoWorkEventArgs e)
        {
            Command c = m_cmdCurrent;
            if (c != null && c.Status == ConvertStatus.InProgress)
            {
                c.Status = ConvertStatus.Stopping;
                c.ProgressText = App.returnStatusText(c.Status);
            }

            if (m_bwLister != null && m_bwLister.IsBusy)
                m_bwLister.CancelAsync();

            if (m_SlideConverter != null)
                m_SlideConverter.Stop();
        }

        private void bwStopInnerConverter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_bStoppingAndClosing)
                Close();
        }
    }
}
