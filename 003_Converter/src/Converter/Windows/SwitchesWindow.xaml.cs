/*
 * Handles the switches window's user actions: saving the chosen conversion options, reacting to
 * compression and output-format choices, moving the borderless window and filling the zoom-level
 * list. The save button first checks the switches. It then writes them to the settings store that
 * matches m_eSettingsSource and closes the window. Changing the output format works out the input
 * format again from the settings source or the edited command, and refreshes control visibility
 * and compression defaults. When an MRXS-to-TIFF command is being edited, it also reads the level
 * sizes from the slide itself. The compression pickers call shared handlers that show or hide the
 * rate boxes and then rerun their range checks.
 */
using ConverterService;
using ErrorLog;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Converter.XliffEnums;
using SlideConverterManagedInterface;
using static Converter.XliffEnums.XliffStringLocalizerEnumExtension;

namespace Converter
{
    public partial class Switches : Window
    {
        /// <summary>
        /// Saves only when CheckSwitchesIsOK passes; otherwise the window stays open and nothing is
        /// written. Each settings source has its own save method, and each branch closes the window
        /// only after its save returns.
        /// </summary>
        private void btnAddCommands_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = Owner as MainWindow;

            if (CheckSwitchesIsOK())
            {
                try
                {
                    if (m_eSettingsSource == SettingsSource.ExternalCallSettings)
                    {
                        // External-call saving is the only branch that also passes the output
                        // format read from the dropdown; the server-link and directory-monitoring
                        // branches receive only m_eDefaultFormat.
                        SaveExternalCallParametersToSettings(m_eDefaultFormat, getOutputFormat());
                        this.Close();
                    }
                    else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX)
                    {
                        SaveServerLinkParametersToSettingsRX(m_eDefaultFormat);
                        this.Close();
                    }
                    else if (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
                    {
                        SaveServerLinkParametersToSettingsDX(m_eDefaultFormat);
                        this.Close();
                    }
                    else if (m_eSettingsSource == SettingsSource.DirMonitoringSettings)
                    {
                        SaveDirMonParametersToSettings(m_eDefaultFormat);
                        this.Close();
                    }
                    else // Manual command adding
                    {
                        // Manual adding keeps the chosen output format in SelectedOutputFormat,
                        // then saves with both the input and the output format.
                        SelectedOutputFormat = getOutputFormat();

                        SaveManualParametersToSettings(getInputFormat(), SelectedOutputFormat);
                        // Only the manual branch calls Properties.Settings.Default.Save in this
                        // method; the other branches rely on their save methods alone.
                        Converter.Properties.Settings.Default.Save();
                        this.Close();
                    }
                }
                catch (Exception)
                {
                    // Any exception from a save lands here. The user sees a generic message box
                    // and the window is not closed, so the values can be saved again.
                    MessageBox.Show("error", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Closes without saving, so values changed in the controls are not written to any
        /// settings.
        /// </summary>
        private void btnCancelSwitches_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shows the TIFF compression rate only for the JPEG type. The bitmap type disables and
        /// hides the rate, and any other value leaves the rate controls as they were. A null
        /// selection skips everything, including the error check.
        /// </summary>
        private void initTiffCompression()
        {
            if (this.switchTiffCompressionType.SelectedValue != null)
            {
                switch (this.switchTiffCompressionType.SelectedValue.ToString())
                {
                    case "tiffCompressionBmp":
                        {
                            switchTiffCompressionRate.IsEnabled = false;
                            containerTiffCompressionRate.Visibility = Visibility.Hidden;
                            break;
                        }
                    case "tiffCompressionJpeg":
                        {
                            switchTiffCompressionRate.IsEnabled = true;
                            containerTiffCompressionRate.Visibility = Visibility.Visible;
                            break;
                        }
                }

                // The rate check reruns after every non-null selection, whichever type was chosen.
                CheckTiffCompressionRateIsError();
            }
        }

        /// <summary>
        /// Chooses which compression options are offered for the current input/output pair.
        /// MICRO_CT to DICOM offers only JPEG 2000 and turns the factor box on. Every other pair
        /// offers JPEG and lossless PNG, hides JPEG 2000, and enables the factor for any type
        /// except lossless PNG. Nothing happens while the type selection is null.
        /// </summary>
        private void HandleSelectedOutputCompressionType()
        {
            if (this.switchSelectedOutputCompressionType.SelectedValue != null)
            {
                // In the MICRO_CT-to-DICOM case the selected type is not inspected, so the factor
                // stays enabled whatever value is selected.
                if (m_eInputFormat == SlideFormat.MICRO_CT && getOutputFormat() == SlideFormat.DICOM)
                {
                    mrxsCompressionJpeg.Visibility = Visibility.Hidden;
                    mrxsCompressionPngLossless.Visibility = Visibility.Hidden;
                    mrxsCompressionJpeg2000.Visibility = Visibility.Visible;
                    switchSelectedOutputCompressionFactor.IsEnabled = true;
                    containerMrxsCompressionRate.Visibility = Visibility.Visible;
                }
                else
                {
                    mrxsCompressionJpeg.Visibility = Visibility.Visible;
                    mrxsCompressionPngLossless.Visibility = Visibility.Visible;
                    mrxsCompressionJpeg2000.Visibility = Visibility.Hidden;
                    // The comparison uses the SelectedValue text. Because default shares the JPEG
                    // branch, an unrecognised value, or a JPEG 2000 value left over from a
                    // MICRO_CT pair, keeps the factor enabled.
                    switch (this.switchSelectedOutputCompressionType.SelectedValue.ToString())
                    {
                        case "mrxsCompressionPngLossless":
                            {
                                switchSelectedOutputCompressionFactor.IsEnabled = false;
                                containerMrxsCompressionRate.Visibility = Visibility.Hidden;
                                break;
                            }
                        case "mrxsCompressionJpeg":
                        default:
                            {
                                switchSelectedOutputCompressionFactor.IsEnabled = true;
                                containerMrxsCompressionRate.Visibility = Visibility.Visible;
                                break;
                            }
                    }
                }

                // The factor range check reruns after each non-null selection, in both branches.
                CheckSelectedOutputCompressionFactorIsError();
            }
        }

        /// <summary>
        /// Delegates to initTiffCompression so that selection changes and direct calls share one
        /// code path.
        /// </summary>
        private void switchTiffCompressionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initTiffCompression();
        }

        /// <summary>
        /// Delegates to the shared handler, which is also called from other code, so the visibility
        /// rules live in one place.
        /// </summary>
        private void switchSelectedOutputCompressionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            HandleSelectedOutputCompressionType();
        }

        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //A WindowStyle = WindowStyle.None; Window-ra valamiért nem engedi mozgatni a MaximizeButton letiltásával.
                //ResizeMode = ResizeMode.NoResize letiltása nélkül.
                //Emiatt az átméretezés ekkor nem lehetséges, azonban Drag elindítása előtt ideiglenesen engedélyezve marad,
                //tehát a Drag sikertelensége esetén a kezelő számára ugyanúgy működik, mintha ResizeMode.NoResize lett volna beállítva.

                if (ResizeMode != ResizeMode.NoResize)
                {
                    ResizeMode = ResizeMode.NoResize;
                    // UpdateLayout applies the resize-mode change before DragMove starts.
                    UpdateLayout();
                }
                // DragMove blocks until the left mouse button is released.
                DragMove();
            }
        }

        /// <summary>
        /// Restores CanMinimize only when the mode is NoResize, so a release after a drag
        /// re-enables minimizing and any other mode is left alone. Whatever mode was set before the
        /// drag, the restored mode is CanMinimize.
        /// </summary>
        private void StackPanel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ResizeMode == ResizeMode.NoResize)
            {
                ResizeMode = ResizeMode.CanMinimize;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Opens the folder picker modally, owned by this window and handed txtOutputFolder through
        /// getParent. The text box is rewritten only when ShowDialog returns false and
        /// selectedfolder is non-null, and the path passes through CorrectPath first.
        /// </summary>
        private void btnSelectOutputFolder_Click(object sender, RoutedEventArgs e)
        {
            SelectFolderWindow selectFolderWindow = new SelectFolderWindow();
            selectFolderWindow.Owner = this;
            selectFolderWindow.getParent(txtOutputFolder);
            bool? select = selectFolderWindow.ShowDialog();

            if (select == false)
            {
                if (selectFolderWindow.selectedfolder != null)
                {
                    txtOutputFolder.Text = CorrectPath(selectFolderWindow.selectedfolder);
                }
            }
        }
        private void btnSelectDicomOutputFolder_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Updates every control that depends on the output format each time that format changes.
        /// The input format comes from m_eDefaultFormat for the external-call, directory-monitoring
        /// and server-link sources, from the edited command when editing, and from the input
        /// control otherwise. The later steps then run in order, ending with the output-folder and
        /// copy-organ-staining visibility for each source.
        /// </summary>
        private void switchOutputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c = sender as ComboBox;

            // The handler reads the selection through sender, so it expects to be wired to a
            // ComboBox whose SelectedValue is not null.
            SlideFormat value_SlideFormat = OutputDropdownStringToFormat(c.SelectedValue.ToString());

            if (m_eSettingsSource == SettingsSource.ExternalCallSettings || m_eSettingsSource == SettingsSource.DirMonitoringSettings ||
                m_eSettingsSource == SettingsSource.ServerLinkSettingsRX || m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
            {
                // Settings-driven sources ignore the input control and use the default format as
                // input, and setSwitchesVisibility gets false as its third argument, unlike the
                // editing path.
                m_eInputFormat = m_eDefaultFormat;
                setSwitchesVisibility(m_eInputFormat, value_SlideFormat, false);
            }
            else
            {
                if (m_bIsEditing)
                {
                    m_eInputFormat = m_cmdEdit.InputFormat;
                    setSwitchesVisibility(m_eInputFormat, value_SlideFormat, true);

                    // The anonymization checkbox is handled again when either the command's input
                    // utilization or its input slide's utilization is pathology. The ?. operator
                    // makes a missing input slide count as not pathology.
                    if (m_cmdSelected.InputUtilization == (int)SlideAC.wrapper.eUtilizationType.UT_Pathology
                        || m_cmdSelected.InputSlide?.utilization == (int)SlideAC.wrapper.eUtilizationType.UT_Pathology)
                    {
                        HandleAnonymazationCheckboxWithForceAnonymizationFlag();
                    }
                }
                else
                {
                    // New manual commands take the input format from the input control and reset
                    // the defaults for the new pair through InitDefaultParameters.
                    m_eInputFormat = getInputFormat();
                    InitDefaultParameters(m_eInputFormat, value_SlideFormat);
                }

            }

            HandleCallerBasedControlsVisibility();

            // Without a selected command, the output type and zoom levels are left as they are.
            if (m_cmdSelected != null)
            {
                HandleOutputTypeSelection(value_SlideFormat, m_cmdSelected.OutputType);
                RetrieveAndFillZoomLevelSizes(m_cmdSelected, value_SlideFormat);
            }

            // Each of the three follow-ups runs only when its checkbox is ticked, and each is
            // passed true. An unticked or indeterminate box skips it, because GetValueOrDefault
            // gives false for null.
            if (switchTransferOnly.IsChecked.GetValueOrDefault())
            {
                HandleTransferOnlyChecked(true);
            }

            if (switchExtendedFocusOnly.IsChecked.GetValueOrDefault())
            {
                HandleExtendedFocusOnlyChecked(true);
            }

            if (switchArchiveAnnotations.IsChecked.GetValueOrDefault())
            {
                HandleArchiveAnnotationsChecked(true);
            }

            HandleGoupboxOtherVisibility();

            if (m_eSettingsSource == SettingsSource.Command || m_eSettingsSource == SettingsSource.ManualSettings)
            {
                // Command and manual sources read compression from user settings. The DICOM CT
                // type and factor are used only for MICRO_CT to DICOM. Every other pair uses the
                // MRXS type and the JPEG-in-MRXS rate, so for example MRXS to TIFF picks
                // SelectedOutputMrxsCompressionType and JpegInMrxsCompressionRate.
                setSelectedOutputCompressionType(m_eInputFormat == SlideFormat.MICRO_CT && value_SlideFormat == SlideFormat.DICOM ? Converter.Properties.Settings.Default.SelectedOutputDicomCTCompressionType : Converter.Properties.Settings.Default.SelectedOutputMrxsCompressionType);
                setSelectedOutputCompressionFactor(m_eInputFormat == SlideFormat.MICRO_CT && value_SlideFormat == SlideFormat.DICOM ? Converter.Properties.Settings.Default.SelectedOutputDicomCTCompressionFactor : Converter.Properties.Settings.Default.JpegInMrxsCompressionRate);
            }
            else if (m_eSettingsSource == SettingsSource.ExternalCallSettings)
            {
                // External calls take their defaults from the MicroCTInput parameter set, and only
                // when the input is MICRO_CT; other inputs keep the current compression values.
                // Server-link and directory-monitoring sources set no compression here.
                if (m_eInputFormat == SlideFormat.MICRO_CT)
                {
                    setSelectedOutputCompressionType(value_SlideFormat == SlideFormat.DICOM ? Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputDicomCTCompressionType : Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputMrxsCompressionType);
                    setSelectedOutputCompressionFactor(value_SlideFormat == SlideFormat.DICOM ? Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_SelectedOutputDicomCTCompressionFactor : Converter.DefaultParameters.MicroCTInput.Default.MicroCTInput_JpegInMrxsCompressionRate);
                }
            }

            // For server-link sources, an MRXS output shows the output folder only when the
            // licence allows local MRXS conversion; any other output format always shows it.
            if (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX || m_eSettingsSource == SettingsSource.ServerLinkSettingsDX)
            {
                if (value_SlideFormat == SlideFormat.MRXS)
                {
                    if (m_Licence.ConvertToLocalMrxs)
                    {
                        containerOutputFolder.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        containerOutputFolder.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    containerOutputFolder.Visibility = Visibility.Visible;
                }
            }

            // External-call and directory-monitoring sources apply the same folder rule. For
            // non-MICRO_CT inputs they also show the MRXS compression, annotation and other
            // groupboxes.
            if (m_eSettingsSource == SettingsSource.ExternalCallSettings || m_eSettingsSource == SettingsSource.DirMonitoringSettings)
            {
                if (value_SlideFormat == SlideFormat.MRXS)
                {
                    if (m_Licence.ConvertToLocalMrxs)
                    {
                        containerOutputFolder.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        containerOutputFolder.Visibility = Visibility.Hidden;
                    }
                    if (m_eInputFormat != SlideFormat.MICRO_CT)
                    {
                        groupboxMrxsCompression.Visibility = Visibility.Visible;
                        groupboxAnnotation.Visibility = Visibility.Visible;
                        groupboxOther.Visibility = Visibility.Visible;
                    }

                    // m_connectionSelectedOutput is dereferenced here, so these sources need it
                    // set whenever MRXS output is chosen. A Microscopy Insights output unticks and
                    // locks copy organ staining; any other utilization re-enables it without
                    // changing its tick.
                    if (m_connectionSelectedOutput.utilization == (int)SlideAC.wrapper.eUtilizationType.UT_RF_Source_Microscopy_Insights)
                    {
                        switchCopyOrganStaining.IsChecked = false;
                        switchCopyOrganStaining.IsEnabled = false;
                    }
                    else
                    {
                        switchCopyOrganStaining.IsEnabled = true;
                    }
                }
                else
                {
                    // MICRO_CT to DICOM forces local output on, and the folder box is shown for
                    // every non-MRXS format.
                    if (m_eInputFormat == SlideFormat.MICRO_CT && value_SlideFormat == SlideFormat.DICOM)
                    {
                        chbxLocalOutput.IsChecked = true;
                    }
                    containerOutputFolder.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Manual settings only lock copy organ staining; unlike the branch above, nothing
                // here re-enables it for other utilizations.
                if (m_eSettingsSource == SettingsSource.ManualSettings)
                {
                    if (m_connectionSelectedOutput.utilization == (int)SlideAC.wrapper.eUtilizationType.UT_RF_Source_Microscopy_Insights)
                    {
                        switchCopyOrganStaining.IsChecked = false;
                        switchCopyOrganStaining.IsEnabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Fills switchZoomlevel with ten entries, levels 0 to 9, one label resource per halving
        /// step from Resolution_1_1 to Resolution_1_512. When editing an MRXS-to-TIFF command, it
        /// also opens the input slide and appends each level's size to its label. For new manual or
        /// command settings, it uses the plain labels and the default MRXS zoom level.
        /// m_bZoomLevelsRead stops the editing path from refilling the list on later format
        /// changes, while the non-editing path ignores the flag and refills each time.
        /// </summary>
        private void RetrieveAndFillZoomLevelSizes(Command cmd, SlideConverterManagedInterface.SlideFormat output)
        {
            if (m_bIsEditing)
            {
                if (cmd.InputFormat == SlideConverterManagedInterface.SlideFormat.MRXS && output == SlideConverterManagedInterface.SlideFormat.TIFF && !m_bZoomLevelsRead)
                {
                    // Level i uses the resource for a 1:2^i reduction, for example level 3 uses
                    // 1_8. The list index equals the level, which the size loop and SelectedIndex
                    // below rely on.
                    List<ZoomlevelData> zoomlevelList = new List<ZoomlevelData>();

                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 0,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_1)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 1,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_2)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 2,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_4)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 3,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_8)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 4,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_16)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 5,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_32)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 6,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_64)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 7,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_128)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 8,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_256)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 9,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_512)
                    });

                    // Reading the sizes from the slide is best effort: any failure is logged, and
                    // the plain labels are still shown.
                    try
                    {
                        SeSlideInOut seSlideInOut = null;
                        // A local input opens the slide file by path in read mode. A server input
                        // first gets a connection from the shared pool with the command's stored
                        // server name, user and password, then opens the slide by id. Any other
                        // input type leaves seSlideInOut null and skips the size lookup.
                        if (cmd.InputType == FileType.FT_LOCAL)
                        {
                            if (cmd.InputSlide != null)
                            {
                                seSlideInOut = new SeSlideInOut();
                                seSlideInOut.OpenSlide(cmd.InputSlide.path, CSeSlideOpenMode.SOMRead);
                            }
                        }
                        else if (cmd.InputType == FileType.FT_CC_SERVER)
                        {
                            if (cmd.InputServerFolder != null && cmd.InputSlide != null && cmd.InputSlide.id != null)
                            {
                                string serverBriefInfo;
                                string serverVersion;
                                ConnectionPool.ConnectionResult encSupport;
                                var clientConnectionHandler = ConnectionPoolSingleton.Instance.ConnectServer(cmd.InputServerFolder.servername, cmd.InputServerFolder.username,
                                    cmd.InputServerFolder.password, cmd.InputServerFolder.secureconnection, cmd.InputServerFolder.utilization, out serverBriefInfo, out serverVersion, out encSupport);

                                // A null connection handler leaves seSlideInOut null, so the
                                // labels stay without sizes.
                                if (clientConnectionHandler != null)
                                {
                                    object discardable_1;
                                    seSlideInOut = (SeSlideInOut)clientConnectionHandler.OpenSlide(cmd.InputSlide.id,
                                        (int)CSeSlideOpenMode.SOMRead, out discardable_1);
                                }
                            }
                        }

                        if (seSlideInOut != null)
                        {
                            // The read session gets a parameter table with one column for one
                            // parameter: row 0 holds the parameter name and row 1 the opened slide
                            // object.
                            object[,] IDParameters = new object[2, 1];
                            IDParameters[0, 0] = DefaultParameters.Common.Common_idSlideIOParameterName;
                            IDParameters[1, 0] = seSlideInOut;

                            SeSlideReader reader = new SeSlideReader();

                            reader.OpenReadSession(cmd.InputSlide.path, IDParameters);

                            SlideConverter2.wrapper.TDH_CONVERT_PARAMETERS convertParameters = (SlideConverter2.wrapper.TDH_CONVERT_PARAMETERS)967;

                            object oValue = null;

                            // The integer cast above is used as the settings key. The answer is
                            // read as an object[,] whose [1,0] cell holds an int[,]; if oValue has
                            // another shape, the null result of the as cast throws into the catch.
                            reader.GetSettings(convertParameters, out oValue);

                            int[,] iArray = (oValue as object[,])[1, 0] as int[,];

                            // Row 0 and row 1 of iArray give the two sides of the size text, with
                            // one column per level. For example, values 25000 and 20000 in a
                            // column append " (25000 x 20000)" to that level's label. More than
                            // ten columns would index past the list and throw into the catch,
                            // leaving the earlier labels already extended.
                            for (int i = 0; i < iArray.GetLength(1); ++i)
                            {
                                ZoomlevelData item = zoomlevelList[i];
                                item.label += " (" + iArray[0, i] + " x " + iArray[1, i] + ")";
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        ErrorLogSingleton.Instance.AddExceptionToLogFile(CallerInfo.GetCurrent(), exception);
                    }

                    switchZoomlevel.ItemsSource = zoomlevelList;
                    // The selection is the command's stored zoom level, which works because list
                    // index and level match.
                    switchZoomlevel.SelectedIndex = cmd.swZoomlevelResolution;

                    // Set even when the size lookup failed, so a failed read is not tried again
                    // while this window is open.
                    m_bZoomLevelsRead = true;
                }
            }
            else
            {
                // When not editing, only manual and command sources get the list; other sources
                // leave switchZoomlevel unchanged.
                if (m_eSettingsSource == SettingsSource.ManualSettings || m_eSettingsSource == SettingsSource.Command)
                {
                    // The UI culture is set to App.AppCultureOverride before the labels are looked
                    // up; the editing path does not set it.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;

                    List<ZoomlevelData> zoomlevelList = new List<ZoomlevelData>();

                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 0,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_1)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 1,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_2)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 2,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_4)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 3,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_8)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 4,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_16)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 5,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_32)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 6,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_64)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 7,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_128)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 8,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_256)
                    });
                    zoomlevelList.Add(new ZoomlevelData()
                    {
                        level = 9,
                        label = XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, RESOURCES.labelPropertyZoomlevelResolution_1_512)
                    });

                    switchZoomlevel.ItemsSource = zoomlevelList;
                    // The initial selection is the MRXS-input default zoom level from the default
                    // parameter set, not a stored command value.
                    switchZoomlevel.SelectedIndex = DefaultParameters.MrxsInput.Default.MrxsInput_zoomlevelresolution;

                    m_bZoomLevelsRead = true;
                }
            }
        }
        /// <summary>
        /// Ticking TIFF compression expands its groupbox; this handler has no matching collapse.
        /// </summary>
        private void switchTiffCompression_Checked(object sender, RoutedEventArgs e)
        {
            groupboxTiffCompression.IsExpanded = true;
        }
    }
}
