/*
 * Saves the conversion options currently shown in the window into one settings object, picked by a
 * switch on the input slide format. Each case fills that object's Default instance from the
 * window's checkboxes, the selected server connection and folder, and getter methods that read the
 * other controls, then calls Save once every field is set. Server and STOW-RS passwords are stored
 * as the Base64 text of the bytes that PasswordProtection.Protect returns. A field a branch does
 * not assign keeps the value the settings object already held, so earlier choices survive a save
 * that skips them. An input format without a case writes and saves nothing.
 */
using CommandLine;
using CommandLine.Text;
using Converter.DefaultParameters;
using _calvoNor.Localization.Xliff;
using SlideAC.wrapper;
using SlideConverter2.wrapper;
using SlideConverterManaged;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using GroupBox = System.Windows.Controls.GroupBox;
using MessageBox = System.Windows.MessageBox;
using ProgressBar = System.Windows.Controls.ProgressBar;
using RichTextBox = System.Windows.Controls.RichTextBox;
using TextBox = System.Windows.Controls.TextBox;
using Binding = System.Windows.Data.Binding;
using System.Windows.Threading;
using Path = System.IO.Path;
using SlideFormat = SlideConverterManagedInterface.SlideFormat;

namespace Converter
{
    public partial class Switches
    {
        /// <summary>
        /// The values given as input parameters in the external call mode shall be written into the external call settings profile file to load  
        /// the selected values as the last selected values from this profile when the end-user changes the mode from external call mode to input file mode.
        /// </summary>
        public void SaveExternalCallParametersToSettings(SlideFormat eInputFormat, SlideFormat eOutputFormat)
        {
            // Only the input format picks which settings object is written. Each case reads the
            // output format again through getOutputFormat(), so one input format keeps a single
            // set of last-used values whatever output was chosen. A format with no case here falls
            // out of the switch, so no settings object is changed and Save is never called.
            switch (eInputFormat)
            {
                // Unlike the TIFF, JPG and MRXS cases, this case stores a rotate value and the
                // anonymize flag, and it has no resolution or DICOM fields.
                case SlideFormat.SVS:
                    {
                        // IsChecked is a nullable bool, so comparing it with true treats both
                        // unchecked and the indeterminate null state as local output. Both of
                        // those go to the else branch, which stores output type 0.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // Server output can be checked while no connection is selected. Then
                            // the else branch blanks the stored connection instead of reading
                            // members of a null reference.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputusername = m_connectionSelectedOutput.username;
                                // The typed password is not stored as is. Protect returns bytes
                                // and ToBase64String turns them into text the setting can hold, so
                                // any reader of this field has to decode Base64 before it gets the
                                // bytes Protect produced.
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // All five connection fields are reset together, so a saved
                                // profile never pairs an empty server with a user name or password
                                // left from an earlier connection.
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputserver = String.Empty;
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputsecureconnection = false;
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputusername = String.Empty;
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outpututilization = 0;
                            }

                            // Output type 1 is stored whenever the server checkbox is on, whether
                            // or not a connection was selected. The else branch further down
                            // stores 0.
                            Converter.DefaultParameters.AperioInput.Default.AperioInput_outputtype = 1;
                            // Server type 0 goes with a direct folder and also records that
                            // folder's id. Type 1 assigns no folder, so the folder id from an
                            // earlier save stays in the settings unchanged.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputservertype = 0;
                                // With no folder selected, ?. yields null and ?? replaces it with
                                // an empty string, so this setting is never set to null here.
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.AperioInput.Default.AperioInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // On local output only the type changes. The stored server,
                            // credentials, utilization and folder keep the values written by an
                            // earlier save.
                            Converter.DefaultParameters.AperioInput.Default.AperioInput_outputtype = 0;
                        }

                        // The fields from here on are written whatever the output target is. The
                        // cast stores the SlideFormat member as its numeric value, so renumbering
                        // that enum would change how already saved profiles map back to formats.
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_outputfolder = getOutputFolder();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_rotate = getRotateProperty();
                        // Finished, warning and failed conversions each get an action for the
                        // input slide and a move folder. They are stored as three pairs in the
                        // same order in every case of this switch.
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // Int32.Parse accepts only integer text. For example "80" becomes 80, but
                        // an empty or non-numeric string throws FormatException and a value
                        // outside the int range throws OverflowException. Either exception leaves
                        // the method before Save, although the fields above already hold their new
                        // values in memory.
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.AperioInput.Default.AperioInput_AnonymizeSlide = getAnonymizeSlideProperty();
                        // Save comes after every assignment of this case, so it sees all of them.
                        // The break that follows keeps any other format's settings from being
                        // touched.
                        Converter.DefaultParameters.AperioInput.Default.Save();
                    }
                    break;
                // This case writes the same connection and outcome fields as the SVS case. It
                // additionally stores brightness, contrast and gamma, which no other case in this
                // switch saves.
                case SlideFormat.NDPI:
                    {
                        // This is the same nullable check as in the other cases. Only an explicit
                        // true selects server output; null or false store output type 0 further
                        // down.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // A null selection leads to the blanking branch, so the stored
                            // connection never mixes values from two different connections.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputusername = m_connectionSelectedOutput.username;
                                // The protected password bytes are stored as Base64 text, the same
                                // encoding every case in this method uses for connection
                                // passwords.
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // These are the cleared values for a missing connection: empty
                                // text for server, user and password, false for the secure flag
                                // and 0 for utilization.
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputserver = String.Empty;
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputsecureconnection = false;
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputusername = String.Empty;
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outpututilization = 0;
                            }

                            // Type 1 is written before the folder choice, so both folder branches
                            // below share it.
                            Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputtype = 1;
                            // The direct-folder box decides between server type 0 with a folder id
                            // and server type 1, which leaves the saved folder as it was.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputservertype = 0;
                                // A null folder selection is stored as an empty string rather than
                                // null.
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output changes only the type. The server fields above are not
                            // assigned on this path.
                            Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputtype = 0;
                        }

                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_outputfolder = getOutputFolder();
                        // These three image adjustments are read here only and stored beside the
                        // rotate value. The TIFF, JPG and MRXS cases do not write them.
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_hamamatsubrightness = getHamamatsuBrightnessProperty();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_hamamatsucontrast = getHamamatsuContrastProperty();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_hamamatsugamma = getHamamatsuGammaProperty();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_rotate = getRotateProperty();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // Parsing can throw for non-integer text, in which case Save below is
                        // skipped for this format.
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.HamamatsuInput.Default.HamamatsuInput_AnonymizeSlide = getAnonymizeSlideProperty();
                        // This persists the fields of this case only. The other formats' settings
                        // objects are not saved by this call.
                        Converter.DefaultParameters.HamamatsuInput.Default.Save();
                    }
                    break;
                // This case writes no rotate value. It adds the extended-focus-only flag, which
                // the MRXS and DICOM cases also store.
                case SlideFormat.OME_TIFF:
                    {
                        // Server output is chosen only when IsChecked is exactly true.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // If no connection is selected, the connection fields are cleared
                            // instead of copied.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputusername = m_connectionSelectedOutput.username;
                                // The protected, Base64-encoded password is stored here, never the
                                // plain text.
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // These are the same cleared values as in the other cases, so all
                                // formats store a missing connection the same way.
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputserver = String.Empty;
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputsecureconnection = false;
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputusername = String.Empty;
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outpututilization = 0;
                            }

                            // Output type 1 means server output, stored here before the folder
                            // decision.
                            Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputtype = 1;
                            // A checked direct-folder box gives server type 0 and a folder id.
                            // Otherwise type 1 is stored and the saved folder id is left alone.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputservertype = 0;
                                // This stores an empty string when no folder is selected.
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output writes type 0 and leaves the saved connection fields
                            // untouched.
                            Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputtype = 0;
                        }

                        // The output format is cast from SlideFormat to int for storage.
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_outputfolder = getOutputFolder();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // A compression factor that is not an integer throws here and skips Save.
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_AnonymizeSlide = getAnonymizeSlideProperty();
                        // The extended-focus flag is written last, just before Save, so a parse
                        // failure on the line above also leaves it unsaved.
                        Converter.DefaultParameters.OmeTiffInput.Default.OmeTiffInput_ExtendedFocusOnly = getExtendedFocusOnlyProperty();
                        // One Save call writes every field assigned in this case.
                        Converter.DefaultParameters.OmeTiffInput.Default.Save();
                    }
                    break;
                // This case stores the common connection, outcome, compression and anonymize
                // fields only. It has no rotate, extended-focus or resolution setting.
                case SlideFormat.ROCHE:
                    {
                        // A null or false IsChecked leads to output type 0 below.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // A missing connection selection gives the cleared values in the else
                            // branch.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputusername = m_connectionSelectedOutput.username;
                                // The password is passed through Protect and Base64 before it is
                                // stored.
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // Empty strings, false and 0 replace any previously stored
                                // connection.
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputserver = String.Empty;
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputsecureconnection = false;
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputusername = String.Empty;
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outpututilization = 0;
                            }

                            // Type 1 is stored for server output whether a connection was selected
                            // or not.
                            Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputtype = 1;
                            // Only direct-folder output stores a folder id. Type 1 keeps the older
                            // folder value.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputservertype = 0;
                                // A null folder selection becomes an empty string.
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Only the type is written on local output.
                            Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputtype = 0;
                        }

                        // The int value of the current output format is stored.
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_outputfolder = getOutputFolder();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // Int32.Parse throws on non-integer text, and Save is then not reached.
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.RocheTiffInput.Default.RocheTiffInput_AnonymizeSlide = getAnonymizeSlideProperty();
                        // Save runs after all assignments of this case.
                        Converter.DefaultParameters.RocheTiffInput.Default.Save();
                    }
                    break;
                // This case has no anonymize or rotate field. It stores one resolution value for
                // both axes.
                case SlideFormat.TIFF:
                    {
                        // Same nullable check: only true selects server output.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // With no connection, the connection fields are cleared rather than
                            // copied.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputusername = m_connectionSelectedOutput.username;
                                // The stored password is the Base64 text of Protect's output.
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // These cleared values replace any older connection data.
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputserver = String.Empty;
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputsecureconnection = false;
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputusername = String.Empty;
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outpututilization = 0;
                            }

                            // Output type 1 is recorded for server output.
                            Converter.DefaultParameters.TiffInput.Default.TiffInput_outputtype = 1;
                            // A checked direct folder gives type 0 and a folder id. Otherwise type
                            // 1 is stored and the folder id stays as saved before.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputservertype = 0;
                                // A null folder becomes an empty string.
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.TiffInput.Default.TiffInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output stores type 0 only.
                            Converter.DefaultParameters.TiffInput.Default.TiffInput_outputtype = 0;
                        }

                        // The output format is stored as its int value.
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_outputfolder = getOutputFolder();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_FailedMoveFolder = getFailedMoveFolder();
                        // The resolution text is parsed with the current culture, so its decimal
                        // separator has to match that culture. For example "0,25" reads as 0.25
                        // under a culture that uses a comma. Text that is not a number throws
                        // FormatException, which leaves the method before Save.
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_resolution = Double.Parse(getResolutionProperty(), System.Globalization.CultureInfo.CurrentCulture);
                        // The x and y resolutions are copied from the value just stored, so both
                        // axes always match the single resolution entered. For example 0.25 gives
                        // x 0.25 and y 0.25.
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_xresolution = Converter.DefaultParameters.TiffInput.Default.TiffInput_resolution;
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_yresolution = Converter.DefaultParameters.TiffInput.Default.TiffInput_resolution;
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // This compression factor parse is the last step that can throw before
                        // Save. No anonymize flag is written in this case.
                        Converter.DefaultParameters.TiffInput.Default.TiffInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        // Save persists the resolution triple together with the other fields of
                        // this case.
                        Converter.DefaultParameters.TiffInput.Default.Save();
                    }
                    break;
                // The JPG input format writes its own settings object. It follows the TIFF case
                // closely, including one resolution copied to both axes.
                case SlideFormat.JPG:
                    {
                        // Only IsChecked equal to true selects server output.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // A missing connection leads to the cleared values.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputusername = m_connectionSelectedOutput.username;
                                // The password is stored protected and Base64-encoded.
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // Clearing all five fields keeps the stored connection consistent.
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputserver = String.Empty;
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputsecureconnection = false;
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputusername = String.Empty;
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outpututilization = 0;
                            }

                            // Server output is marked with type 1.
                            Converter.DefaultParameters.ImageInput.Default.ImageInput_outputtype = 1;
                            // Type 0 plus a folder id for a direct folder. Type 1 leaves the saved
                            // folder untouched.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputservertype = 0;
                                // A null folder selection is stored as an empty string.
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.ImageInput.Default.ImageInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output stores type 0 and does not touch the server fields.
                            Converter.DefaultParameters.ImageInput.Default.ImageInput_outputtype = 0;
                        }

                        // The cast stores the output format's numeric value.
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_outputfolder = getOutputFolder();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_FailedMoveFolder = getFailedMoveFolder();
                        // The value is parsed with the current culture's number format, so the
                        // same text can parse differently under another culture. Unparsable text
                        // throws before Save.
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_resolution = Double.Parse(getResolutionProperty(), System.Globalization.CultureInfo.CurrentCulture);
                        // Both axis resolutions take the value just parsed, so x, y and the single
                        // resolution always agree after a save.
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_xresolution = Converter.DefaultParameters.ImageInput.Default.ImageInput_resolution;
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_yresolution = Converter.DefaultParameters.ImageInput.Default.ImageInput_resolution;
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // An integer is required here. For example "90" gives 90, while other text
                        // throws and Save is skipped.
                        Converter.DefaultParameters.ImageInput.Default.ImageInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        // Save writes this case's settings only.
                        Converter.DefaultParameters.ImageInput.Default.Save();
                    }
                    break;
                // This case chooses among four output types: server output, DICOM network sending,
                // STOW-RS and local output. It also stores many TIFF, DICOM and annotation
                // options.
                case SlideFormat.MRXS:
                    {
                        // Server output here needs both the checkbox and MRXS as the current
                        // output format. If DICOM is chosen, a checked server box is ignored and
                        // the DICOM checks below decide instead.
                        if (getOutputFormat() == SlideFormat.MRXS && chbxServerOutput.IsChecked == true)
                        {
                            // A null connection leads to the cleared values in the else branch.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                // Utilization is assigned before the user name here. The order of
                                // these five assignments does not change the stored result.
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outpututilization = m_connectionSelectedOutput.utilization;
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputusername = m_connectionSelectedOutput.username;
                                // The password is stored as the Base64 text of Protect's bytes.
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            }
                            else
                            {
                                // Empty strings, false and 0 replace any earlier stored
                                // connection.
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputserver = String.Empty;
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputsecureconnection = false;
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outpututilization = 0;
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputusername = String.Empty;
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputpassword = String.Empty;
                            }

                            // Type 1 records server output for an MRXS target.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype = 1;
                            // A direct folder stores type 0 and its id. Otherwise type 1 is stored
                            // and the folder id stays as previously saved.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputservertype = 0;
                                // A null folder selection becomes an empty string.
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputservertype = 1;
                            }
                        }
                        else if (chbxDicomServerOutput.IsChecked == true && getOutputFormat() == SlideFormat.DICOM)
                        {
                            // This branch is reached only if the server branch was not taken, the
                            // DICOM network box is true and the output format is DICOM. Host,
                            // title, port, thread limit and hard-stop are stored only on this
                            // path.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomHostName = getDicomHostName();
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomScpAet = getDicomScpAet();
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomScpAec = getDicomScpAec();
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomScpTcpIpPort = getDicomScpTcpIpPort();
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomSendingThreadLimit = getDicomSendingThreadLimit();
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomPerformHardStop = getDicomPerformHardStop();

                            // Type 2 marks this DICOM path. If both DICOM boxes are checked, this
                            // branch wins, so the STOW-RS fields below keep their older values.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype = 2;
                            
                        }
                        else if (chbxDicomServerOutputStowRS.IsChecked == true && getOutputFormat() == SlideFormat.DICOM)
                        {
                            // STOW-RS fields are written only when the DICOM network branch above
                            // was not taken and the output format is DICOM.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsURL = getDicomStowRsURL();
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsUserName = getDicomStowRsUserName();
                            // The STOW-RS password gets the same protection and Base64 encoding as
                            // the server password.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsPassword = System.Convert.ToBase64String(PasswordProtection.Protect(getDicomStowRsPassword()));
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomStowRsTimeout = getDicomStowRsTimeout();

                            // Type 3 marks this STOW-RS path.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype = 3;
                            
                        }
                        else
                        {
                            // Type 0 covers local output, and also a checked box that does not
                            // match the output format. For example, with DICOM output and only the
                            // server box checked, type 0 is stored.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputtype = 0;
                        }

                        // getOutputFormat() is read again here, so the stored format matches the
                        // value the branch conditions above tested.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_outputfolder = getOutputFolder();
                        // The DICOM and TIFF options from here on are written whatever output type
                        // was chosen above.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomSubtype = getDicomSubtypeProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_transferonly = getTransferOnlyProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ExtendedFocusOnly = getExtendedFocusOnlyProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_basicoffset = getBasicOffsetProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomUseExtendedOffsetTable = getUseExtendedOffsetTableProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_DicomConvertAnnotations = getConvertAnnotationsProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_pixelaccuracy = getPixelAccuracyProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_xyaccuracy = getXYAccuracyProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_depthaccuracy = getDepthAccuracyProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_sharedplanepos = getPlanePosSharedProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_sharedopticalref = getOpticalRefSharedProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tilepool = getTilePoolProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffcompressionchange = getTiffCompressionProperty();
                        // This parse runs on every MRXS save, not only when TIFF output is chosen.
                        // Non-integer rate text therefore throws and skips Save.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffcompressionrate = Int32.Parse(getTiffCompressionRateProperty());
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffcompressiontype = getTiffCompressionTypeProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiledtiffcompressiontype = getTiledTiffCompressionTypeProperty();
                        // The tiled TIFF rate is parsed and stored only when the compression type
                        // is 0. With any other type the rate text is never parsed, so it cannot
                        // throw, and the stored rate keeps its older value.
                        if (getTiledTiffCompressionTypeProperty() == 0)
                        {
                            // For example, type 0 with rate text "70" stores 70.
                            Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiledtiffcompressionrate = Int32.Parse(getTiledTiffCompressionRateProperty());
                        }
                        // The remaining TIFF options are stored unconditionally after the rate
                        // check.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiledtiffcolor = getTiledTiffColorProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_TiledTiffFileGeneration = getTiledTiffFileGenerationProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffsize = getTiffTypeProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_tiffzerobasedindex = getTiffZeroBasedIndexProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_NonTiledTiffOutput = getNonTiledTiffOutputProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_NonTiledTiffAutoSelectZoomLevel = getNonTiledTiffAutoSelectZoomLevelProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_archiveannotations = getArchiveAnnotationsProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ExportAnnotationMetadata = getExportAnnotationMetadata();
                        // Tile size and zoom level resolution are stored next to the annotation
                        // options.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_TileSize = getOutputTileSizeProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_zoomlevelresolution = getZoomlevelResolutionProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_copyorganstaining = getCopyOrganStainingProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // This compression factor is parsed as an integer and throws on any other
                        // text.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_AnonymizeSlide = getAnonymizeSlideProperty();
                        // The series UID flag is the last field written before Save.
                        Converter.DefaultParameters.MrxsInput.Default.MrxsInput_SendDicomSeriesUID = getSendDicomSeriesUID();

                        // One Save persists all MRXS fields, including whichever output-type
                        // branch ran above.
                        Converter.DefaultParameters.MrxsInput.Default.Save();
                    }
                    break;
                // This case stores rotate and anonymize along with the common fields. It has no
                // resolution or DICOM fields.
                case SlideFormat.ISYNTAX:
                    {
                        // An IsChecked of null or false leads to output type 0.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // A missing connection gives cleared connection fields.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputusername = m_connectionSelectedOutput.username;
                                // The password is stored only in protected, Base64-encoded form.
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // The cleared values match those of every other case in this
                                // method.
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputserver = String.Empty;
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputsecureconnection = false;
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputusername = String.Empty;
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outpututilization = 0;
                            }

                            // Type 1 is written for server output, with or without a selected
                            // connection.
                            Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputtype = 1;
                            // A direct folder stores type 0 and an id. Otherwise type 1 is stored
                            // and the saved folder is left as is.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputservertype = 0;
                                // A null folder selection is stored as an empty string.
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output changes only the stored type.
                            Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputtype = 0;
                        }

                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_outputfolder = getOutputFolder();
                        // The rotate value is stored after the output format and folder.
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_rotate = getRotateProperty();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // Non-integer factor text throws here and Save below is then not reached.
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.ISyntaxInput.Default.ISyntaxInput_AnonymizeSlide = getAnonymizeSlideProperty();

                        // Save writes every field assigned in this case.
                        Converter.DefaultParameters.ISyntaxInput.Default.Save();
                    }
                    break;
                // DICOM input stores the common fields plus extended focus, rotate, the series UID
                // flag and annotation conversion options.
                case SlideFormat.DICOM:
                    {
                        // Only an explicit true selects server output.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // A null connection leads to the else branch, which clears the
                            // connection fields.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                // Utilization is written before the credentials here, and this
                                // order has no effect on the result.
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outpututilization = m_connectionSelectedOutput.utilization;
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputusername = m_connectionSelectedOutput.username;
                                // The password is protected and Base64-encoded before it is
                                // stored.
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                            }
                            else
                            {
                                // The five connection fields are cleared together.
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputserver = String.Empty;
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputsecureconnection = false;
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outpututilization = 0;
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputusername = String.Empty;
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputpassword = String.Empty;
                            }

                            // Type 1 records server output.
                            Converter.DefaultParameters.DicomInput.Default.DicomInput_outputtype = 1;
                            // A checked direct-folder box gives type 0 and stores the folder id.
                            // Otherwise type 1 is stored and the folder id is left unchanged.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputservertype = 0;
                                // A null folder becomes an empty string.
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.DicomInput.Default.DicomInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output writes type 0 only.
                            Converter.DefaultParameters.DicomInput.Default.DicomInput_outputtype = 0;
                        }

                        Converter.DefaultParameters.DicomInput.Default.DicomInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_outputfolder = getOutputFolder();
                        // Extended focus and rotate are stored right after the output format and
                        // folder.
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_ExtendedFocusOnly = getExtendedFocusOnlyProperty();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_rotate = getRotateProperty();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_ChangeOutputMrxsCompression = getChangeOutputCompression();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                        // Integer text is required. Anything else throws before the annotation
                        // fields and Save.
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_AnonymizeSlide = getAnonymizeSlideProperty();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_SendDicomSeriesUID = getSendDicomSeriesUID();
                        // Whether annotations are converted and how many are transferred are
                        // stored as two separate fields, both read from the window on every save.
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_DicomConvertAnnotations = getConvertAnnotationsProperty();
                        Converter.DefaultParameters.DicomInput.Default.DicomInput_MaxNumberOfTransferredAnnotations = getMaxNrOfTransferredAnnotations();

                        // Save persists the DICOM input settings assigned above.
                        Converter.DefaultParameters.DicomInput.Default.Save();
                    }
                    break;
                // This case stores volume slicing options and keeps two separate compression
                // pairs, one for DICOM output and one for other outputs.
                case SlideFormat.MICRO_CT:
                    {
                        // The server branch runs only when IsChecked is exactly true.
                        if (chbxServerOutput.IsChecked == true)
                        {
                            // With no connection selected, the connection fields are cleared.
                            if (m_connectionSelectedOutput != null)
                            {
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputserver = m_connectionSelectedOutput.server;
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputsecureconnection = m_connectionSelectedOutput.secure;
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputusername = m_connectionSelectedOutput.username;
                                // The password is stored as Base64 text of Protect's bytes.
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputpassword = System.Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outpututilization = m_connectionSelectedOutput.utilization;
                            }
                            else
                            {
                                // These cleared values replace any earlier stored connection.
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputserver = String.Empty;
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputsecureconnection = false;
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputusername = String.Empty;
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputpassword = String.Empty;
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outpututilization = 0;
                            }

                            // Output type 1 is stored for server output.
                            Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputtype = 1;
                            // A direct folder stores type 0 and its id. Otherwise type 1 is stored
                            // and the older folder id is kept.
                            if (chbxServerDirectFolder.IsChecked == true)
                            {
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputservertype = 0;
                                // A null folder selection is stored as an empty string.
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputserverfolder = m_folderdataSelected?.id ?? "";
                            }
                            else
                            {
                                Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputservertype = 1;
                            }
                        }
                        else
                        {
                            // Local output changes only the type.
                            Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputtype = 0;
                        }

                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputformat = (int)getOutputFormat();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_outputfolder = getOutputFolder();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ActionForInputSlideOfFinishedConversions = getActionForInputSlideOfFinishedConversions();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ActionForInputSlideOfWarningConversions = getActionForInputSlideOfWarningConversions();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ActionForInputSlideOfFailedConversions = getActionForInputSlideOfFailedConversions();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_FinishedMoveFolder = getFinishedMoveFolder();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_WarningMoveFolder = getWarningMoveFolder();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_FailedMoveFolder = getFailedMoveFolder();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ServerSideBarcodeParsingUseBarcode = getBarcodeParsingUseBarcodeProperty();
                        // The flag for changing compression is stored once, shared by both
                        // compression pairs below.
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_ChangeOutputMrxsCompression = getChangeOutputCompression();

                        //the compression settings are kept separately for DICOM CT and MRXS outputs
                        if (getOutputFormat() == SlideFormat.DICOM)
                        {
                            // Only the pair matching the current output format is updated. For
                            // example, DICOM output with factor "80" stores type and factor 80
                            // here and leaves the other pair as previously saved.
                            Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputDicomCTCompressionType = getSelectedOutputCompressionType();
                            Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputDicomCTCompressionFactor = Int32.Parse(getSelectedOutputCompressionFactor());
                        }
                        else
                        {
                            // Any output format other than DICOM updates this pair and leaves the
                            // DICOM CT pair unchanged.
                            Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputMrxsCompressionType = getSelectedOutputCompressionType();
                            // Both branches parse the factor as an integer, so non-numeric text
                            // throws on either path and Save is skipped.
                            Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_JpegInMrxsCompressionRate = Int32.Parse(getSelectedOutputCompressionFactor());
                        }

                        // The slicing direction and binning are stored after compression, whatever
                        // output format was chosen.
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_VolumeSlicingDirection = getVolumeSlicingDirectionProperty();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_VolumeBinning = getVolumeBinningProperty();
                        // The frame count limit and its override flag are stored as two separate
                        // values, so the count survives even while the override is off.
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_CTDicomMaxFrameCountPerInstance = getCTDicomMaxFrameCountPerInstance();
                        Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_CTDicomOverrideDefaultMaxFrameCountPerInstance = getCTDicomOverrideDefaultMaxFrameCountPerInstance();

                        // Save persists this case's fields, including only the compression pair
                        // that the output format selected.
                        Converter.DefaultParameters.MicroCTInput.Default.Save();
                    }
                    // The last case ends here. An input format not listed above leaves the switch
                    // without saving anything.
                    break;

            }               
        }
    }
}
