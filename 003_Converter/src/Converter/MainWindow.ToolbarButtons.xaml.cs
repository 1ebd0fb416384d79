/*
 * Handles the main window's toolbar actions. It validates and saves the chosen output destination,
 * turns the selected slides into queued conversion commands, and retries failed commands. It also
 * drives the help, guide, about and thread-count controls. Adding slides first runs
 * OutputValidationSave: on bad input it paints the offending box red and stops, otherwise it
 * writes the destination to the application settings. Each selected slide then gets a Command
 * whose output folder and file name depend on the output type. Its switches come from settings via
 * InitializeSwitches, and DICOM values are then overridden from the in-memory server data. The
 * command is appended to the shared queue XML document and to m_Commands, which the retry and
 * delete-flag methods also work over.
 */
using Converter.Properties;
using Converter.XliffEnums;
using _calvoNor.Localization.Xliff;
using SlideConverterManagedInterface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.RightsManagement;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Converter
{
	/// <summary>
	/// Main Window
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Runs out of output folder validation and checks for empties.
		/// </summary>
		/// <returns></returns>
		public bool OutputValidationSave()
        {
			// The output options are tested as an else-if chain, so only the first checked one
			// (local, server, DICOM C-STORE, STOW-RS) is validated. A failing branch paints its
			// box red (#FFD61C1C) and returns false before any setting is saved. A passing branch
			// resets the box to grey (#FF727272).
			if (chbxLocalOutput.IsChecked == true)
			{
				if (txtOutputFolder.Text == string.Empty)
				{
					txtOutputFolder.BorderBrush = new BrushConverter().ConvertFromString("#FFD61C1C") as Brush;
					return false;
				}
                else
                {
					// We check whether the last character of "txtOutputFolder" is an invalid character.
					char cLast = txtOutputFolder.Text.Last();
					// The empty case has already returned, so Last() has a character to read. The
					// invalid file-name set includes ':' and '\', so a drive root such as "C:\"
					// would fail here without the EndsWith check below.
					bool bHasInvalidChar = Array.Exists(System.IO.Path.GetInvalidFileNameChars(), c => { return c == cLast; });

					// Worked cases: "C:\out" passes; "C:\out\" fails because '\' is invalid and
					// the text is not a drive root; "C:\out." fails on the trailing dot; "out"
					// fails because it is not rooted.
					if ((bHasInvalidChar && !txtOutputFolder.Text.EndsWith(@":\")) || cLast == '.' || !Path.IsPathRooted(txtOutputFolder.Text))
					{
						txtOutputFolder.BorderBrush = new BrushConverter().ConvertFromString("#FFD61C1C") as Brush;
						return false;
					}
					else
					{
						txtOutputFolder.BorderBrush = new BrushConverter().ConvertFromString("#FF727272") as Brush;
					}
				}
			}
			else if (chbxServerOutput.IsChecked == true)
			{
				if (txtOutputServer.Text == string.Empty)
				{
					txtOutputServer.BorderBrush = new BrushConverter().ConvertFromString("#FFD61C1C") as Brush;
					return false;
				}
                else
                {
					txtOutputServer.BorderBrush = new BrushConverter().ConvertFromString("#FF727272") as Brush;

					// The server folder box is required only when the direct-folder option is
					// checked; otherwise it is reset to grey even if empty.
					if (chbxServerDirectFolder.IsChecked == true && txtOutputServerFolder.Text == string.Empty)
                    {
						txtOutputServerFolder.BorderBrush = new BrushConverter().ConvertFromString("#FFD61C1C") as Brush;
						return false;
					}
					else
					{
						txtOutputServerFolder.BorderBrush = new BrushConverter().ConvertFromString("#FF727272") as Brush;
					}
				}
			}
			else if (chbxDicomServerOutput.IsChecked == true)
			{
				// A DICOM target needs both the display text and the server data object; text
				// alone does not pass.
				if (txtDicomOutputServer.Text == string.Empty || m_DicomOutputServerData == null)
				{
					txtDicomOutputServer.BorderBrush = new BrushConverter().ConvertFromString("#FFD61C1C") as Brush;
					return false;
				}
                else
                {
					txtDicomOutputServer.BorderBrush = new BrushConverter().ConvertFromString("#FF727272") as Brush;
				}
			}
			else if (chbxDicomServerOutputStowRS.IsChecked == true)
			{
				if (txtDicomOutputServerStowRS.Text == string.Empty || m_DicomOutputServerDataStowRS == null)
				{
					txtDicomOutputServerStowRS.BorderBrush = new BrushConverter().ConvertFromString("#FFD61C1C") as Brush;
					return false;
				}
				else
				{
					txtDicomOutputServerStowRS.BorderBrush = new BrushConverter().ConvertFromString("#FF727272") as Brush;
				}
			}

			// The persisted output type codes are 0 local, 1 server, 2 DICOM C-STORE and 3
			// STOW-RS. If no option is checked, the previous value is kept.
			if (chbxLocalOutput.IsChecked == true)
				Settings.Default.DefaultOutputType = 0;
			else if (chbxServerOutput.IsChecked == true)
				Settings.Default.DefaultOutputType = 1;
			else if (chbxDicomServerOutput.IsChecked == true)
				Settings.Default.DefaultOutputType = 2;
			else if (chbxDicomServerOutputStowRS.IsChecked == true)
				Settings.Default.DefaultOutputType = 3;

			// 0 means the direct server folder mode; any other server folder mode is stored as 1.
			if (chbxServerDirectFolder.IsChecked == true)
				Settings.Default.DefaultOutputServerType = 0;
			else
				Settings.Default.DefaultOutputServerType = 1;

			// The local folder is saved, trimmed, even when another output type is selected.
			Settings.Default.DefaultOutputFolder = txtOutputFolder.Text.Trim();

			if (m_connectionSelectedOutput != null)
            {
				Settings.Default.DefaultOutputServer = m_connectionSelectedOutput.server;
				Settings.Default.DefaultOutputUsername = m_connectionSelectedOutput.username;
				// The password is stored as the Base64 text of the PasswordProtection.Protect
				// result, not as entered.
				Settings.Default.DefaultOutputPassword = Convert.ToBase64String(PasswordProtection.Protect(m_connectionSelectedOutput.password));
				Settings.Default.DefaultOutputSecureConnection = m_connectionSelectedOutput.secure;
				Settings.Default.DefaultOutputUtilization = m_connectionSelectedOutput.utilization;
			}
			// The stored value is the inverse of the checkbox: leaving "use slide name as barcode"
			// unchecked stores true.
			Settings.Default.ServerSideBarcodeParsingUseBarcode = checkboxUseSlideNameAsBarcode.IsChecked == false;

			if (m_DicomOutputServerData != null)
            {
				Settings.Default.DicomHostName = m_DicomOutputServerData.servername;
				Settings.Default.DicomScpAec = m_DicomOutputServerData.aec;
				Settings.Default.DicomScpAet = m_DicomOutputServerData.aet;
				Settings.Default.DicomScpTcpIpPort = m_DicomOutputServerData.port;
				Settings.Default.DicomSendingThreadLimit = m_DicomOutputServerData.sendingthreadlimit;
				Settings.Default.DicomPerformHardStop = m_DicomOutputServerData.performhardstop;
            }

			if (m_DicomOutputServerDataStowRS != null)
			{
				Settings.Default.DicomStowRsURL = m_DicomOutputServerDataStowRS.stowrs_url;
                Settings.Default.DicomStowRsUserName = m_DicomOutputServerDataStowRS.stowrs_username;
                // Stored the same way as the server password. InitializeSwitches passes this
                // stored string to PasswordProtection.Unprotect.
                Settings.Default.DicomStowRsPassword = Convert.ToBase64String(PasswordProtection.Protect(m_DicomOutputServerDataStowRS.stowrs_password));
                Settings.Default.DicomStowRsTimeout = m_DicomOutputServerDataStowRS.stowrs_timeout;
			}

			// Reached only when every check above passed, so any early return leaves the saved
			// settings unchanged.
			Settings.Default.Save();
			return true;
		}


		/// <summary>
		/// Initializes the command switches from the settings and the window controls
		/// </summary>
		/// <param name="c"></param>
		private void InitializeSwitches(Command c)
		{
			// Copies persisted settings onto the command. The caller sets InputFormat and
			// OutputFormat first, because the compression choices further down read them, and
			// afterwards overrides the DICOM server values with the in-memory selections.
			c.swTiffCompressionChange = Settings.Default.TiffCompressionChange;
			c.swTiffCompressionRate = Settings.Default.TiffCompressionRate;
			c.swTiffCompressionType = Settings.Default.TiffCompressionType;
			c.swTiledTiffCompressionType = Settings.Default.TiledTiffCompressionType;
			c.swTiledTiffCompressionRate = Settings.Default.TiledTiffCompressionRate;
			c.swTiledTiffColor = Settings.Default.TiledTiffColor;
			c.swTiledTiffFileGeneration = Settings.Default.TiledTiffFileGeneration;
			c.swTiffType = Settings.Default.TiffType;
			c.swTiffZeroBasedIndex = Settings.Default.TiffZeroBasedIndex;
			c.swNonTiledTiffOutput = Settings.Default.NonTiledTiffOutput;
			c.swNonTiledTiffAutoSelectZoomLevel = Settings.Default.NonTiledTiffAutoSelectZoomLevel;
			c.swHamaBrightness = Settings.Default.HamamatsuBrightness;
			c.swHamaContrast = Settings.Default.HamamatsuContrast;
			c.swHamaGamma = Settings.Default.HamamatsuGamma;
			c.swOutputTileSize = Settings.Default.TileSize;
			c.swMaxNumberOfTransferredAnnotations = Settings.Default.MaxNumberOfTransferredAnnotations;
			c.swRotate = Settings.Default.Rotate;
			c.swTransferOnly = Settings.Default.TransferOnly;
			c.swExtendedFocusOnly = Settings.Default.ExtendedFocusOnly;

			// Finished conversions delete the input when either delete radio is checked. Warning
			// conversions delete it only with the success-or-warning radio. Failed conversions
			// always keep it.
			c.swActionForInputSlideOfFinishedConversions = (radioDeleteInputIfSuccess.IsChecked == true ||
				radioDeleteInputIfSuccessOrWarning.IsChecked == true) ? (int)ActionForInputSlideOfConversion.DeleteOnSuccess : (int)ActionForInputSlideOfConversion.KeepOnSuccess;
			c.swActionForInputSlideOfWarningConversions = radioDeleteInputIfSuccessOrWarning.IsChecked == true ? (int)ActionForInputSlideOfConversion.DeleteOnSuccess : (int)ActionForInputSlideOfConversion.KeepOnSuccess;
			c.swActionForInputSlideOfFailedConversions = (int)ActionForInputSlideOfConversion.KeepOnSuccess;

			c.swDicomMaxFrame = (int)DicomRemoveLabelImage.No;
			c.swDicomBasicOffset = Settings.Default.DicomBasicOffset;
			c.swDicomUseExtendedOffsetTable = Settings.Default.DicomUseExtendedOffsetTable;
			c.swDicomConvertAnnotations = Settings.Default.DicomConvertAnnotations;
			c.swDicomDepthAcc = Settings.Default.DicomDepthAccuracy;
			c.swDicomOpticalRef = Settings.Default.DicomSharedOpticalRef;
			c.swDicomPixelAcc = Settings.Default.DicomPixelAccuracy;
			c.swDicomPlanePos = Settings.Default.DicomSharedPlanePos;

			// Pool values above 100 are replaced with 5: 150 becomes 5, while 100 stays 100.
			c.swDicomTilePool = (Settings.Default.DicomTilePool > 100 ? 5 : Settings.Default.DicomTilePool);

			c.swDicomXYAcc = Settings.Default.DicomXYAccuracy;
			c.swDicomHostName = Settings.Default.DicomHostName;
			c.swDicomScpAet = Settings.Default.DicomScpAet;
			c.swDicomScpAec = Settings.Default.DicomScpAec;
			c.swDicomScpTcpIpPort = Settings.Default.DicomScpTcpIpPort;
			c.swDicomSendingThreadLimit = Settings.Default.DicomSendingThreadLimit;
			c.swDicomStowRsURL = Settings.Default.DicomStowRsURL;
			c.swDicomStowRsUserName = Settings.Default.DicomStowRsUserName;
			{
				// Reverses the Protect-then-Base64 step performed in OutputValidationSave.
				c.swDicomStowRsPassword = PasswordProtection.Unprotect(Settings.Default.DicomStowRsPassword);
			}
			c.swDicomStowRsSendingThreadLimit = Settings.Default.DicomStowRsSendingThreadLimit;
			c.swDicomStowRsPerformHardStop = Settings.Default.DicomStowRsPerformHardStop;
			c.swDicomStowRsTimeoutInSeconds = Settings.Default.DicomStowRsTimeout;

			c.swDicomPerformHardStop = Settings.Default.DicomPerformHardStop;
			c.swDicomSubtype = Settings.Default.DicomSubtype;
			c.swXResolution = Settings.Default.Xresolution;
			c.swYResolution = Settings.Default.Yresolution;
			c.swArchiveAnnotations = Settings.Default.ArchiveAnnotations;
			c.swExportAnnotationMetadata = Settings.Default.ExportAnnotationMetadata;
			// A fixed pattern that matches any non-empty string, independent of settings.
			c.swBarcodeParseRegex = ".+";
			c.swZoomlevelResolution = Settings.Default.ZoomlevelResolution;
			c.swCopyOrganStaining = Settings.Default.CopyOrganStaining;
            c.swChangeOutputCompression = Settings.Default.ChangeOutputMrxsCompression;

			// Only a micro-CT to DICOM conversion uses the DICOM CT compression type and factor.
			// Every other format pair uses the MRXS type and the JPEG-in-MRXS rate.
			c.swSelectedOutputCompressionType = (c.InputFormat == SlideFormat.MICRO_CT && c.OutputFormat == SlideFormat.DICOM) ?
				Settings.Default.SelectedOutputDicomCTCompressionType : Settings.Default.SelectedOutputMrxsCompressionType;

			c.swSelectedOutputCompressionFactor = (c.InputFormat == SlideFormat.MICRO_CT && c.OutputFormat == SlideFormat.DICOM) ?
				Settings.Default.SelectedOutputDicomCTCompressionFactor : Settings.Default.JpegInMrxsCompressionRate;

			c.swAnonymizeSlide = checkboxAnonymizeSlide.IsChecked.Value;
			c.SendDicomSeriesUID = Settings.Default.SendDicomSeriesUID;
			c.swVolumeSlicingDirection = Settings.Default.VolumeSlicingDirection;
			c.swVolumeBinning = Settings.Default.VolumeBinning;

			c.swCTDicomMaxFrameCountPerInstance = Settings.Default.CTDicomMaxFrameCountPerInstance;
			c.swCTDicomOverrideDefaultMaxFrameCountPerInstance = Settings.Default.CTDicomOverrideDefaultMaxFrameCountPerInstance;
		}

		/// <summary>
		/// Adds new command based on slide and output settings
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAddSlidesWithDefault_Click(object sender, RoutedEventArgs e)
		{
			// Validation also saves the settings, so InitializeSwitches below reads the values
			// that were just checked.
			if (!OutputValidationSave())
				return;

			// Collects CaseViewer slides so they can be taken out of the file list after the loop,
			// without changing the collection while iterating it.
			List<SlideData> CaseViewerSlides = new List<SlideData>();

			// Each selected slide becomes one command. A slide with an undetectable format is
			// skipped. A missing output target returns from the method: commands added earlier
			// stay in the list, but the queue save and list cleanup after the loop do not run.
			foreach (SlideData s in listviewFiles.SelectedItems)
			{
				string strOutputFileName = string.Empty;
				string strOutputFolder = string.Empty;
				string strInputFileName = s.name;

				// When a server slide goes to local output, invalid characters in its name are
				// replaced. The slide object's own name is updated too, so later naming uses the
				// cleaned value.
				if (selectedserverfolder != null && GetOutputType() == FileType.FT_LOCAL && s.inputtype == FileType.FT_CC_SERVER)
				{
					string temp = s.name;
					ReplaceInvalidCharacters(ref temp);
					strInputFileName = temp;
					s.name = strInputFileName;
				}

				if (GetOutputType() == FileType.FT_LOCAL)
				{
					// InitOutput yields the output folder at index 0 and the file name at index 1;
					// null stops the whole add.
					string[] result = this.InitOutput(s, CorrectPath(txtOutputFolder.Text), GetInputFormat(), GetOutputFormat(), false);
					if (result != null)
					{
						strOutputFolder = result[0];
						strOutputFileName = result[1];
					}
					else
						return;
				}
				else if (GetOutputType() == FileType.FT_CC_SERVER)
				{
					// With the parsed-folder option off, output goes to the selected server
					// folder. If none is selected, folder and file name stay empty.
					if (chbxServerParsedFolder.IsChecked == false)
					{
						if (m_SelectedServerOutputFolder != null && GetOutputType() == FileType.FT_CC_SERVER)
						{
							string[] result = this.InitOutput(s, m_SelectedServerOutputFolder.path, GetInputFormat(), GetOutputFormat(), false);
							if (result != null)
							{
								strOutputFolder = result[0];
								strOutputFileName = result[1];
							}
							else
								return;
						}
					}
					else
					{
						if (GetOutputType() == FileType.FT_CC_SERVER && m_connectionSelectedOutput != null)
						{
							string strTempURL = (m_connectionSelectedOutput.secure ? "https://" : "http://") + m_connectionSelectedOutput.server;
							strOutputFolder = strTempURL;
							strOutputFileName = strTempURL + " [" + XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, XliffEnums.RESOURCES.labelPropertyBarcodeAutoPlacement) + "]";
						}
					}
				}
				else if (GetOutputType() == FileType.FT_DICOM_SERVER)
				{
					// A negative port stops the add, just as missing server data does.
					if (m_DicomOutputServerData != null && m_DicomOutputServerData.port >= 0)
					{
						strOutputFolder = string.Empty;
						strOutputFileName = App.GenerateCStoreDisplayName(m_DicomOutputServerData.servername, m_DicomOutputServerData.port, m_DicomOutputServerData.aet, m_DicomOutputServerData.aec);
					}
					else
						return;
				}
				else if (GetOutputType() == FileType.FT_DICOM_SERVER_STOWRS)
				{
					if (m_DicomOutputServerDataStowRS != null)
					{
						// DICOM targets have no folder; the file name is only display text built
						// from the server details.
						strOutputFolder = string.Empty;
						strOutputFileName = App.GenerateStowRSDisplayName(m_DicomOutputServerDataStowRS.stowrs_url, m_DicomOutputServerDataStowRS.stowrs_username);
					}
					else
						return;
				}

				// IDs come from OrderNumber, which is incremented only after the command is added,
				// so skipped slides consume no number.
				Command c = new Command();
				c.ID = this.OrderNumber;

				// Specific case that we want the proper decompression logic.
				if (s.caller == CallerApp.CaseViewer &&
					s.inputtype == FileType.FT_LOCAL) // Note: we hope that s.inputtype == FileType.FT_LOCAL means that it has a non-empty s.path.
                {
					// Local CaseViewer slides have their format detected per file.
					// default(SlideFormat) means the file was not recognized, and the slide is
					// skipped before it is queued.
					using (SlideConverterManaged.FormatChecker fc = new SlideConverterManaged.FormatChecker())
					{
						fc.FastFormatChecking(true);
						SlideFormat sf = fc.GetSlideFormat(s.path);

						if (sf == default(SlideFormat))
							continue; // Skips this slide.
						else
							c.InputFormat = sf;
					}
				}
				else
				    c.InputFormat = GetInputFormat()  ;

				// CaseViewer slides that are not already MRXS are forced to MRXS output, whatever
				// the output selector shows.
				if (s.caller == CallerApp.CaseViewer && c.InputFormat != SlideFormat.MRXS)
					c.OutputFormat = SlideFormat.MRXS;
				else
					c.OutputFormat = GetOutputFormat();

				c.InputSlide = s;
				c.InputType = s.inputtype;
				c.OutputFolder = strOutputFolder;
				c.OutputFile = strOutputFileName;
				c.OutputType = GetOutputType();

				if (c.OutputType == FileType.FT_LOCAL)
				{
					c.OutputServerFolder = null;
					c.OutputServerPath = null;
					c.OutputConnection = null;
				}
				else
				{
					// For any non-local output, the selected server folder and its path are
					// copied, even for DICOM targets, where they may be null.
					c.OutputServerFolder = m_SelectedServerOutputFolder;
					if (m_SelectedServerOutputFolder == null)
						c.OutputServerPath = null;
					else
						c.OutputServerPath = m_SelectedServerOutputFolder.path;

					c.OutputServerFolderType = GetServerFolderType();

					// Barcode-parsed server output replaces the folder with a new FolderData built
					// from m_connectionSelectedOutput. Its serverpath is the URL placed in
					// OutputFolder above, and the connection is read directly.
					if (GetServerFolderType() == ServerFolderType.SFT_CCBARCODEPARSE && c.OutputType == FileType.FT_CC_SERVER)
					{
						c.OutputBarcodeSource = GetBarcodeSource();
						c.OutputServerFolder = new FolderData
						{
							serverpath = c.OutputFolder,
							servername = m_connectionSelectedOutput.server,
							username = m_connectionSelectedOutput.username,
							password = m_connectionSelectedOutput.password,
							secureconnection = m_connectionSelectedOutput.secure,
							utilization = m_connectionSelectedOutput.utilization
						};
					}
					c.OutputConnection = m_connectionSelectedOutput;
				}
				c.Status = ConvertStatus.Queued;
				c.ProgressText = App.returnStatusText(ConvertStatus.Queued);
				c.finishedsuccess = false;
				// Must run after InputFormat, OutputFormat and the output fields are set, since
				// the compression switches depend on the formats.
				this.InitializeSwitches(c);
				List<Tuple<string, string, bool>> connectionsToCreate = new List<Tuple<string, string, bool>>();
				this.AttachServers(c, connectionsToCreate);

				// Replaces the settings-derived DICOM switches with the current in-memory
				// selections. The STOW-RS password is copied as held in memory, not in the
				// protected form kept in settings.
				if (m_DicomOutputServerData != null)
				{
					c.swDicomHostName = m_DicomOutputServerData.servername;
					c.swDicomScpAec = m_DicomOutputServerData.aec;
					c.swDicomScpAet = m_DicomOutputServerData.aet;
					c.swDicomScpTcpIpPort = m_DicomOutputServerData.port;
					c.swDicomSendingThreadLimit = m_DicomOutputServerData.sendingthreadlimit;
					c.swDicomPerformHardStop = m_DicomOutputServerData.performhardstop;
				}

				if (m_DicomOutputServerDataStowRS != null)
				{
					c.swDicomStowRsURL = m_DicomOutputServerDataStowRS.stowrs_url;
					c.swDicomStowRsUserName = m_DicomOutputServerDataStowRS.stowrs_username;
					c.swDicomStowRsPassword = m_DicomOutputServerDataStowRS.stowrs_password;
					c.swDicomStowRsTimeoutInSeconds = m_DicomOutputServerDataStowRS.stowrs_timeout;
				}

				// The XML queue node is added only when BuildQueueNode succeeds, but the command
				// is added to the list either way.
				if (c.BuildQueueNode())
					QueueDocument.Instance.Document.Element("queue").Add(c.QueueNode);

				this.AddCommand(c);
				this.OrderNumber++;

				// Slides are scheduled for removal from the file list only while the CaseViewer
				// input message is visible.
				if (msgCaseViewerInput.Visibility == Visibility.Visible)
				{
					CaseViewerSlides.Add(s);
				}

				// Gives every other command on the same input file this command's
				// finished-conversion delete setting.
				this.RefreshSwitchDelete(c);
			}

			// The queue document is written once, after all slides are processed.
			QueueDocument.Instance.Save();
			foreach (SlideData s in CaseViewerSlides)
            {
				listviewFiles.SelectedItems.Remove(s);
				listviewFiles.Items.Remove(s);
			}

			Settings.Default.DefaultOutputFolder = txtOutputFolder.Text.Trim();
			Settings.Default.Save();

			listviewFiles.UnselectAll();
			// Besides the button states, SetStartButton resets the input action radio and runs
			// HandleAutomaticStart.
			this.SetStartButton();
		}

		/// <summary>
		/// Retry queued items
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRetryFailedItems_Click(object sender, RoutedEventArgs e)
        {
			List<Tuple<string, string, bool>> connectionsToCreate;

			// The first pass bumps the attempt count of every failed command, folder-monitoring
			// ones included, and the queue is saved if the list is not empty.
			foreach (Command c in m_Commands)
			{
				if (c.Status == ConvertStatus.Error || c.Status == ConvertStatus.UploadError ||
					c.Status == ConvertStatus.DownloadError || c.Status == ConvertStatus.InitError)
					c.UpdateQueueNodeConversionAttemptCount();
			}
			if (m_Commands.Count > 0)
				QueueDocument.Instance.Save();

			connectionsToCreate = new List<Tuple<string, string, bool>>();
			// The second pass re-queues failed commands that did not come from folder monitoring.
			// Commands with a server input or output go through AttachServers instead of being set
			// to Queued here.
			foreach (Command c in m_Commands)
			{
				if (c.InputSlide.caller == CallerApp.FolderMonitoring)
					continue;

				if (c.Status == ConvertStatus.Error || c.Status == ConvertStatus.UploadError ||
					c.Status == ConvertStatus.DownloadError || c.Status == ConvertStatus.InitError)
				{
					if (c.InputType == FileType.FT_CC_SERVER || c.OutputType == FileType.FT_CC_SERVER)
						AttachServers(c, connectionsToCreate);
					else
					{
						c.Status = ConvertStatus.Queued;
						c.ProgressText = App.returnStatusText(ConvertStatus.Queued);
					}
				}
			}

			// Conversion restarts only when the started flag is set; otherwise the re-queued
			// commands wait.
			if (m_bSetToStarted)
				StartConversion();
		}

		/// <summary>
		/// Set start button after adding/removing file
		/// </summary>
		public void SetStartButton()
		{
            // The select-all checkbox is usable only when the selected-files list has items.
            if (listFilesSelected.Items.Count == 0)
            {
				checkboxAllSelected.IsEnabled = false;
			}
            else
            {
				checkboxAllSelected.IsEnabled = true;
			}
				
			if (listFilesSelected.Items.Count > 0)
			{
				btnDeleteAll.IsEnabled = true;

				// Select-all is unchecked whenever fewer items are selected than exist, for
				// example 2 of 3.
				if (listFilesSelected.SelectedItems.Count != listFilesSelected.Items.Count)
					checkboxAllSelected.IsChecked = false;
            }

			// Every call resets the input-slide action to "no action", including the call made
			// after each add.
			radioNoActionForInput.IsChecked = true;
			
			HandleAutomaticStart();
		}

		/// <summary>
		/// Refresh switch in all other command eg. hama color image file copying
		/// </summary>
		/// <param name="c"></param>
		public void RefreshSwitchDelete(Command c)
		{
			// ToList takes a snapshot of the other commands that share c's input path; c itself is
			// excluded by ID. Each one takes c's finished-conversion action and has its queue node
			// delete flag rewritten, so all commands on one input file carry the same value.
			foreach (Command com in m_Commands.Where(x => x.InputSlide.path == c.InputSlide.path && x.ID != c.ID).ToList())
            {
				com.swActionForInputSlideOfFinishedConversions = c.swActionForInputSlideOfFinishedConversions;
				com.UpdateQueueNodeDeleteFlag();
			}
		}

		/// <summary>
		/// Show command help
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnHelp_Checked(object sender, RoutedEventArgs e)
		{
			panelHelp.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Hide command help
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnHelp_Unchecked(object sender, RoutedEventArgs e)
		{
			panelHelp.Visibility = Visibility.Hidden;
		}

		//Opens the English User Guide PDF.
		private void btnOpenGuide_Click(object sender, RoutedEventArgs e)
		{
			btnHelp.IsChecked = false;

			// The guide is looked up in a "Users Guides" folder under the application base
			// directory. If the folder or a matching file is missing, the click does nothing.
			var dirInfo = new DirectoryInfo(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Users Guides"));

			if (dirInfo.Exists)
			{
				var strUserGuideBaseName = "SlideMaster";
				// Keeps PDFs whose names contain the fixed base name; of those, the first whose
				// name contains "-EN-" in GetFiles order is opened through the shell.
				var pdfFiles = dirInfo.GetFiles("*.pdf")
										.Where(x => x.Name.Contains(strUserGuideBaseName))
										.ToList();

				// We look for the English version.
				var lfiEnglishVersions = pdfFiles.Where(y => y.Name.Contains("-EN-")).ToList();

				if (lfiEnglishVersions.Count() > 0 && File.Exists(lfiEnglishVersions.First().FullName))
					Process.Start(new ProcessStartInfo { FileName = lfiEnglishVersions.First().FullName, UseShellExecute = true });
			}
		}

		private void btnInfo_Click(object sender, RoutedEventArgs e)
		{
			// The window dims to half opacity while the dialog is open and is restored only when
			// ShowDialog returns false.
			this.Opacity = 0.5;

			btnHelp.IsChecked = false;

			AboutWindow aw = new AboutWindow(m_Licence);
			aw.Owner = this;
			if (aw.ShowDialog() == false)
				this.Opacity = 1;

			// After a license change, the license timer handler is called directly with null
			// arguments so its checks run at once, and the drop-downs are refreshed.
			if (aw.IsLicenseChanged)
            {
				licenseCheckTimer_Tick(null, null);
				// Updates the Input and Output drop-down items
				UpdateInputAndOutputDropDownItemStatesBasedOnLicence();
			}
		}

		/// <summary>
		/// Change thread count in converter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sliderThreadNumber_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// The new thread count is pushed to the converter only during a running conversion,
			// but it is always persisted. The cast truncates, so 3.7 becomes 3.
			if (m_SlideConverter != null && m_bIsConverting)
				this.SetConvertThreadCount(m_SlideConverter, (int)sliderThreadNumber.Value);

			Settings.Default.ThreadNumber = (int)sliderThreadNumber.Value;
			Settings.Default.Save();
		}

	}
}
