/*
 * Builds the Switches window's whole control tree in code: InitializeComponent creates the
 * controls held in the internal fields, nests them into panels and Expanders, and hooks the
 * window's Click, Checked, Unchecked, SelectionChanged and ValueChanged handlers. The window
 * content is a DockPanel with a caption bar and a toolbar docked at the top and a scrolling stack
 * of option groups filling the rest. The fields are null until InitializeComponent assigns them,
 * so it must run before any code touches a control. Most choice lists hold ComboBoxItems named
 * like their fields, and RadioButton groups keep one option checked per output target or action.
 */
using System.Linq;
using System.Windows;
using System;
using CommandLine;
using System.Windows.Media;
using System.Windows.Controls;
using SlideConverterManagedInterface;

namespace Converter {
    public partial class Switches : Window {

        #region wrapper

        /// <summary>
        /// Item type for switchZoomlevel, which displays label and returns level as its
        /// SelectedValue through the path strings "label" and "level". Renaming these lower-case
        /// properties breaks that lookup without a compile error, leaving blank entries and a null
        /// SelectedValue.
        /// </summary>
        public class ZoomlevelData { public int level { get; set; } public string label { get; set; } }

        #endregion wrapper


        #region Layout

        /// <summary>
        /// Root of the tree, set as the window's Content; it holds the DockPanel that stacks the
        /// caption bar, the toolbar and the scrolling switch list.
        /// </summary>
        internal Border borderMainWindow;
        internal StackPanel stackpanelCaptionBar;
        internal Button btnCloseWindow;
        internal Border panelToolbarInput;
        internal Button btnCancelSwitches;
        internal TextBlock errorSwitchText;
        internal Button btnAddCommands;
        internal Button btnSaveEditSwitches;
        internal StackPanel containerSwitches;
        internal StackPanel groupboxSourceOfSlide;
        internal StackPanel containerSourceOfSlide;
        internal TextBox txtSourceOfSlide;
        internal StackPanel groupboxInputFile;
        internal StackPanel containerInputFile;
        internal TextBox txtInputFile;
        internal StackPanel groupboxOutputFormat;
        internal StackPanel containerOutputFormat;
        internal ComboBox switchOutputFormat;
        internal ComboBoxItem outMrxs;
        internal ComboBoxItem outDicom;
        internal ComboBoxItem outRoche;
        internal ComboBoxItem outTiledTiff;
        internal ComboBoxItem outAperio;
        internal ComboBoxItem outAnnotationXML;
        /// <summary>
        /// Expander for the output target; its Header is the txtInputFormat TextBlock rather than a
        /// string, so header text is changed through that TextBlock.
        /// </summary>
        internal Expander groupboxOutputFolder;
        internal TextBlock txtInputFormat;
        internal StackPanel containerOutputFolder;
        /// <summary>
        /// chbxLocalOutput, chbxServerOutput, chbxDicomServerOutput and chbxDicomServerOutputStowRS
        /// share GroupName "OutputTarget". Each sits in its own row panel, so the name is what
        /// makes checking one uncheck the others, which raises Unchecked on the old choice.
        /// </summary>
        internal RadioButton chbxLocalOutput;
        internal TextBox txtOutputFolder;
        internal Button btnSelectOutputFolder;
        internal StackPanel containerOutputServerFolder;
        internal RadioButton chbxServerOutput;
        internal TextBox txtOutputServer;
        internal Button btnSelectOutputServer;
        internal Image OutputServerSessionImage;
        internal StackPanel panelServerOutput;
        /// <summary>
        /// The direct and parsed server folder modes share GroupName "ServerOutputMode", separate
        /// from "OutputTarget", so picking a mode does not change the chosen target.
        /// </summary>
        internal RadioButton chbxServerDirectFolder;
        internal TextBox txtOutputServerFolder;
        internal Button btnSelectOutputServerFolder;
        internal RadioButton chbxServerParsedFolder;
        internal CheckBox checkboxUseSlideNameAsBarcode;
        internal StackPanel containerDicomServer;
        internal RadioButton chbxDicomServerOutput;
        internal TextBox txtDicomOutputServer;
        internal Button btnDicomSelectOutputServer;
        internal Image OutputDicomServerSessionImage;
        internal StackPanel containerDicomServerStowRS;
        internal RadioButton chbxDicomServerOutputStowRS;
        internal TextBox txtDicomOutputServerStowRS;
        internal Button btnDicomSelectOutputServerStowRS;
        internal Image OutputDicomServerSessionImageStowRS;
        internal Expander groupboxDicomSubtype;
        internal StackPanel containerDicomSubtype;
        internal ComboBox switchDicomSubtype;
        internal ComboBoxItem dicomsubtypeTiledFull;
        internal ComboBoxItem dicomsubtypeTiledSparseNormal;
        internal ComboBoxItem dicomsubtypeTiledSparseMorton;
        internal StackPanel containerUseExtendedOffsetTable;
        internal CheckBox switchUseExtendedOffsetTable;
        internal Expander groupboxDicomParameters;
        internal StackPanel containerDicomParameters;
        internal TextBox switchDicomMaxFrameNumber;
        internal Expander groupboxHamamatsuColor;
        internal StackPanel containerHamamatsuColor;
        internal TextBlock LabelSwitchBrightness;
        internal Slider switchBrightness;
        internal TextBlock LabelSwitchContrast;
        internal Slider switchContrast;
        internal TextBlock LabelSwitchGamma;
        internal Slider switchGamma;
        internal Expander groupboxTiffImage;
        internal StackPanel containerTiffImage;
        internal ComboBox switchTiffImage;
        internal ComboBoxItem tiffImageTiled;
        internal ComboBoxItem tiffImageNonTiled;
        internal StackPanel containerNonTiledAutoSelectZoomLevel;
        internal CheckBox switchNonTiledAutoSelectZoomLevel;
        /// <summary>
        /// Nested inside groupboxTiffImage below the tiled/non-tiled choice, so it can only be
        /// reached while that outer Expander is open.
        /// </summary>
        internal Expander groupboxZoomlevel;
        internal ComboBox switchZoomlevel;
        internal Expander groupboxTiledTiffCompression;
        internal StackPanel containerTiledTiffCompression;
        internal ComboBox switchTiledTiffCompressionType;
        internal ComboBoxItem tiledtiffCompressionJpeg;
        internal ComboBoxItem tiledtiffCompressionCompressed8bit;
        internal ComboBoxItem tiledtiffCompressionCompressedNative;
        internal ComboBoxItem tiledtiffCompressionUncompressed8bit;
        internal ComboBoxItem tiledtiffCompressionUncompressedNative;
        internal StackPanel containerTiledTiffCompressionRate;
        internal TextBox switchTiledTiffCompressionRate;
        internal Expander groupboxTiffCompression;
        /// <summary>
        /// Serves as the Header of groupboxTiffCompression, so it can be toggled while the Expander
        /// is collapsed. InitializeComponent hooks no Checked handlers to it, unlike the MRXS
        /// header box.
        /// </summary>
        internal CheckBox switchTiffCompression;
        internal StackPanel containerTiffCompression;
        internal ComboBox switchTiffCompressionType;
        internal ComboBoxItem tiffCompressionBmp;
        internal ComboBoxItem tiffCompressionJpeg;
        internal StackPanel containerTiffCompressionRate;
        internal TextBox switchTiffCompressionRate;
        internal Expander groupboxResolution;
        internal StackPanel containerResolution;
        internal Grid containerResolutionSize;
        internal TextBox switchResolution;
        internal Expander groupboxMrxsCompression;
        /// <summary>
        /// Header of groupboxMrxsCompression; its Checked and Unchecked handlers are the MRXS
        /// compression ones, named after the group rather than this field.
        /// </summary>
        internal CheckBox switchChangeOutputCompression;
        internal StackPanel containerMrxsCompression;
        internal ComboBox switchSelectedOutputCompressionType;
        internal ComboBoxItem mrxsCompressionJpeg;
        internal ComboBoxItem mrxsCompressionPngLossless;
        internal ComboBoxItem mrxsCompressionJpeg2000;
        internal StackPanel containerMrxsCompressionRate;
        internal TextBox switchSelectedOutputCompressionFactor;
        internal Expander groupboxFLFileGeneration;
        internal StackPanel containerFileGeneration;
        internal ComboBox switchTiledTiffFileGeneration;
        internal ComboBoxItem tiledtiffFileGenerationChannelWise;
        internal ComboBoxItem tiledtiffFileGenerationPseudoColorized;
        internal Expander groupboxFLColor;
        internal StackPanel containerTiledTiffColor;
        /// <summary>
        /// These two RadioButtons have no GroupName. They are exclusive only because WPF groups
        /// unnamed radios by their shared parent, containerTiledTiffColor, so moving one to another
        /// panel would let both be checked.
        /// </summary>
        internal RadioButton switchTiledTiffColorRGB;
        internal RadioButton switchTiledTiffColorGrayscale;
        internal Expander groupboxTiffSettings;
        internal StackPanel containerTiffSettings;
        internal ComboBox switchTiffType;
        internal ComboBoxItem tiffTypeAutomatic;
        internal ComboBoxItem tiffTypeSimpleTiff;
        internal ComboBoxItem tiffTypeBigTiff;
        internal Expander groupboxAnnotation;
        internal StackPanel containerAnnotation;
        internal CheckBox switchConvertAnnotations;
        internal CheckBox switchArchiveAnnotations;
        internal CheckBox switchExportAnnotationMetadata;
        internal Expander groupboxTiffIndex;
        internal StackPanel containerTiffIndex;
        internal CheckBox switchTiffZeroBasedIndex;
        internal Expander groupboxOther;
        internal StackPanel containerOther;
        internal CheckBox switchRotate;
        internal CheckBox switchTransferOnly;
        internal CheckBox switchExtendedFocusOnly;
        internal CheckBox switchAnonymizeSlide;
        internal CheckBox switchCopyOrganStaining;
        internal Expander groupboxCustomSwitches;
        internal StackPanel containerCustom;
        internal TextBox switchCustom;
        internal Expander groupboxServerCommunication;
        internal StackPanel containerServerCommunication;
        internal CheckBox switchSendDicomSeriesUID;
        internal Expander groupboxActionForManualInput;
        internal StackPanel containerActionForManualInput;
        /// <summary>
        /// As with the colour radios, these three have no GroupName and stay exclusive only while
        /// they share the parent containerActionForManualInput.
        /// </summary>
        internal RadioButton radioNoActionForInput;
        internal RadioButton radioDeleteInputIfSuccess;
        internal RadioButton radioDeleteInputIfSuccessOrWarning;
        internal Expander groupboxVolume;
        internal StackPanel containerSlicingDirection;
        internal ComboBox switchSlicingDirection;
        internal ComboBoxItem slicingDirectionX;
        internal ComboBoxItem slicingDirectionY;
        internal ComboBoxItem slicingDirectionZ;
        internal StackPanel containerCTDicomBinning;
        internal CheckBox chbBinning;
        internal StackPanel containerCTDicomMaxFrameCountPerInstance;
        internal CheckBox chbCTDicomOverrideDefaultMaxFrameCountPerInstance;
        internal TextBox switchCTDicomMaxFrameCountPerInstance;
        internal Expander groupboxActionForFinished;
        internal StackPanel containerActionForFinished;
        internal RadioButton radioFinishedNoAction;
        internal RadioButton radioFinishedDeleteInputSlide;
        internal StackPanel containerActionForFinishedMoveBlock;
        /// <summary>
        /// Sits in containerActionForFinishedMoveBlock while its siblings sit in
        /// containerActionForFinished, so the GroupName "ActionForFinished" is what keeps the three
        /// exclusive. The warning and failed blocks use the same layout with their own group names.
        /// </summary>
        internal RadioButton radioFinishedMoveInputSlide;
        internal TextBox txtFinishedMoveFolder;
        internal Button btnSelectFinishedMoveFolder;
        internal Expander groupboxActionForWarning;
        internal StackPanel containerActionForWarning;
        internal RadioButton radioWarningNoAction;
        internal RadioButton radioWarningDeleteInputSlide;
        internal StackPanel containerActionForWarningMoveBlock;
        internal RadioButton radioWarningMoveInputSlide;
        internal TextBox txtWarningMoveFolder;
        internal Button btnSelectWarningMoveFolder;
        /// <summary>
        /// Unlike the finished and warning groups, the failed group offers only no action or a move
        /// to a folder, with no delete option.
        /// </summary>
        internal Expander groupboxActionForFailed;
        internal StackPanel containerActionForFailed;
        internal RadioButton radioFailedNoAction;
        internal StackPanel containerActionForFailedMoveBlock;
        internal RadioButton radioFailedMoveInputSlide;
        internal TextBox txtFailedMoveFolder;
        internal Button btnSelectFailedMoveFolder;

        // The items are named like their fields: the code selects and reads them by name (SelectedValuePath "Name").
        private static ComboBoxItem NewItem(string name, string content) {
            // Setting Name throws ArgumentException if the string is not a valid XAML name, so
            // item names must stay identifier-like.
            return new ComboBoxItem { Name = name, Content = content };
        }

        /// <summary>
        /// Wraps content in an Expander without a header; callers that need one assign Header
        /// afterwards. Because IsExpanded defaults to false, every group opens collapsed.
        /// </summary>
        private static Expander NewGroup(UIElement content) {
            return new Expander { Content = content };
        }

        /// <summary>
        /// Builds the tree top-down: each control is created and its handlers attached, then it is
        /// added to its row, container and group, and the group is appended to containerSwitches,
        /// whose add order is the on-screen order. The ScrollViewer goes into the DockPanel last
        /// and undocked, so LastChildFill lets it take the space below the two top bars. No
        /// ComboBox gets a selection here, so SelectedValue stays null until other code selects an
        /// item, which then raises the hooked SelectionChanged handlers.
        /// </summary>
        public void InitializeComponent() {
            // Window frame
            borderMainWindow = new Border();
            Content = borderMainWindow;

            DockPanel rootPanel = new DockPanel();
            borderMainWindow.Child = rootPanel;

            // Caption bar
            stackpanelCaptionBar = new StackPanel { Orientation = Orientation.Horizontal };
            stackpanelCaptionBar.MouseDown += StackPanel_MouseDown;
            stackpanelCaptionBar.MouseUp += StackPanel_MouseUp;
            btnCloseWindow = new Button();
            btnCloseWindow.Click += btnCloseWindow_Click;
            stackpanelCaptionBar.Children.Add(btnCloseWindow);
            DockPanel.SetDock(stackpanelCaptionBar, Dock.Top);
            rootPanel.Children.Add(stackpanelCaptionBar);

            // Toolbar
            panelToolbarInput = new Border();
            StackPanel toolbarPanel = new StackPanel { Orientation = Orientation.Horizontal };
            btnCancelSwitches = new Button();
            btnCancelSwitches.Click += btnCancelSwitches_Click;
            errorSwitchText = new TextBlock();
            btnAddCommands = new Button();
            btnAddCommands.Click += btnAddCommands_Click;
            btnSaveEditSwitches = new Button { Visibility = Visibility.Collapsed };
            btnSaveEditSwitches.Click += btnSaveEditSwitches_Click;
            toolbarPanel.Children.Add(btnCancelSwitches);
            toolbarPanel.Children.Add(errorSwitchText);
            toolbarPanel.Children.Add(btnAddCommands);
            toolbarPanel.Children.Add(btnSaveEditSwitches);
            panelToolbarInput.Child = toolbarPanel;
            DockPanel.SetDock(panelToolbarInput, Dock.Top);
            rootPanel.Children.Add(panelToolbarInput);

            // Switches
            containerSwitches = new StackPanel();
            ScrollViewer scrollSwitches = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = containerSwitches };
            rootPanel.Children.Add(scrollSwitches);

            // Source of slide
            txtSourceOfSlide = new TextBox { IsReadOnly = true };
            containerSourceOfSlide = new StackPanel();
            containerSourceOfSlide.Children.Add(txtSourceOfSlide);
            groupboxSourceOfSlide = new StackPanel();
            groupboxSourceOfSlide.Children.Add(containerSourceOfSlide);
            containerSwitches.Children.Add(groupboxSourceOfSlide);

            // Input file
            txtInputFile = new TextBox { IsReadOnly = true };
            containerInputFile = new StackPanel();
            containerInputFile.Children.Add(txtInputFile);
            groupboxInputFile = new StackPanel();
            groupboxInputFile.Children.Add(containerInputFile);
            containerSwitches.Children.Add(groupboxInputFile);

            // Output format
            outMrxs = NewItem("outMrxs", "MRXS");
            outDicom = NewItem("outDicom", "DICOM");
            outRoche = NewItem("outRoche", "Roche");
            outTiledTiff = NewItem("outTiledTiff", "Tiled TIFF");
            outAperio = NewItem("outAperio", "Aperio");
            outAnnotationXML = NewItem("outAnnotationXML", "Annotation XML");
            switchOutputFormat = new ComboBox { SelectedValuePath = "Name" };
            switchOutputFormat.Items.Add(outMrxs);
            switchOutputFormat.Items.Add(outDicom);
            switchOutputFormat.Items.Add(outRoche);
            switchOutputFormat.Items.Add(outTiledTiff);
            switchOutputFormat.Items.Add(outAperio);
            switchOutputFormat.Items.Add(outAnnotationXML);
            containerOutputFormat = new StackPanel();
            containerOutputFormat.Children.Add(switchOutputFormat);
            groupboxOutputFormat = new StackPanel();
            groupboxOutputFormat.Children.Add(containerOutputFormat);
            containerSwitches.Children.Add(groupboxOutputFormat);

            // Output location
            chbxLocalOutput = new RadioButton { GroupName = "OutputTarget" };
            chbxLocalOutput.Checked += switchLocalOutput_Checked;
            chbxLocalOutput.Unchecked += switchLocalOutput_Unchecked;
            txtOutputFolder = new TextBox();
            btnSelectOutputFolder = new Button();
            btnSelectOutputFolder.Click += btnSelectOutputFolder_Click;
            containerOutputFolder = new StackPanel { Orientation = Orientation.Horizontal };
            containerOutputFolder.Children.Add(chbxLocalOutput);
            containerOutputFolder.Children.Add(txtOutputFolder);
            containerOutputFolder.Children.Add(btnSelectOutputFolder);

            chbxServerOutput = new RadioButton { GroupName = "OutputTarget" };
            chbxServerOutput.Checked += switchServerOutput_Checked;
            chbxServerOutput.Unchecked += switchServerOutput_Unchecked;
            txtOutputServer = new TextBox { IsReadOnly = true };
            btnSelectOutputServer = new Button();
            btnSelectOutputServer.Click += btnSelectOutputServer_Click;
            OutputServerSessionImage = new Image();
            containerOutputServerFolder = new StackPanel { Orientation = Orientation.Horizontal };
            containerOutputServerFolder.Children.Add(chbxServerOutput);
            containerOutputServerFolder.Children.Add(txtOutputServer);
            containerOutputServerFolder.Children.Add(btnSelectOutputServer);
            containerOutputServerFolder.Children.Add(OutputServerSessionImage);

            chbxServerDirectFolder = new RadioButton { GroupName = "ServerOutputMode" };
            txtOutputServerFolder = new TextBox();
            btnSelectOutputServerFolder = new Button();
            btnSelectOutputServerFolder.Click += btnSelectOutputServerFolder_Click;
            chbxServerParsedFolder = new RadioButton { GroupName = "ServerOutputMode" };
            chbxServerParsedFolder.Checked += switchServerParsedFolder_Checked;
            chbxServerParsedFolder.Unchecked += switchServerParsedFolder_Unchecked;
            checkboxUseSlideNameAsBarcode = new CheckBox();
            checkboxUseSlideNameAsBarcode.Checked += switchUseSlideNameAsBarcode_Checked;
            checkboxUseSlideNameAsBarcode.Unchecked += switchUseSlideNameAsBarcode_Unchecked;
            StackPanel serverDirectFolderRow = new StackPanel { Orientation = Orientation.Horizontal };
            serverDirectFolderRow.Children.Add(chbxServerDirectFolder);
            serverDirectFolderRow.Children.Add(txtOutputServerFolder);
            serverDirectFolderRow.Children.Add(btnSelectOutputServerFolder);
            panelServerOutput = new StackPanel();
            panelServerOutput.Children.Add(serverDirectFolderRow);
            panelServerOutput.Children.Add(chbxServerParsedFolder);
            panelServerOutput.Children.Add(checkboxUseSlideNameAsBarcode);

            chbxDicomServerOutput = new RadioButton { GroupName = "OutputTarget" };
            chbxDicomServerOutput.Checked += switchDicomServerOutput_Checked;
            chbxDicomServerOutput.Unchecked += switchDicomServerOutput_Unchecked;
            txtDicomOutputServer = new TextBox { IsReadOnly = true };
            btnDicomSelectOutputServer = new Button();
            btnDicomSelectOutputServer.Click += btnSelectDicomOutputServer_Click;
            OutputDicomServerSessionImage = new Image();
            containerDicomServer = new StackPanel { Orientation = Orientation.Horizontal };
            containerDicomServer.Children.Add(chbxDicomServerOutput);
            containerDicomServer.Children.Add(txtDicomOutputServer);
            containerDicomServer.Children.Add(btnDicomSelectOutputServer);
            containerDicomServer.Children.Add(OutputDicomServerSessionImage);

            chbxDicomServerOutputStowRS = new RadioButton { GroupName = "OutputTarget" };
            chbxDicomServerOutputStowRS.Checked += switchDicomServerOutputStowRS_Checked;
            chbxDicomServerOutputStowRS.Unchecked += switchDicomServerOutputStowRS_Unchecked;
            txtDicomOutputServerStowRS = new TextBox { IsReadOnly = true };
            btnDicomSelectOutputServerStowRS = new Button();
            btnDicomSelectOutputServerStowRS.Click += btnSelectDicomOutputServerStowRS_Click;
            OutputDicomServerSessionImageStowRS = new Image();
            containerDicomServerStowRS = new StackPanel { Orientation = Orientation.Horizontal };
            containerDicomServerStowRS.Children.Add(chbxDicomServerOutputStowRS);
            containerDicomServerStowRS.Children.Add(txtDicomOutputServerStowRS);
            containerDicomServerStowRS.Children.Add(btnDicomSelectOutputServerStowRS);
            containerDicomServerStowRS.Children.Add(OutputDicomServerSessionImageStowRS);

            StackPanel outputFolderPanel = new StackPanel();
            outputFolderPanel.Children.Add(containerOutputFolder);
            outputFolderPanel.Children.Add(containerOutputServerFolder);
            outputFolderPanel.Children.Add(panelServerOutput);
            outputFolderPanel.Children.Add(containerDicomServer);
            outputFolderPanel.Children.Add(containerDicomServerStowRS);
            txtInputFormat = new TextBlock();
            groupboxOutputFolder = NewGroup(outputFolderPanel);
            groupboxOutputFolder.Header = txtInputFormat;
            containerSwitches.Children.Add(groupboxOutputFolder);

            // DICOM subtype
            dicomsubtypeTiledFull = NewItem("dicomsubtypeTiledFull", "TILED_FULL");
            dicomsubtypeTiledSparseNormal = NewItem("dicomsubtypeTiledSparseNormal", "TILED_SPARSE");
            dicomsubtypeTiledSparseMorton = NewItem("dicomsubtypeTiledSparseMorton", "TILED_SPARSE (Morton)");
            switchDicomSubtype = new ComboBox { SelectedValuePath = "Name" };
            switchDicomSubtype.Items.Add(dicomsubtypeTiledFull);
            switchDicomSubtype.Items.Add(dicomsubtypeTiledSparseNormal);
            switchDicomSubtype.Items.Add(dicomsubtypeTiledSparseMorton);
            containerDicomSubtype = new StackPanel();
            containerDicomSubtype.Children.Add(switchDicomSubtype);
            switchUseExtendedOffsetTable = new CheckBox();
            containerUseExtendedOffsetTable = new StackPanel();
            containerUseExtendedOffsetTable.Children.Add(switchUseExtendedOffsetTable);
            StackPanel dicomSubtypePanel = new StackPanel();
            dicomSubtypePanel.Children.Add(containerDicomSubtype);
            dicomSubtypePanel.Children.Add(containerUseExtendedOffsetTable);
            groupboxDicomSubtype = NewGroup(dicomSubtypePanel);
            containerSwitches.Children.Add(groupboxDicomSubtype);

            // DICOM parameters
            switchDicomMaxFrameNumber = new TextBox();
            containerDicomParameters = new StackPanel();
            containerDicomParameters.Children.Add(switchDicomMaxFrameNumber);
            groupboxDicomParameters = NewGroup(containerDicomParameters);
            containerSwitches.Children.Add(groupboxDicomParameters);

            // Bit depth colour
            LabelSwitchBrightness = new TextBlock();
            switchBrightness = new Slider();
            switchBrightness.ValueChanged += switchBrightness_ValueChanged;
            LabelSwitchContrast = new TextBlock();
            switchContrast = new Slider();
            switchContrast.ValueChanged += switchContrast_ValueChanged;
            LabelSwitchGamma = new TextBlock();
            switchGamma = new Slider();
            switchGamma.ValueChanged += switchGamma_ValueChanged;
            containerHamamatsuColor = new StackPanel();
            containerHamamatsuColor.Children.Add(LabelSwitchBrightness);
            containerHamamatsuColor.Children.Add(switchBrightness);
            containerHamamatsuColor.Children.Add(LabelSwitchContrast);
            containerHamamatsuColor.Children.Add(switchContrast);
            containerHamamatsuColor.Children.Add(LabelSwitchGamma);
            containerHamamatsuColor.Children.Add(switchGamma);
            groupboxHamamatsuColor = NewGroup(containerHamamatsuColor);
            containerSwitches.Children.Add(groupboxHamamatsuColor);

            // TIFF imaging mode
            tiffImageTiled = NewItem("tiffImageTiled", "Tiled");
            tiffImageNonTiled = NewItem("tiffImageNonTiled", "Non-tiled");
            switchTiffImage = new ComboBox { SelectedValuePath = "Name" };
            switchTiffImage.Items.Add(tiffImageTiled);
            switchTiffImage.Items.Add(tiffImageNonTiled);
            switchTiffImage.SelectionChanged += switchTiffImage_SelectionChanged;
            switchNonTiledAutoSelectZoomLevel = new CheckBox();
            switchNonTiledAutoSelectZoomLevel.Checked += switchNonTiledAutoSelectZoomLevel_Checked;
            switchNonTiledAutoSelectZoomLevel.Unchecked += switchNonTiledAutoSelectZoomLevel_Unchecked;
            containerNonTiledAutoSelectZoomLevel = new StackPanel();
            containerNonTiledAutoSelectZoomLevel.Children.Add(switchNonTiledAutoSelectZoomLevel);
            switchZoomlevel = new ComboBox { DisplayMemberPath = "label", SelectedValuePath = "level" };
            groupboxZoomlevel = NewGroup(switchZoomlevel);
            containerTiffImage = new StackPanel();
            containerTiffImage.Children.Add(switchTiffImage);
            containerTiffImage.Children.Add(containerNonTiledAutoSelectZoomLevel);
            containerTiffImage.Children.Add(groupboxZoomlevel);
            groupboxTiffImage = NewGroup(containerTiffImage);
            containerSwitches.Children.Add(groupboxTiffImage);

            // Tiled TIFF compression
            tiledtiffCompressionJpeg = NewItem("tiledtiffCompressionJpeg", "JPEG");
            tiledtiffCompressionCompressed8bit = NewItem("tiledtiffCompressionCompressed8bit", "Compressed 8 bit");
            tiledtiffCompressionCompressedNative = NewItem("tiledtiffCompressionCompressedNative", "Compressed native");
            tiledtiffCompressionUncompressed8bit = NewItem("tiledtiffCompressionUncompressed8bit", "Uncompressed 8 bit");
            tiledtiffCompressionUncompressedNative = NewItem("tiledtiffCompressionUncompressedNative", "Uncompressed native");
            switchTiledTiffCompressionType = new ComboBox { SelectedValuePath = "Name" };
            switchTiledTiffCompressionType.Items.Add(tiledtiffCompressionJpeg);
            switchTiledTiffCompressionType.Items.Add(tiledtiffCompressionCompressed8bit);
            switchTiledTiffCompressionType.Items.Add(tiledtiffCompressionCompressedNative);
            switchTiledTiffCompressionType.Items.Add(tiledtiffCompressionUncompressed8bit);
            switchTiledTiffCompressionType.Items.Add(tiledtiffCompressionUncompressedNative);
            switchTiledTiffCompressionType.SelectionChanged += switchTiledTiffCompressionType_SelectionChanged;
            switchTiledTiffCompressionRate = new TextBox();
            containerTiledTiffCompressionRate = new StackPanel();
            containerTiledTiffCompressionRate.Children.Add(switchTiledTiffCompressionRate);
            containerTiledTiffCompression = new StackPanel();
            containerTiledTiffCompression.Children.Add(switchTiledTiffCompressionType);
            containerTiledTiffCompression.Children.Add(containerTiledTiffCompressionRate);
            groupboxTiledTiffCompression = NewGroup(containerTiledTiffCompression);
            containerSwitches.Children.Add(groupboxTiledTiffCompression);

            // TIFF compression
            switchTiffCompression = new CheckBox();
            tiffCompressionBmp = NewItem("tiffCompressionBmp", "BMP");
            tiffCompressionJpeg = NewItem("tiffCompressionJpeg", "JPEG");
            switchTiffCompressionType = new ComboBox { SelectedValuePath = "Name" };
            switchTiffCompressionType.Items.Add(tiffCompressionBmp);
            switchTiffCompressionType.Items.Add(tiffCompressionJpeg);
            switchTiffCompressionType.SelectionChanged += switchTiffCompressionType_SelectionChanged;
            switchTiffCompressionRate = new TextBox();
            containerTiffCompressionRate = new StackPanel();
            containerTiffCompressionRate.Children.Add(switchTiffCompressionRate);
            containerTiffCompression = new StackPanel();
            containerTiffCompression.Children.Add(switchTiffCompressionType);
            containerTiffCompression.Children.Add(containerTiffCompressionRate);
            groupboxTiffCompression = NewGroup(containerTiffCompression);
            groupboxTiffCompression.Header = switchTiffCompression;
            containerSwitches.Children.Add(groupboxTiffCompression);

            // Resolution
            switchResolution = new TextBox();
            containerResolutionSize = new Grid();
            containerResolutionSize.Children.Add(switchResolution);
            containerResolution = new StackPanel();
            containerResolution.Children.Add(containerResolutionSize);
            groupboxResolution = NewGroup(containerResolution);
            containerSwitches.Children.Add(groupboxResolution);

            // MRXS compression
            switchChangeOutputCompression = new CheckBox();
            switchChangeOutputCompression.Checked += switchMrxsCompression_Checked;
            switchChangeOutputCompression.Unchecked += switchMrxsCompression_Unchecked;
            mrxsCompressionJpeg = NewItem("mrxsCompressionJpeg", "JPEG");
            mrxsCompressionPngLossless = NewItem("mrxsCompressionPngLossless", "PNG lossless");
            mrxsCompressionJpeg2000 = NewItem("mrxsCompressionJpeg2000", "JPEG 2000");
            switchSelectedOutputCompressionType = new ComboBox { SelectedValuePath = "Name" };
            switchSelectedOutputCompressionType.Items.Add(mrxsCompressionJpeg);
            switchSelectedOutputCompressionType.Items.Add(mrxsCompressionPngLossless);
            switchSelectedOutputCompressionType.Items.Add(mrxsCompressionJpeg2000);
            switchSelectedOutputCompressionType.SelectionChanged += switchSelectedOutputCompressionType_SelectionChanged;
            switchSelectedOutputCompressionFactor = new TextBox();
            containerMrxsCompressionRate = new StackPanel();
            containerMrxsCompressionRate.Children.Add(switchSelectedOutputCompressionFactor);
            containerMrxsCompression = new StackPanel();
            containerMrxsCompression.Children.Add(switchSelectedOutputCompressionType);
            containerMrxsCompression.Children.Add(containerMrxsCompressionRate);
            groupboxMrxsCompression = NewGroup(containerMrxsCompression);
            groupboxMrxsCompression.Header = switchChangeOutputCompression;
            containerSwitches.Children.Add(groupboxMrxsCompression);

            // FL file generation
            tiledtiffFileGenerationChannelWise = NewItem("tiledtiffFileGenerationChannelWise", "Channel-wise");
            tiledtiffFileGenerationPseudoColorized = NewItem("tiledtiffFileGenerationPseudoColorized", "Pseudo-colorized");
            switchTiledTiffFileGeneration = new ComboBox { SelectedValuePath = "Name" };
            switchTiledTiffFileGeneration.Items.Add(tiledtiffFileGenerationChannelWise);
            switchTiledTiffFileGeneration.Items.Add(tiledtiffFileGenerationPseudoColorized);
            switchTiledTiffFileGeneration.SelectionChanged += switchTiledTiffFileGeneration_SelectionChanged;
            containerFileGeneration = new StackPanel();
            containerFileGeneration.Children.Add(switchTiledTiffFileGeneration);
            groupboxFLFileGeneration = NewGroup(containerFileGeneration);
            containerSwitches.Children.Add(groupboxFLFileGeneration);

            // FL colour
            switchTiledTiffColorRGB = new RadioButton();
            switchTiledTiffColorGrayscale = new RadioButton();
            containerTiledTiffColor = new StackPanel();
            containerTiledTiffColor.Children.Add(switchTiledTiffColorRGB);
            containerTiledTiffColor.Children.Add(switchTiledTiffColorGrayscale);
            groupboxFLColor = NewGroup(containerTiledTiffColor);
            containerSwitches.Children.Add(groupboxFLColor);

            // TIFF type
            tiffTypeAutomatic = NewItem("tiffTypeAutomatic", "Automatic");
            tiffTypeSimpleTiff = NewItem("tiffTypeSimpleTiff", "TIFF");
            tiffTypeBigTiff = NewItem("tiffTypeBigTiff", "BigTIFF");
            switchTiffType = new ComboBox { SelectedValuePath = "Name" };
            switchTiffType.Items.Add(tiffTypeAutomatic);
            switchTiffType.Items.Add(tiffTypeSimpleTiff);
            switchTiffType.Items.Add(tiffTypeBigTiff);
            containerTiffSettings = new StackPanel();
            containerTiffSettings.Children.Add(switchTiffType);
            groupboxTiffSettings = NewGroup(containerTiffSettings);
            containerSwitches.Children.Add(groupboxTiffSettings);

            // Annotations
            switchConvertAnnotations = new CheckBox();
            switchConvertAnnotations.Checked += switchConvertAnnotations_Checked;
            switchConvertAnnotations.Unchecked += switchConvertAnnotations_Unchecked;
            switchArchiveAnnotations = new CheckBox();
            switchArchiveAnnotations.Checked += switchArchiveAnnotations_Checked;
            switchArchiveAnnotations.Unchecked += switchArchiveAnnotations_Unchecked;
            switchExportAnnotationMetadata = new CheckBox();
            switchExportAnnotationMetadata.Checked += switchExportAnnotationMetadata_Checked;
            switchExportAnnotationMetadata.Unchecked += switchExportAnnotationMetadata_Unchecked;
            containerAnnotation = new StackPanel();
            containerAnnotation.Children.Add(switchConvertAnnotations);
            containerAnnotation.Children.Add(switchArchiveAnnotations);
            containerAnnotation.Children.Add(switchExportAnnotationMetadata);
            groupboxAnnotation = NewGroup(containerAnnotation);
            containerSwitches.Children.Add(groupboxAnnotation);

            // TIFF index addressing
            switchTiffZeroBasedIndex = new CheckBox();
            containerTiffIndex = new StackPanel();
            containerTiffIndex.Children.Add(switchTiffZeroBasedIndex);
            groupboxTiffIndex = NewGroup(containerTiffIndex);
            containerSwitches.Children.Add(groupboxTiffIndex);

            // Other
            switchRotate = new CheckBox();
            switchTransferOnly = new CheckBox();
            switchTransferOnly.Checked += switchTransferOnly_Checked;
            switchTransferOnly.Unchecked += switchTransferOnly_Unchecked;
            switchExtendedFocusOnly = new CheckBox();
            switchExtendedFocusOnly.Checked += switchExtendedFocusOnly_Checked;
            switchExtendedFocusOnly.Unchecked += switchExtendedFocusOnly_Unchecked;
            switchAnonymizeSlide = new CheckBox();
            switchAnonymizeSlide.Checked += switchAnonymizeSlide_Checked;
            switchAnonymizeSlide.Unchecked += switchAnonymizeSlide_Unchecked;
            switchCopyOrganStaining = new CheckBox();
            containerOther = new StackPanel();
            containerOther.Children.Add(switchRotate);
            containerOther.Children.Add(switchTransferOnly);
            containerOther.Children.Add(switchExtendedFocusOnly);
            containerOther.Children.Add(switchAnonymizeSlide);
            containerOther.Children.Add(switchCopyOrganStaining);
            groupboxOther = NewGroup(containerOther);
            containerSwitches.Children.Add(groupboxOther);

            // Custom switches
            switchCustom = new TextBox();
            containerCustom = new StackPanel();
            containerCustom.Children.Add(switchCustom);
            groupboxCustomSwitches = NewGroup(containerCustom);
            containerSwitches.Children.Add(groupboxCustomSwitches);

            // Server communication
            switchSendDicomSeriesUID = new CheckBox();
            containerServerCommunication = new StackPanel();
            containerServerCommunication.Children.Add(switchSendDicomSeriesUID);
            groupboxServerCommunication = NewGroup(containerServerCommunication);
            containerSwitches.Children.Add(groupboxServerCommunication);

            // Action for manual input
            radioNoActionForInput = new RadioButton();
            radioDeleteInputIfSuccess = new RadioButton();
            radioDeleteInputIfSuccessOrWarning = new RadioButton();
            containerActionForManualInput = new StackPanel();
            containerActionForManualInput.Children.Add(radioNoActionForInput);
            containerActionForManualInput.Children.Add(radioDeleteInputIfSuccess);
            containerActionForManualInput.Children.Add(radioDeleteInputIfSuccessOrWarning);
            groupboxActionForManualInput = NewGroup(containerActionForManualInput);
            containerSwitches.Children.Add(groupboxActionForManualInput);

            // Volume
            slicingDirectionX = NewItem("slicingDirectionX", "X");
            slicingDirectionY = NewItem("slicingDirectionY", "Y");
            slicingDirectionZ = NewItem("slicingDirectionZ", "Z");
            switchSlicingDirection = new ComboBox { SelectedValuePath = "Name" };
            switchSlicingDirection.Items.Add(slicingDirectionX);
            switchSlicingDirection.Items.Add(slicingDirectionY);
            switchSlicingDirection.Items.Add(slicingDirectionZ);
            containerSlicingDirection = new StackPanel();
            containerSlicingDirection.Children.Add(switchSlicingDirection);
            chbBinning = new CheckBox();
            containerCTDicomBinning = new StackPanel();
            containerCTDicomBinning.Children.Add(chbBinning);
            chbCTDicomOverrideDefaultMaxFrameCountPerInstance = new CheckBox();
            switchCTDicomMaxFrameCountPerInstance = new TextBox();
            containerCTDicomMaxFrameCountPerInstance = new StackPanel { Orientation = Orientation.Horizontal };
            containerCTDicomMaxFrameCountPerInstance.Children.Add(chbCTDicomOverrideDefaultMaxFrameCountPerInstance);
            containerCTDicomMaxFrameCountPerInstance.Children.Add(switchCTDicomMaxFrameCountPerInstance);
            StackPanel volumePanel = new StackPanel();
            volumePanel.Children.Add(containerSlicingDirection);
            volumePanel.Children.Add(containerCTDicomBinning);
            volumePanel.Children.Add(containerCTDicomMaxFrameCountPerInstance);
            groupboxVolume = NewGroup(volumePanel);
            containerSwitches.Children.Add(groupboxVolume);

            // Action for finished slides
            radioFinishedNoAction = new RadioButton { GroupName = "ActionForFinished" };
            radioFinishedDeleteInputSlide = new RadioButton { GroupName = "ActionForFinished" };
            radioFinishedMoveInputSlide = new RadioButton { GroupName = "ActionForFinished" };
            txtFinishedMoveFolder = new TextBox();
            btnSelectFinishedMoveFolder = new Button();
            btnSelectFinishedMoveFolder.Click += btnBrowseFinishedMoveFolder_Click;
            containerActionForFinishedMoveBlock = new StackPanel { Orientation = Orientation.Horizontal };
            containerActionForFinishedMoveBlock.Children.Add(radioFinishedMoveInputSlide);
            containerActionForFinishedMoveBlock.Children.Add(txtFinishedMoveFolder);
            containerActionForFinishedMoveBlock.Children.Add(btnSelectFinishedMoveFolder);
            containerActionForFinished = new StackPanel();
            containerActionForFinished.Children.Add(radioFinishedNoAction);
            containerActionForFinished.Children.Add(radioFinishedDeleteInputSlide);
            containerActionForFinished.Children.Add(containerActionForFinishedMoveBlock);
            groupboxActionForFinished = NewGroup(containerActionForFinished);
            containerSwitches.Children.Add(groupboxActionForFinished);

            // Action for slides finished with warning
            radioWarningNoAction = new RadioButton { GroupName = "ActionForWarning" };
            radioWarningDeleteInputSlide = new RadioButton { GroupName = "ActionForWarning" };
            radioWarningMoveInputSlide = new RadioButton { GroupName = "ActionForWarning" };
            txtWarningMoveFolder = new TextBox();
            btnSelectWarningMoveFolder = new Button();
            btnSelectWarningMoveFolder.Click += btnBrowseWarningMoveFolder_Click;
            containerActionForWarningMoveBlock = new StackPanel { Orientation = Orientation.Horizontal };
            containerActionForWarningMoveBlock.Children.Add(radioWarningMoveInputSlide);
            containerActionForWarningMoveBlock.Children.Add(txtWarningMoveFolder);
            containerActionForWarningMoveBlock.Children.Add(btnSelectWarningMoveFolder);
            containerActionForWarning = new StackPanel();
            containerActionForWarning.Children.Add(radioWarningNoAction);
            containerActionForWarning.Children.Add(radioWarningDeleteInputSlide);
            containerActionForWarning.Children.Add(containerActionForWarningMoveBlock);
            groupboxActionForWarning = NewGroup(containerActionForWarning);
            containerSwitches.Children.Add(groupboxActionForWarning);

            // Action for failed slides
            radioFailedNoAction = new RadioButton { GroupName = "ActionForFailed" };
            radioFailedMoveInputSlide = new RadioButton { GroupName = "ActionForFailed" };
            txtFailedMoveFolder = new TextBox();
            btnSelectFailedMoveFolder = new Button();
            btnSelectFailedMoveFolder.Click += btnBrowseFailedMoveFolder_Click;
            containerActionForFailedMoveBlock = new StackPanel { Orientation = Orientation.Horizontal };
            containerActionForFailedMoveBlock.Children.Add(radioFailedMoveInputSlide);
            containerActionForFailedMoveBlock.Children.Add(txtFailedMoveFolder);
            containerActionForFailedMoveBlock.Children.Add(btnSelectFailedMoveFolder);
            containerActionForFailed = new StackPanel();
            containerActionForFailed.Children.Add(radioFailedNoAction);
            containerActionForFailed.Children.Add(containerActionForFailedMoveBlock);
            groupboxActionForFailed = NewGroup(containerActionForFailed);
            containerSwitches.Children.Add(groupboxActionForFailed);
        }

        #endregion Layout

    }
}
