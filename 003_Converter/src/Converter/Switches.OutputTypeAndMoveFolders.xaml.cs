/*
 * Part of the Switches window that turns saved settings and user clicks into control states.
 * HandleOutputTypeSelection maps an output slide format and a file type onto one of the output
 * check boxes. HandleAnonymazationCheckboxWithForceAnonymizationFlag finds a server client and, if
 * that server forces anonymization, turns the anonymize switch on and locks it. The remaining
 * handlers switch off annotation metadata export when a DICOM server output is checked under
 * command settings, and fill the finished, warning and failed move folder text boxes from a folder
 * picker.
 */
using _calvoNor.Localization.Xliff;
using Microsoft.Extensions.Localization;
using ClCHand.wrapper;
using SlideAC.wrapper;
using SlideConverterManagedInterface;
using System.Windows;
using System.Windows.Controls;
using SlideReaderTDH.wrapper;

namespace Converter
{
    /// <summary>
    /// Interaction logic for switcheswindow.xaml
    /// </summary>
    public partial class Switches : Window
    {
        /// <summary>
        /// Checks exactly one output box per known pair. For example, MRXS with FT_CC_SERVER checks
        /// the server box, while DICOM with FT_CC_SERVER falls back to the local box. A file type
        /// not listed under MRXS or DICOM checks nothing.
        /// </summary>
        private void HandleOutputTypeSelection(SlideConverterManagedInterface.SlideFormat eFormatOutput, FileType eFileType)
        {
            if (eFormatOutput == SlideFormat.MRXS)
            {
                if (eFileType == FileType.FT_LOCAL)
                {
                    chbxLocalOutput.IsChecked = true;
                }
                else if (eFileType == FileType.FT_CC_SERVER)
                {
                    chbxServerOutput.IsChecked = true;
                }
                else if (eFileType == FileType.FT_DICOM_SERVER)
                {
                    chbxLocalOutput.IsChecked = true;
                }
            }
            else if (eFormatOutput == SlideFormat.DICOM)
            {
                if (eFileType == FileType.FT_LOCAL)
                {
                    chbxLocalOutput.IsChecked = true;
                }
                else if (eFileType == FileType.FT_CC_SERVER)
                {
                    chbxLocalOutput.IsChecked = true;
                }
                else if (eFileType == FileType.FT_DICOM_SERVER)
                {
                    chbxDicomServerOutput.IsChecked = true;
                }
                else if (eFileType == FileType.FT_DICOM_SERVER_STOWRS)
                {
                    chbxDicomServerOutputStowRS.IsChecked = true;
                }
            }
            else
            {
                chbxLocalOutput.IsChecked = true;
            }
        }
        /// <summary>
        /// Gets the client from the input connection, or failing that from the pool using the input
        /// slide's server details. If neither source gives a client, the switch is left alone.
        /// </summary>
        private void HandleAnonymazationCheckboxWithForceAnonymizationFlag()
        {
            SeClientConnectionHandler client = m_cmdSelected.InputConnection?.client;
            if (client == null && m_cmdSelected.InputSlide != null)
            {
                SlideData data = m_cmdSelected.InputSlide;
                //if slide data was set, the client handler is obtained through the connection pool
                client = ConverterService.ConnectionPoolSingleton.Instance.GetConnection(data.servername, data.username, data.secureconnection, data.utilization);
            }
            if (client != null)
            {
                // Only a true flag changes the switch. When the flag is false, the switch keeps
                // its current checked and enabled state and is not re-enabled here.
                if (ConverterService.ConnectionPoolSingleton.Instance.GetForceAnonymizationFlag(client, 1) == true)
                {
                    switchAnonymizeSlide.IsChecked = true;
                    switchAnonymizeSlide.IsEnabled = false;
                }
            }
        }

        private void switchDicomServerOutput_Checked(object sender, RoutedEventArgs e)
        {
            // Only settings that come from a command lose the annotation metadata export. Other
            // settings sources leave that switch unchanged.
            if (m_eSettingsSource == SettingsSource.Command)
            {
                switchExportAnnotationMetadata.IsEnabled = false;
                switchExportAnnotationMetadata.IsChecked = false;
            }
        }

        private void switchDicomServerOutput_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Applies the same rule as the DICOM server output box, here for STOW-RS output.
        /// </summary>
        private void switchDicomServerOutputStowRS_Checked(object sender, RoutedEventArgs e)
        {
            if (m_eSettingsSource == SettingsSource.Command)
            {
                switchExportAnnotationMetadata.IsEnabled = false;
                switchExportAnnotationMetadata.IsChecked = false;
            }
        }

        private void switchDicomServerOutputStowRS_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Opens the folder picker as a modal child of this window and passes it the finished move
        /// folder text box.
        /// </summary>
        private void btnBrowseFinishedMoveFolder_Click(object sender, RoutedEventArgs e)
        {
            SelectFolderWindow window = new SelectFolderWindow();
            window.Owner = this;
            window.getParent(txtFinishedMoveFolder);
            // The chosen folder is read when ShowDialog returns false. A null selection leaves the
            // existing text unchanged.
            if (window.ShowDialog() == false)
            {
                if (window.selectedfolder != null)
                {
                    this.txtFinishedMoveFolder.Text = window.selectedfolder;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the finished folder button, writing to the warning move folder
        /// text box.
        /// </summary>
        private void btnBrowseWarningMoveFolder_Click(object sender, RoutedEventArgs e)
        {
            SelectFolderWindow window = new SelectFolderWindow();
            window.Owner = this;
            window.getParent(txtWarningMoveFolder);
            if (window.ShowDialog() == false)
            {
                if (window.selectedfolder != null)
                {
                    this.txtWarningMoveFolder.Text = window.selectedfolder;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the finished folder button, writing to the failed move folder
        /// text box.
        /// </summary>
        private void btnBrowseFailedMoveFolder_Click(object sender, RoutedEventArgs e)
        {
            SelectFolderWindow window = new SelectFolderWindow();
            window.Owner = this;
            window.getParent(txtFailedMoveFolder);
            if (window.ShowDialog() == false)
            {
                if (window.selectedfolder != null)
                {
                    this.txtFailedMoveFolder.Text = window.selectedfolder;
                }
            }
        }
    }
}
