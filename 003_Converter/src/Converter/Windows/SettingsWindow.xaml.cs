/*
 * Edits the application's stored settings in a dialog. The constructor copies values from
 * Properties.Settings.Default and the licence into the controls, and btnSaveSettings_Click writes
 * them back only after checkSettings passes. checkSettings runs the per-field validators, which
 * mark text boxes with colorRed or colorDefault, create missing folders and switch to the tab
 * holding the error. After saving, the main window is updated through its public members, and
 * changed OME-TIFF options are found by comparing with values read before they were overwritten.
 * Other buttons open folder pickers, confirmation dialogs and per-format Switches dialogs, and one
 * clears stored server lists and connections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CommandLine;
using System.Globalization;
using ConverterService;
using SlideConverterManagedInterface;
using Converter.Properties;
using Microsoft.Extensions.DependencyInjection;
using Converter.XliffEnums;
using Media = System.Windows.Media;

namespace Converter
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Licence passed to the constructor; it decides which input formats and format buttons are
        /// enabled and is handed on to every Switches dialog opened from here.
        /// </summary>
        readonly Licence m_Licence;
        /// <summary>
        /// Culture name to native display name, as returned by App.GetSupportedCulturesNativeNames;
        /// it can be null or empty. The constructor fills the language combobox from it, and saving
        /// maps the selected text back to a culture name.
        /// </summary>
        readonly Dictionary<string, string> m_dictLanguages;

        public SettingsWindow(Licence lic)
        {
            // InitializeComponent must run first, because every later line reads or writes
            // controls that are created from the XAML.
            InitializeComponent();
            m_Licence = lic;

            panelSettingsGeneral.Visibility = Visibility.Visible;
            // Reopens the tab that was selected when settings were last saved, since
            // btnSaveSettings_Click stores SelectedIndex.
            tabcontrolSettings.SelectedIndex = Properties.Settings.Default.SettingsSelectedTabIndex;

            checkboxRemoveManualFinishedItem.IsChecked = Properties.Settings.Default.RemoveManualFinishedItem;
            logging.IsChecked = Properties.Settings.Default.Logging;
            txtLog.Text = Properties.Settings.Default.Logfolder;
            chbxAppCall.IsChecked = Properties.Settings.Default.ApplicationCallAfterConverting;
            txtAppCallSettings.Text = Properties.Settings.Default.ApplicationCallAfterConvertingSettings;
            chbxOmeTiffMultipleSlidesInDirectories.IsChecked = Properties.Settings.Default.OmeTiffMultipleSlidesInDirectories;
            // The OME-TIFF subtype combobox stands for a bool: index 0 means dedicated master
            // files are expected, and index 1 means they are not. Saving reverses this as
            // SelectedIndex == 0.
            comboboxOmeTiffSubtype.SelectedIndex = Properties.Settings.Default.OmeTiffExpectDedicatedMasterFiles ? 0 : 1;

            var cultureInvariant = new CultureInfo("en-US");
            // The en-US native name is always item 0, so SelectedIndex = 0 works as the fallback
            // language whether or not the dictionary has entries.
            comboboxAppLanguage.Items.Add(cultureInvariant.NativeName);
            m_dictLanguages = App.GetSupportedCulturesNativeNames();
            if (m_dictLanguages is null || m_dictLanguages.Count == 0)
            {
                comboboxAppLanguage.SelectedIndex = 0;
            }
            else
            {
                foreach (var item in m_dictLanguages)
                {
                    // Skips en-US because it was already added as item 0; without this check it
                    // would show up twice.
                    if (item.Key != cultureInvariant.Name)
                    {
                        comboboxAppLanguage.Items.Add(item.Value);
                    }
                }
                // Looks up the stored culture name. For example, if ApplicationLanguage is a key
                // in the dictionary, its native name is selected; an unknown or empty stored name
                // falls back to item 0.
                if (m_dictLanguages.TryGetValue(Properties.Settings.Default.ApplicationLanguage, out var nativeName))
                {
                    comboboxAppLanguage.SelectedItem = nativeName;
                }
                else
                {
                    comboboxAppLanguage.SelectedIndex = 0;
                }
            }

            checkboxRemoveExternalFinishedItem.IsChecked = Properties.Settings.Default.RemoveExternalFinishedItem;
            checkboxRemoveServerLinkFinishedItem.IsChecked = Properties.Settings.Default.RemoveServerLinkFinishedItem;
            // The DX server-link controls are hidden, not disabled, when the licence lacks
            // ConvertFromCaseManager. Hidden still reserves their layout space.
            if (!m_Licence.ConvertFromCaseManager)
            {
                textInputServerLinkDX.Visibility = Visibility.Hidden;
                btnSetMrxsInputServerLinkDX.Visibility = Visibility.Hidden;
            }
            checkboxDirectoryMonitoring.IsChecked = Properties.Settings.Default.DirectoryMonitoring;
            txtMonitoredFolder.Text = Properties.Settings.Default.MonitoredFolder;
            txtFinishedMoveFolder.Text = Properties.Settings.Default.FinishedMoveFolder;
            txtWarningMoveFolder.Text = Properties.Settings.Default.WarningMoveFolder;
            txtFailedMoveFolder.Text = Properties.Settings.Default.FailedMoveFolder;
            checkboxRemoveDirMonFinishedItem.IsChecked = Properties.Settings.Default.RemoveDirMonFinishedItem;
            // Delete and move for finished input are a pair of radio buttons, so exactly one is
            // checked from the stored bool. The same holds for warning input below.
            if (Properties.Settings.Default.DeleteInputSlideOnFinishedConversion)
                radioDirMonitorDeleteInputFinished.IsChecked = true;
            else
                radioDirMonitorMoveInputFinished.IsChecked = true;
            if (Properties.Settings.Default.DeleteInputSlideOnWarningConversion)
                radioDirMonitorDeleteInputWarning.IsChecked = true;
            else
                radioDirMonitorMoveInputWarning.IsChecked = true;
            // Failed input has only the move option checked here.
            // checkMoveFolderOnFailedConversion validates the failed folder without looking at any
            // radio button.
            radioDirMonitorMoveInputFailed.IsChecked = true;

            // check available input types
            inMrxs.IsEnabled = lic.MrxsToMrxs;
            inDicom.IsEnabled = lic.DicomToMrxs;
            inISyntax.IsEnabled = lic.ISyntaxToMrxs;
            inAperio.IsEnabled = lic.AperioToMrxs;
            inHamamatsu.IsEnabled = lic.HamamatsuToMrxs;
            inOmeTiff.IsEnabled = lic.OmeTiffToMrxs;
            inRocheTiff.IsEnabled = lic.RocheTiffToMrxs;
            inImage.IsEnabled = lic.ImageToMrxs;
            comboboxInputFormat.SelectedItem = inMrxs;

            // Applies the stored preferred monitored format only if that format's item is enabled.
            // Otherwise the in-memory setting is reset to MRXS and inMrxs stays selected; the
            // reset is persisted only if Save is pressed. For example, a stored SVS with
            // AperioToMrxs false leaves inMrxs selected and PreferredMonitoredFormat set to MRXS.
            switch ((SlideFormat)Properties.Settings.Default.PreferredMonitoredFormat)
            {
                case SlideFormat.DICOM:
                    if (inDicom.IsEnabled)
                        comboboxInputFormat.SelectedItem = inDicom;
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.ISYNTAX:
                    if (inISyntax.IsEnabled)
                        comboboxInputFormat.SelectedItem = inISyntax;
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.SVS:
                    if (inAperio.IsEnabled)
                        comboboxInputFormat.SelectedItem = inAperio;
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.NDPI:
                    if (inHamamatsu.IsEnabled)
                        comboboxInputFormat.SelectedItem = inHamamatsu;
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.OME_TIFF:
                    if (inOmeTiff.IsEnabled)
                        comboboxInputFormat.SelectedItem = inOmeTiff;
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.ROCHE:
                    if (inRocheTiff.IsEnabled)
                        comboboxInputFormat.SelectedItem = inRocheTiff;
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.JPG:
                    if (inImage.IsEnabled)
                        comboboxInputFormat.SelectedValue = "inImage";
                    else
                        Properties.Settings.Default.PreferredMonitoredFormat = (int)SlideFormat.MRXS;
                    break;
                case SlideFormat.MRXS:
                default:
                    break;
            }

            // disable unavailable format settings buttons
            btnSetDicomInput.IsEnabled = lic.DicomToMrxs;
            btnSetISyntaxInput.IsEnabled = lic.ISyntaxToMrxs;
            btnSetAperioInput.IsEnabled = lic.AperioToMrxs;
            btnSetHamamatsuInput.IsEnabled = lic.HamamatsuToMrxs;
            btnSetRocheTiffInput.IsEnabled = lic.RocheTiffToMrxs;
            btnSetImageInput.IsEnabled = lic.ImageToMrxs;
            btnSetMicroCTInput.IsEnabled = lic.MicroCtToMrxs;

            // Ändern-Event handler regstrieren (nach dem Laden der Seite)
            Loaded += (s, args) =>
            {
                // The handler is attached only once the window has loaded, so the selections made
                // in the constructor do not raise SelectionChanged through it.
                comboboxInputFormat.SelectionChanged += comboboxInputFormat_SelectionChanged;
            };
        }

        private void comboboxInputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btnCancelSettings_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written unless every validator passes. On failure, checkSettings has
            // already marked the bad fields and switched tabs, and the window stays open.
            if (!checkSettings())
                return;

            Properties.Settings.Default.SettingsSelectedTabIndex = tabcontrolSettings.SelectedIndex;

            // Finds the culture whose native name equals the selected combobox text. If nothing
            // matches, for example en-US when the dictionary lacks it, ApplicationLanguage keeps
            // its previous value.
            if (m_dictLanguages != null)
            {
                foreach (var item in m_dictLanguages)
                {
                    if (comboboxAppLanguage.SelectedItem.ToString() == item.Value)
                    {
                        Properties.Settings.Default.ApplicationLanguage = item.Key;
                        break;
                    }
                }
            }
            // Logfolder is saved in its normalised form, but the Logging flag below tests the raw
            // text. Logging is stored as on only when the box is checked and the text is not
            // empty.
            Properties.Settings.Default.Logfolder = CorrectPath(txtLog.Text);
            Properties.Settings.Default.Logging = (logging.IsChecked == true) && (txtLog.Text != string.Empty);
            Properties.Settings.Default.ApplicationCallAfterConverting = (chbxAppCall.IsChecked == true) && (txtAppCallSettings.Text != string.Empty);

            // Both OME-TIFF values are read before they are overwritten, so the comparisons after
            // Save can tell whether the user changed them.
            var expectDedicatedMasterFilesChanged = Properties.Settings.Default.OmeTiffExpectDedicatedMasterFiles;

            var omeTiffMultipleSlidesInDirectoriesChanged = Properties.Settings.Default.OmeTiffMultipleSlidesInDirectories;
            Properties.Settings.Default.OmeTiffMultipleSlidesInDirectories = chbxOmeTiffMultipleSlidesInDirectories.IsChecked == true;
            Properties.Settings.Default.OmeTiffExpectDedicatedMasterFiles = comboboxOmeTiffSubtype.SelectedIndex == 0;
            Properties.Settings.Default.RemoveManualFinishedItem = checkboxRemoveManualFinishedItem.IsChecked == true;
            Properties.Settings.Default.RemoveExternalFinishedItem = checkboxRemoveExternalFinishedItem.IsChecked == true;
            Properties.Settings.Default.RemoveDirMonFinishedItem = checkboxRemoveDirMonFinishedItem.IsChecked == true;
            Properties.Settings.Default.RemoveServerLinkFinishedItem = checkboxRemoveServerLinkFinishedItem.IsChecked == true;
            Properties.Settings.Default.ApplicationCallAfterConvertingSettings = txtAppCallSettings.Text.Trim();
            Properties.Settings.Default.DirectoryMonitoring = checkboxDirectoryMonitoring.IsChecked == true;
            Properties.Settings.Default.MonitoredFolder = CorrectPath(txtMonitoredFolder.Text);
            Properties.Settings.Default.DeleteInputSlideOnFinishedConversion = radioDirMonitorDeleteInputFinished.IsChecked == true;
            Properties.Settings.Default.DeleteInputSlideOnWarningConversion = radioDirMonitorDeleteInputWarning.IsChecked == true;
            Properties.Settings.Default.FinishedMoveFolder = CorrectPath(txtFinishedMoveFolder.Text);
            Properties.Settings.Default.WarningMoveFolder = CorrectPath(txtWarningMoveFolder.Text);
            Properties.Settings.Default.FailedMoveFolder = CorrectPath(txtFailedMoveFolder.Text);
            // GetInputFormat returns NOT_IMPLEMENTED when the combobox value matches no known item
            // name, and that value is then stored as the preference.
            Properties.Settings.Default.PreferredMonitoredFormat = (int)GetInputFormat();

            // Each DefaultParameters store is saved along with the main settings, so edits made in
            // the Switches dialogs opened from this window are persisted here as well.
            DefaultParameters.MrxsInput.Default.Save();
            DefaultParameters.AperioInput.Default.Save();
            DefaultParameters.HamamatsuInput.Default.Save();
            DefaultParameters.ImageInput.Default.Save();
            DefaultParameters.OmeTiffInput.Default.Save();
            DefaultParameters.RocheTiffInput.Default.Save();
            DefaultParameters.TiffInput.Default.Save(); 
            Properties.Settings.Default.Save();

            // Assumes the application's main window is a MainWindow. The directory-monitor calls
            // run after every setting has been saved.
            MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
            mw.HandleDirMonitorState(false);
            mw.HandleDirMonitorButtonState();

            // Only a change to the multiple-slides option refreshes the main window's list and
            // flags. SlideIsDirectory is the inverse of the new setting; for example, turning the
            // option on sets SlideIsDirectory to false.
            if (Properties.Settings.Default.OmeTiffMultipleSlidesInDirectories != omeTiffMultipleSlidesInDirectoriesChanged)
            {
                mw.SlideIsDirectory = !Properties.Settings.Default.OmeTiffMultipleSlidesInDirectories;
                mw.UpdateListView();
                mw.UpdateDirMonitorSlideIsDirectoryFlag();
                mw.UpdateActionForInputSlideEnabledState();
            }
            // A change to the master-file expectation is pushed to the main window and its
            // directory monitor. If both OME-TIFF options changed, UpdateListView runs twice.
            if (Properties.Settings.Default.OmeTiffExpectDedicatedMasterFiles != expectDedicatedMasterFilesChanged)
            {
                mw.ExpectDedicatedMasterFiles = Properties.Settings.Default.OmeTiffExpectDedicatedMasterFiles;
                mw.UpdateListView();
                mw.UpdateDirMonitorExpectDedicatedMasterFilesFlag();
            }
            Close();
        }

        /// <summary>
        /// Sets the text box border to a fixed colour brush; the validators use this to flag
        /// invalid input.
        /// </summary>
        public void colorRed(TextBox obj)
        {
            Media.BrushConverter bc = new();
            obj.BorderBrush = bc.ConvertFromString("#FFD61C1C") as Media.Brush;
        }

        /// <summary>
        /// Restores the text box border to the fixed brush used for input that is valid or not
        /// being checked.
        /// </summary>
        public void colorDefault(TextBox obj)
        {
            Media.BrushConverter bc = new();
            obj.BorderBrush = bc.ConvertFromString("#FF727272") as Media.Brush;
        }

        /// <summary>
        /// Returns true on error. The syntax check needs a rooted path whose last character is
        /// neither '.' nor an invalid file-name character, except a trailing ":\". For example,
        /// "C:\" passes, while "C:\Logs\", "C:" and "Logs" fail. If logging is checked and the text
        /// is not empty, it also creates the folder when needed and checks that a file can be
        /// written there.
        /// </summary>
        private bool checkLog()
        {
            bool hasError = false;
            bool requestColorRed;
            // Empty text is treated as an error here whether or not logging is checked, and marks
            // the box.
            var b = txtLog.Text == string.Empty;
            if (!b)
            {
                char cLast = txtLog.Text.Last();
                bool lastIsInvalid = Array.Exists(Path.GetInvalidFileNameChars(),
                      c => c == cLast);
                // The cast assumes logging.IsChecked is not null; when the box is unchecked,
                // non-empty text is never flagged.
                if ((bool)logging.IsChecked)
                {
                    if ((!lastIsInvalid || txtLog.Text.EndsWith(":\\")) && (cLast != '.') &&
                            Path.IsPathRooted(txtLog.Text))
                    {
                        requestColorRed = false;
                    }
                    else
                    {
                        requestColorRed = true;
                    }
                }
                else
                {
                    requestColorRed = false;
                }
                b = requestColorRed;
            }
            if (b)
            {
                colorRed(txtLog);
                hasError = true;
            }
            else
            {
                colorDefault(txtLog);
            }

            // The folder is created only after the syntax check passed, so a malformed path is
            // never handed to Directory.CreateDirectory.
            if (!hasError)
            {
                if ((bool)logging.IsChecked && txtLog.Text != string.Empty)
                {
                    if (!Directory.Exists(txtLog.Text))
                    {
                        try
                        {
                            Directory.CreateDirectory(txtLog.Text);
                            colorDefault(txtLog);
                        }
                        catch (Exception)
                        {
                            colorRed(txtLog);
                            hasError = true;
                        }
                    }

                    // Writability probe: File.Create makes or truncates log.xml in the folder, and
                    // the file is deleted at once. Any failure, including a missing folder, marks
                    // the box. An existing log.xml there is overwritten and removed.
                    try
                    {
                        string fileName = System.IO.Path.Combine(txtLog.Text, "log.xml");
                        using (System.IO.File.Create(fileName))
                        { }
                        System.IO.File.Delete(fileName); // the file is not needed any more
                        colorDefault(txtLog);
                    }
                    catch (Exception ex)
                    {
                        colorRed(txtLog);
                        Console.WriteLine(ex.Message);
                        hasError = true;
                    }
                }
            }
            return hasError;
        }
        /// <summary>
        /// Returns true on error. It returns false right away only when monitoring is explicitly
        /// unchecked; an indeterminate checkbox still goes through the checks. It applies the same
        /// rooted and last-character rules as checkLog and then creates the monitored folder if it
        /// is missing.
        /// </summary>
        private bool checkDirectoryMonitoringFolder()
        {
            bool hasError = false;

            if (checkboxDirectoryMonitoring.IsChecked == false)
            {
                return false; // no error
            }

            hasError = false;

            bool requestColorRed;
            // Empty text counts as an error. The inner IsChecked == true test decides whether
            // non-empty text is judged at all.
            var b = txtMonitoredFolder.Text == string.Empty;
            if (!b)
            {
                char cLast = txtMonitoredFolder.Text.Last();
                bool lastIsInvalid = Array.Exists(Path.GetInvalidFileNameChars(),
                      c => c == cLast);
                if (checkboxDirectoryMonitoring.IsChecked == true)
                {
                    if ((!lastIsInvalid || txtMonitoredFolder.Text.EndsWith(":\\")) && (cLast != '.') &&
                            Path.IsPathRooted(txtMonitoredFolder.Text))
                    {
                        requestColorRed = false;
                    }
                    else
                    {
                        requestColorRed = true;
                    }
                }
                else
                {
                    requestColorRed = false;
                }
                b = requestColorRed;
            }
            if (b)
            {
                colorRed(txtMonitoredFolder);
                hasError = true;
            }
            else
            {
                colorDefault(txtMonitoredFolder);
            }

            if (!hasError)
            {
                if (txtMonitoredFolder.Text != string.Empty && !Directory.Exists(txtMonitoredFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtMonitoredFolder.Text);
                        colorDefault(txtMonitoredFolder);
                    }
                    catch (Exception)
                    {
                        colorRed(txtMonitoredFolder);
                        hasError = true;
                    }
                }
            }
            return hasError;
        }
        /// <summary>
        /// Returns true on error. The finished folder is validated only while the move radio button
        /// is checked. Because &amp;&amp; binds tighter than ||, the condition reads: empty, or
        /// (invalid last character and not ending in ":\"), or ending in '.', or not rooted.
        /// </summary>
        private bool checkMoveFolderOnFinishedConversion()
        {
            bool hasError = false;

            if (checkboxDirectoryMonitoring.IsChecked == false)
            {
                return false;
            }

            hasError = false;

            if (radioDirMonitorMoveInputFinished.IsChecked == true)
            {
                if (txtFinishedMoveFolder.Text == string.Empty ||
                    Array.Exists(Path.GetInvalidFileNameChars(),
                      c => c == txtFinishedMoveFolder.Text.Last()) && !txtFinishedMoveFolder.Text.EndsWith(":\\") ||
                    (txtFinishedMoveFolder.Text.Last() == '.') ||
                    !Path.IsPathRooted(txtFinishedMoveFolder.Text))
                {
                    colorRed(txtFinishedMoveFolder);
                    hasError = true;
                }
                else
                {
                    colorDefault(txtFinishedMoveFolder);
                }
            }

            // The folder is created even when the delete option is selected, as long as the text
            // is non-empty and no error was found.
            if (!hasError)
            {
                if (txtFinishedMoveFolder.Text != string.Empty && !Directory.Exists(txtFinishedMoveFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtFinishedMoveFolder.Text);
                        colorDefault(txtFinishedMoveFolder);
                    }
                    catch (Exception)
                    {
                        colorRed(txtFinishedMoveFolder);
                        hasError = true;
                    }
                }
            }
            return hasError;
        }
        /// <summary>
        /// Same rules as the finished-folder check, applied to the warning folder and gated by the
        /// warning move radio button.
        /// </summary>
        private bool checkMoveFolderOnWarningConversion()
        {
            bool hasError = false;

            if (checkboxDirectoryMonitoring.IsChecked == false)
            {
                return false;
            }

            hasError = false;

            if (radioDirMonitorMoveInputWarning.IsChecked == true)
            {
                if (txtWarningMoveFolder.Text == string.Empty ||
                    Array.Exists(Path.GetInvalidFileNameChars(),
                      c => c == txtWarningMoveFolder.Text.Last()) && !txtWarningMoveFolder.Text.EndsWith(":\\") ||
                    (txtWarningMoveFolder.Text.Last() == '.') ||
                    !Path.IsPathRooted(txtWarningMoveFolder.Text))
                {
                    colorRed(txtWarningMoveFolder);
                    hasError = true;
                }
                else
                {
                    colorDefault(txtWarningMoveFolder);
                }
            }

            if (!hasError)
            {
                if (txtWarningMoveFolder.Text != string.Empty && !Directory.Exists(txtWarningMoveFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtWarningMoveFolder.Text);
                        colorDefault(txtWarningMoveFolder);
                    }
                    catch (Exception)
                    {
                        colorRed(txtWarningMoveFolder);
                        hasError = true;
                    }
                }
            }
            return hasError;
        }
        /// <summary>
        /// Returns true on error. Unlike the finished and warning checks, no radio button gates it,
        /// so while monitoring is not unchecked the failed folder must be valid and not empty.
        /// </summary>
        private bool checkMoveFolderOnFailedConversion()
        {
            bool hasError = false;

            if (checkboxDirectoryMonitoring.IsChecked == false)
            {
                return false;
            }

            hasError = false;

            var b = txtFailedMoveFolder.Text == string.Empty;
            if (!b)
            {
                char cLast = txtFailedMoveFolder.Text.Last();
                b = Array.Exists(Path.GetInvalidFileNameChars(),
                      c => c == cLast) && !txtFailedMoveFolder.Text.EndsWith(":\\") ||
                    (cLast == '.') ||
                    !Path.IsPathRooted(txtFailedMoveFolder.Text);
            }
            if (b)
            {
                colorRed(txtFailedMoveFolder);
                hasError = true;
            }
            else
            {
                colorDefault(txtFailedMoveFolder);
            }

            if (!hasError)
            {
                if (txtFailedMoveFolder.Text != string.Empty && !Directory.Exists(txtFailedMoveFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtFailedMoveFolder.Text);
                        colorDefault(txtFailedMoveFolder);
                    }
                    catch (Exception)
                    {
                        colorRed(txtFailedMoveFolder);
                        hasError = true;
                    }
                }
            }

            return hasError;
        }
        /// <summary>
        /// Returns true on error. The only rule is that an enabled application call needs non-empty
        /// text; whitespace-only text passes here, although saving trims it.
        /// </summary>
        public bool checkAppCall()
        {
            bool error = false;
            if (chbxAppCall.IsChecked == true && txtAppCallSettings.Text == "")
            {
                colorRed(txtAppCallSettings);
                error = true;
            }
            else
            {
                colorDefault(txtAppCallSettings);
            }
            return error;
        }

        /// <summary>
        /// Returns true when all checks pass, the opposite sense of the individual validators.
        /// </summary>
        public bool checkSettings()
        {
            bool hasError = false;
            int indexTabWithError = -1;

            // || short-circuits, so after the first failing check the later fields are neither
            // recoloured nor have their folders created. The log and app-call pair below is
            // evaluated separately, so both groups always run.
            if (checkDirectoryMonitoringFolder() ||
                checkMoveFolderOnFinishedConversion() ||
                checkMoveFolderOnWarningConversion() ||
                checkMoveFolderOnFailedConversion())
            {
                hasError = true;
                indexTabWithError = 3;
            }

            // Assigned after the directory-monitoring group, so a general-tab error wins. For
            // example, a bad monitored folder and a bad log folder together select tab 0, not tab
            // 3.
            if (checkLog() || checkAppCall())
            {
                hasError = true;
                indexTabWithError = 0;
            }

            if (indexTabWithError >= 0)
                tabcontrolSettings.SelectedIndex = indexTabWithError;

            if (hasError == true)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Normalises a path: trims whitespace and trailing backslashes, then puts one backslash
        /// back after a bare drive. For example, " C:\Data\\ " becomes "C:\Data", "D:\" becomes
        /// "D:\", and whitespace-only text becomes an empty string.
        /// </summary>
        string CorrectPath(string strSource)
        {
            char[] trimChars = { '\\' };

            if (strSource == string.Empty)
                return string.Empty;

            string str = strSource.Trim();
            str = str.TrimEnd(trimChars);
            if (str.Length > 0 && str.Last() == ':')
            {
                str = str + '\\';
            }
            return str;
        }

        /// <summary>
        /// Maps the selected item name to a SlideFormat. A null combobox or any other value gives
        /// NOT_IMPLEMENTED, and no branch returns MICRO_CT.
        /// </summary>
        SlideFormat GetInputFormat()
        {
            if (comboboxInputFormat == null)
                return SlideFormat.NOT_IMPLEMENTED;
            switch (comboboxInputFormat.SelectedValue as string)
            {
                case "inMrxs": return SlideFormat.MRXS;
                case "inDicom": return SlideFormat.DICOM;
                case "inISyntax": return SlideFormat.ISYNTAX;
                case "inHamamatsu": return SlideFormat.NDPI;
                case "inAperio": return SlideFormat.SVS;
                case "inOmeTiff": return SlideFormat.OME_TIFF;
                case "inRocheTiff": return SlideFormat.ROCHE;
                case "inImage": return SlideFormat.JPG;
                default: return SlideFormat.NOT_IMPLEMENTED;
            }
        }

        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DragMove lets the whole borderless window be dragged from a left-button press.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Opens the folder picker with the text box handed over through getParent. The text is
        /// replaced only when ShowDialog returns false and selectedfolder is not null, so a picker
        /// that returns true leaves the text unchanged.
        /// </summary>
        private void btnBrowseLogFolder_Click(object sender, RoutedEventArgs e)
        {
            var browser = new Converter.SelectFolderWindow ();
            browser.Owner = this;
            browser.getParent(txtLog);
            bool ? result = browser.ShowDialog();
            if ((result == false) && (browser.selectedfolder != null))
            {
                txtLog.Text = browser.selectedfolder;
            }
        }

        private void btnBrowseMonitoredFolder_Click(object sender, RoutedEventArgs e)
        {
            var browser = new Converter.SelectFolderWindow();
            browser.Owner = this;
            browser.getParent(txtMonitoredFolder);
            bool? result = browser.ShowDialog();
            if ((result == false) && (browser.selectedfolder != null))
            {
                txtMonitoredFolder.Text = browser.selectedfolder;
            }
        }

        private void btnBrowseFinishedMoveFolder_Click(object sender, RoutedEventArgs e)
        {
            var browser = new Converter.SelectFolderWindow();
            browser.Owner = this;
            browser.getParent(txtFinishedMoveFolder);
            bool? result = browser.ShowDialog();
            if ((result == false) && (browser.selectedfolder != null))
            {
                txtFinishedMoveFolder.Text = browser.selectedfolder;
            }
        }

        private void btnBrowseWarningMoveFolder_Click(object sender, RoutedEventArgs e)
        {
            var browser = new Converter.SelectFolderWindow();
            browser.Owner = this;
            browser.getParent(txtWarningMoveFolder);
            bool? result = browser.ShowDialog();
            if ((result == false) && (browser.selectedfolder != null))
            {
                txtWarningMoveFolder.Text = browser.selectedfolder;
            }
        }

        private void btnBrowseFailedMoveFolder_Click(object sender, RoutedEventArgs e)
        {
            var browser = new Converter.SelectFolderWindow();
            browser.Owner = this;
            browser.getParent(txtFailedMoveFolder);
            bool? result = browser.ShowDialog();
            if ((result == false) && (browser.selectedfolder != null))
            {
                txtFailedMoveFolder.Text = browser.selectedfolder;
            }
        }

        private void logging_Unchecked(object sender, RoutedEventArgs e)
        {
            colorDefault(txtLog);
        }

        /// <summary>
        /// Checking this option clears the logging checkbox, which fires logging_Unchecked and
        /// resets the log box border.
        /// </summary>
        private void loginoutputfolder_Checked(object sender, RoutedEventArgs e)
        {
            logging.IsChecked = false;
        }

        private void logging_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The folder is emptied only after the user confirms with OK; the caption and message are
        /// fixed English strings, unlike those of the server-list dialog.
        /// </summary>
        private void btnDeleteLogFolder_Click(object sender, RoutedEventArgs e)
        {
            string caption = "Empty log folder";
            string message = "Do you really want to empty the log folder?";
            var dlg = new ConfirmWindow(ConfirmWindow.DialogType.eOkCancel, caption, message);
            dlg.Owner = this;
            dlg.ShowDialog();
            if (dlg.IsOK)
            {
                emptyLogFolder();
            }
        }

        /// <summary>
        /// Deletes every file and, recursively, every subfolder of the folder named in the text
        /// box, not the saved Logfolder. The first exception stops the loop and is only written to
        /// the console, which can leave the folder partly emptied.
        /// </summary>
        private void emptyLogFolder()
        {
            try
            {
                DirectoryInfo di = new(txtLog.Text);

                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo dir in di.GetDirectories())
                {
                    dir.Delete(true);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The caption and message come from the localised resources; nothing changes unless the
        /// user confirms.
        /// </summary>
        private void btnClearServerList_Click(object sender, RoutedEventArgs e)
        {
            var caption = (string)App.ResourceLocalizer.GetString(RESOURCES.labelClearServerLisrtNotificationTitle);
            var message = (string)App.ResourceLocalizer.GetString(RESOURCES.labelClearServerListNotification);
            var dlg = new ConfirmWindow(ConfirmWindow.DialogType.eOkCancel, caption, message);
            dlg.Owner = this;

            dlg.ShowDialog();
            if (!dlg.IsOK)
                return;

            var connections = ConnectionPoolSingleton.Instance.GetConnectionList();
            // Walks the list from the end. If ExplicitlyDisconnect removes entries from the same
            // list, the indexes still to be visited stay valid. Only explicitly logged connections
            // are disconnected.
            for (int i = connections.Count - 1; i >= 0; i--)
            {
                if (connections[i].IsExplicitlyLogged)
                    ConnectionPoolSingleton.Instance.ExplicitlyDisconnect(connections[i].ServerNameEntered, connections[i].ServerNameQueried, connections[i].UserName);
            }

            // Clears the stored server lists and last-used servers in memory only; they reach disk
            // only if Save is pressed later. The main window's output-server state is reset next,
            // which requires Owner to be a MainWindow.
            Properties.Settings.Default.ServerSlideCenterList = null;
            Properties.Settings.Default.ServerLastUsedSlideCenter = null;
            Properties.Settings.Default.ServerCaseManagerList = null;
            Properties.Settings.Default.ServerLastUsedCaseManager = null;
            ((MainWindow)Owner).m_connectionSelectedOutput = null;
            ((MainWindow)Owner).btnSelectOutputServer.ToolTip = "";
            ((MainWindow)Owner).panelServerOutput.IsEnabled = false;
            ((MainWindow)Owner).txtOutputServer.Text = "";
            ((MainWindow)Owner).txtOutputServerFolder.Text = "";

            // Builds a pack URI from this assembly's name, so the login icon resolves as a
            // resource of the assembly that holds this window.
            var prj = this.GetType().Assembly.GetName().Name;
            var uriString = "Resources/Icons/cc-mu-btnico-login.png";
            var uriRes = $"pack://application:,,,/{prj};component/{uriString}";
            ((MainWindow)Owner).OutputServerSessionImage.Source = new BitmapImage(new Uri(uriRes));

            if (((MainWindow)Owner).m_ServerTree != null)
                ((MainWindow)Owner).m_ServerTree.IsLoggedIn = false;
            ((MainWindow)Owner).m_connectionSelectedInput = null;
            ((MainWindow)Owner).setLocalView();
        }

        /// <summary>
        /// While the title area is being dragged, ResizeMode is switched to NoResize, and
        /// StackPanel_MouseUp switches it back to CanResize afterwards. UpdateLayout applies each
        /// change at once.
        /// </summary>
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (ResizeMode != ResizeMode.NoResize)
                {
                    ResizeMode = ResizeMode.NoResize;
                    UpdateLayout();
                }

                DragMove();
            }
        }

        private void StackPanel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ResizeMode == ResizeMode.NoResize)
            {
                ResizeMode = ResizeMode.CanResize;
                UpdateLayout();
            }
        }

        private void chbxAppCall_Unchecked(object sender, RoutedEventArgs e)
        {
            colorDefault(txtLog);
        }

        private void chbxAppCall_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Each time the directory-monitoring tab is selected, its radio buttons are reloaded from
        /// the saved settings, so unsaved radio choices are replaced. Assumes the selected item is
        /// a TabItem.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tabControl = sender as TabControl;
            TabItem tabItem = tabControl.SelectedItem as TabItem;
            var tabItemName = tabItem.Name;
            if (tabItemName == "tabDirMon")
            {
                if (Properties.Settings.Default.DeleteInputSlideOnFinishedConversion)
                    radioDirMonitorDeleteInputFinished.IsChecked = true;
                else
                    radioDirMonitorMoveInputFinished.IsChecked = true;
                if (Properties.Settings.Default.DeleteInputSlideOnWarningConversion)
                    radioDirMonitorDeleteInputWarning.IsChecked = true;
                else
                    radioDirMonitorMoveInputWarning.IsChecked = true;
                radioDirMonitorMoveInputFailed.IsChecked = true;
            }
        }

        /// <summary>
        /// Opens the directory-monitoring switches for the format currently selected in the
        /// combobox, not the saved preference, with the application's main window as owner.
        /// </summary>
        private void btnDirMonitoringShowPropertiesDlg_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.DirMonitoringSettings, m_Licence, null, GetInputFormat())
            {
                Owner = System.Windows.Application.Current.MainWindow
            }
            .ShowDialog();
        }

        private void checkboxDirMonitor_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkboxDirMonitor_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void switchDirMonitorDeleteInputSlideFinished_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorDeleteInputSlideFinished_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorDeleteInputSlideWarning_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorDeleteInputSlideWarning_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorMoveInputSlideFinished_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorMoveInputSlideFinished_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorMoveInputSlideFailed_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void switchDirMonitorMoveInputSlideFailed_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Each of these buttons opens the external-call switches for one fixed format. Owner as
        /// MainWindow gives a null owner when this window's owner is not a MainWindow.
        /// </summary>
        private void btnSetMrxsInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.MRXS)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetDicomInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.DICOM)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetISyntaxInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.ISYNTAX)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetAperioMrxs_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.SVS)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }


        private void btnSetHamamatsuInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.NDPI)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetOmeTiffInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.OME_TIFF)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetRocheTiffInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.ROCHE)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetImageInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.JPG)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        private void btnSetMicroCTInput_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ExternalCallSettings, m_Licence, null, SlideFormat.MICRO_CT)
            {
                Owner = Owner as MainWindow
            }
            .ShowDialog();
        }

        /// <summary>
        /// The RX and DX server-link dialogs both use MRXS and differ only in the SettingsSource
        /// they pass.
        /// </summary>
        private void btnSetMrxsInputServerLinkRX_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ServerLinkSettingsRX, m_Licence, null, SlideFormat.MRXS)
            {
                Owner = Owner as MainWindow
            }
           .ShowDialog();
        }

        private void btnSetMrxsInputServerLinkDX_Click(object sender, RoutedEventArgs e)
        {
            new Switches(Switches.SettingsSource.ServerLinkSettingsDX, m_Licence, null, SlideFormat.MRXS)
            {
                Owner = Owner as MainWindow
            }
           .ShowDialog();
        }
    }
}
