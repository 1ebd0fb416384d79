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

        public class ZoomlevelData { public int level { get; set; } public string label { get; set; } }

        #endregion wrapper


        #region Layout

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
        internal Expander groupboxOutputFolder;
        internal TextBlock txtInputFormat;
        internal StackPanel containerOutputFolder;
        internal RadioButton chbxLocalOutput;
        internal TextBox txtOutputFolder;
        internal Button btnSelectOutputFolder;
        internal StackPanel containerOutputServerFolder;
        internal RadioButton chbxServerOutput;
        internal TextBox txtOutputServer;
        internal Button btnSelectOutputServer;
        internal Image OutputServerSessionImage;
        internal StackPanel panelServerOutput;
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
        internal Expander groupboxActionForFailed;
        internal StackPanel containerActionForFailed;
        internal RadioButton radioFailedNoAction;
        internal StackPanel containerActionForFailedMoveBlock;
        internal RadioButton radioFailedMoveInputSlide;
        internal TextBox txtFailedMoveFolder;
        internal Button btnSelectFailedMoveFolder;

        private static ComboBoxItem NewItem(string content) {
            return new ComboBoxItem { Content = content };
        }

        private static Expander NewGroup(UIElement content) {
            return new Expander { Content = content };
        }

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
            btnSaveEditSwitches = new Button();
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
            outMrxs = NewItem("MRXS");
            outDicom = NewItem("DICOM");
            outRoche = NewItem("Roche");
            outTiledTiff = NewItem("Tiled TIFF");
            outAperio = NewItem("Aperio");
            outAnnotationXML = NewItem("Annotation XML");
            switchOutputFormat = new ComboBox();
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
            dicomsubtypeTiledFull = NewItem("TILED_FULL");
            dicomsubtypeTiledSparseNormal = NewItem("TILED_SPARSE");
            dicomsubtypeTiledSparseMorton = NewItem("TILED_SPARSE (Morton)");
            switchDicomSubtype = new ComboBox();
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
            tiffImageTiled = NewItem("Tiled");
            tiffImageNonTiled = NewItem("Non-tiled");
            switchTiffImage = new ComboBox();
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
            tiledtiffCompressionJpeg = NewItem("JPEG");
            tiledtiffCompressionCompressed8bit = NewItem("Compressed 8 bit");
            tiledtiffCompressionCompressedNative = NewItem("Compressed native");
            tiledtiffCompressionUncompressed8bit = NewItem("Uncompressed 8 bit");
            tiledtiffCompressionUncompressedNative = NewItem("Uncompressed native");
            switchTiledTiffCompressionType = new ComboBox();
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
            tiffCompressionBmp = NewItem("BMP");
            tiffCompressionJpeg = NewItem("JPEG");
            switchTiffCompressionType = new ComboBox();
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
            mrxsCompressionJpeg = NewItem("JPEG");
            mrxsCompressionPngLossless = NewItem("PNG lossless");
            mrxsCompressionJpeg2000 = NewItem("JPEG 2000");
            switchSelectedOutputCompressionType = new ComboBox();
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
            tiledtiffFileGenerationChannelWise = NewItem("Channel-wise");
            tiledtiffFileGenerationPseudoColorized = NewItem("Pseudo-colorized");
            switchTiledTiffFileGeneration = new ComboBox();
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
            tiffTypeAutomatic = NewItem("Automatic");
            tiffTypeSimpleTiff = NewItem("TIFF");
            tiffTypeBigTiff = NewItem("BigTIFF");
            switchTiffType = new ComboBox();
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
            slicingDirectionX = NewItem("X");
            slicingDirectionY = NewItem("Y");
            slicingDirectionZ = NewItem("Z");
            switchSlicingDirection = new ComboBox();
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



        #region Method for Setting values in Settings window

        private void SetSettings(SettingsSource eSettingsSource, SlideFormat oformat, SlideFormat eInputFormat) {
            // Source of slide
            switch (eSettingsSource) {
                case SettingsSource.SERVER:
                    txtSourceOfSlide.Text = "Server";
                    break;
                case SettingsSource.FILES:
                    txtSourceOfSlide.Text = "Files";
                    break;
                default:
                    break;
            }

            //INPUT file
            switch (Settings.sInputParam) {
                case null:
                    break;
                case "":
                    break;
                default:
                    txtInputFile.Text = Settings.sInputParam;
                    break;
            }


            // Output format switch
            switch (OutputFormat) {
                case SlideFormat.MRXS:
                    switchOutputFormat.SelectedIndex = 0;
                    break;
                case SlideFormat.Dicom:
                    switchOutputFormat.SelectedIndex = 1;
                    break;
                case SlideFormat.Roche:
                    switchOutputFormat.SelectedIndex = 2;
                    break;
                case SlideFormat.TiledTiff:
                    switchOutputFormat.SelectedIndex = 3;
                    break;
                case SlideFormat.Aperio:
                    switchOutputFormat.SelectedIndex = 4;
                    break;
                case SlideFormat.AnnotationsXml:
                    switchOutputFormat.SelectedIndex = 5;
                    break;
                default:
                    // Dicom as Dicom
                    switchOutputFormat.SelectedIndex = 1;
                    break;
            }


            // Output location
            switch (eSettingsSource) {
                case SettingsSource.SERVER:
                    chbxLocalOutput.IsChecked = false;

                    switch (Settings.ServerOutput) {
                        case EServerOutput.DIRECT:
                            chbxServerOutput.IsChecked = false;
                            chbxServerParsedFolder.IsChecked = false;
                            chbxServerDirectFolder.IsChecked = false;
                            break;
                        case EServerOutput.PARSED:
                            chbxServerOutput.IsChecked = true;
                            chbxServerParsedFolder.IsChecked = true;
                            chbxServerDirectFolder.IsChecked = false;
                            break;
                        case EServerOutput.DIRECT_FOLDER:
                            chbxServerOutput.IsChecked = true;
                            chbxServerParsedFolder.IsChecked = false;
                            chbxServerDirectFolder.IsChecked = true;
                            break;
                        default:
                            // DEFAULT IS: output action from FILE!!!
                            chbxLocalOutput.IsChecked = true;

                            // Filename and barcode checkbox states
                            if (Settings.UseSlideNameAsBarcode) {
                                checkboxUseSlideNameAsBarcode.IsChecked = true;
                            }
                            else {
                                checkboxUseSlideNameAsBarcode.IsChecked = false;
                            }
                            break;
                    }

                    break;
                case SettingsSource.FILES:
                default:
                    chbxServerOutput.IsChecked = false;
                    chbxServerParsedFolder.IsChecked = false;
                    chbxServerDirectFolder.IsChecked = false;

                    switch (Settings.LocalOutput) {
                        case EOutput.OUT_FILES:
                            chbxLocalOutput.IsChecked = true;
                            txtOutputFolder.Text = sTargetPath;
                            break;
                        case EOutput.OUT_SERVER:
                            chbxLocalOutput.IsChecked = false;
                            break;
                        default:
                            // DEFAULT: files or sourcelocation
                            chbxLocalOutput.IsChecked = true;
                            switch (Settings.FileOutput) {
                                case EFileOutput.OUTPUT_FILES:
                                    txtOutputFolder.Text = sTargetPath;
                                    txtOutputFolder.IsEnabled = true;
                                    btnSelectOutputFolder.IsEnabled = true;
                                    break;
                                case EFileOutput.INPUT_FILES_LOCATION:
                                    txtOutputFolder.Text = "";
                                    txtOutputFolder.IsEnabled = false;
                                    btnSelectOutputFolder.IsEnabled = false;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    break;
            }

            //OUTPUT format tiled
            int iDicomSubtype = 0;
            switch (wrapper.getDicomSubtype()) {
                case (int)TDH.PATHO.DicomSubtype.TILED_FULL:
                    iDicomSubtype = 0;
                    break;
                case (int)TDH.PATHO.DicomSubtype.TILED_SPARSE_NORMAL:
                    iDicomSubtype = 1;
                    break;
                case (int)TDH.PATHO.DicomSubtype.TILED_SPARSE_MORTON:
                    iDicomSubtype = 2;
                    break;
                default:
                    break;
            }
            switchDicomSubtype.SelectedIndex = iDicomSubtype;

            // Set BIT DEPTH switch
            LabelSwitchBrightness.Text = "Brightness (" + Settings.dOutputBitDepthBrightness.ToString() + ")";
            switchBrightness.Value = Settings.dOutputBitDepthBrightness;

            LabelSwitchContrast.Text = "Contrast (" + Settings.dOutputBitDepthContrast.ToString() + ")";
            switchContrast.Value = Settings.dOutputBitDepthContrast;

            LabelSwitchGamma.Text = "Gamma (" + Settings.dOutputBitDepthGamma.ToString() + ")";
            switchGamma.Value = Settings.dOutputBitDepthGamma;

            // Set TIFF Imaging mode
            if (Settings.bForceConvertToTiled) {
                switchTiffImage.SelectedIndex = 0;
            } else if (Settings.bForceConvertToNonTiled) {
                switchTiffImage.SelectedIndex = 1;
                switchTiledTiffCompressionType.IsEnabled = false;
                switchTiledTiffCompressionRate.IsEnabled = false;
            }
            else if (OutputFormat == SlideFormat.TiledTiff) {
                switchTiffImage.SelectedIndex = 0;
            }
            else {
                switchTiffImage.SelectedIndex = 1;
                switchTiledTiffCompressionType.IsEnabled = false;
                switchTiledTiffCompressionRate.IsEnabled = false;
            }

            // Set NON-TILED TIFF Auto selection of ZoomLevel
            if (Settings.bNonTiledZoomlevelAutoSelect) {
                switchNonTiledAutoSelectZoomLevel.IsChecked = true;
                groupboxZoomlevel.IsExpanded = false;
            }
            else {
                switchNonTiledAutoSelectZoomLevel.IsChecked = false;
                groupboxZoomlevel.IsExpanded = true;
            }


            // Tiled Tiff Compression switches
            switchTiledTiffCompressionType.SelectedIndex = Settings.tiledtiffModeIndex; //0: Layers, 1:Channels
            switch (Settings.iTiledTiffCompressionType) {
                case -1: //NOT SET!
                    break;
                case 0://JPEG
                    switchTiledTiffCompressionType.SelectedIndex = 0;
                    switchTiledTiffCompressionRate.Text = Settings.iTiledTiffCompress.ToString();
                    break;
                case 1://CompressForArray - Layers: RGB PNG (flat_encoded_as_datajpg), Channels: GRAY PNG (via ChunkedPixelBuffer)
                    if (Settings.tiledtiffModeIndex == 0)//Layers: RGB PNG (flat_encoded_as_datajpg)
                        switchTiledTiffCompressionType.SelectedIndex = 2;
                    else if (Settings.tiledtiffModeIndex == 1)//Channels: GRAY PNG (via ChunkedPixelBuffer)
                        switchTiledTiffCompressionType.SelectedIndex = 3;
                    break;
                case 2://DirectArray - Layers: RGB raw (flat), Channels: GRAY raw (flat/ by Allocated block)
                    if (Settings.tiledtiffModeIndex == 0)//Layers: RGB raw (flat)
                        switchTiledTiffCompressionType.SelectedIndex = 4;
                    else if (Settings.tiledtiffModeIndex == 1)//Channels: GRAY raw (flat/ by Channel, BUT Layers here)
                        switchTiledTiffCompressionType.SelectedIndex = 5;
                    break;
                default:
                    break;
            }

            // Resolution switch
            switchResolution.Text = Settings.dOutputResolution.ToString();

            // MRXS (Mirax) compression switches
            switchSelectedOutputCompressionType.SelectedIndex = Settings.mrxsModeIndex; //0: JPEG, 1: PngLossless, 2:Jpeg2000
            switch (Settings.iMrxsCompressionType) {
                case -1: //NOT SET!
                    break;
                case 0://JPEG
                    switchSelectedOutputCompressionType.SelectedIndex = 0;
                    switchSelectedOutputCompressionFactor.Text = Settings.iMrxsCompress.ToString();
                    break;
                case 1://CompressForArray - Layers: CompressForArray -> RGB PNG (flat_encoded_as_datajpg), Channels: Not used
                    if (Settings.tiledtiffModeIndex == 0)//Layers: 
                        switchSelectedOutputCompressionType.SelectedIndex = 1;
                    break;
                case 2://DirectArray - Layers: Not used, Channels: compression by channel
                    if (Settings.tiledtiffModeIndex == 1)//Channels:
                        switchSelectedOutputCompressionType.SelectedIndex = 2;
                    break;
                default:
                    break;
            }


            // FL file generation settings
            switchTiledTiffFileGeneration.SelectedIndex = Settings.tiledtiffModeIndex;
            switchMrxsCompression_Changed();


            // FL Color settings
            switchTiledTiffColorGrayscale.IsChecked = Settings.bTiledtiffChannelToGrayscale;
            switchTiledTiffColorRGB.IsChecked = !Settings.bTiledtiffChannelToGrayscale;


            // Tiff settings Format type
            switch (Settings.iTiffType) {
                case 0: //Automatic: TIFF or BigTIFF depending on file size
                    switchTiffType.SelectedIndex = 0;
                    break;
                case 1: //STANDARD TIFF
                    switchTiffType.SelectedIndex = 1;
                    break;
                case 2: //BigTIFF
                    switchTiffType.SelectedIndex = 2;
                    break;
                default:
                    break;
            }


            // Annotations
            switchConvertAnnotations.IsChecked = Settings.bConvertFocusPointSetsToAnnotation;
            switchArchiveAnnotations.IsChecked = Settings.bArchiveAnnotations;
            switchExportAnnotationMetadata.IsChecked = Settings.bExportAnnotationMetadata;



            // Tiff settings - Addressing BASE
            if (Settings.bIsTiffZeroBasedIndexAddressing) {
                switchTiffZeroBasedIndex.IsChecked = true;
            }
            else {
                switchTiffZeroBasedIndex.IsChecked = false;
            }


            // Other settings - Rotate output
            if (Settings.bRotateSlide) {
                switchRotate.IsChecked = true;
            }
            else {
                switchRotate.IsChecked = false;
            }

            // Other settings - Transfer only of image data
            if (Settings.TRANSFER_RAW_SECTION) {
                switchTransferOnly.IsChecked = true;
            }
            else {
                switchTransferOnly.IsChecked = false;
            }

            // Other settings - Extended Focus
            if (Settings.bExtendedFocusOnly) {
                switchExtendedFocusOnly.IsChecked = true;
            }
            else {
                switchExtendedFocusOnly.IsChecked = false;
            }

            // Other settings - Anonymize

            if (Settings.ANONYMIZE_IMAGE) {
                switchAnonymizeSlide.IsChecked = true;
            }
            else {
                switchAnonymizeSlide.IsChecked = false;
            }

            if (Settings.bCopyStainingComponents) {
                switchCopyOrganStaining.IsChecked = true;
            }
            else {
                switchCopyOrganStaining.IsChecked = false;
            }

            // Custom settings
            if (Settings.sCustomSwitches != "") {
                switchCustom.Text = Settings.sCustomSwitches;
            }
            else {
                switchCustom.Text = "<<CUSTOM_SWITCHES>>";
            }


            // Server settings - DicomSeriesUID sending
            if (Settings.SEND_DICOM_SERIES_UID) {
                switchSendDicomSeriesUID.IsChecked = true;
            }
            else {
                switchSendDicomSeriesUID.IsChecked = false;
            }

            // Actions for input slide
            radioNoActionForInput.IsChecked = true;
            switch (Settings.eActionAfterSucceded) {
                case EActionAfterSucceded.OPEN:
                    radioNoActionForInput.IsChecked = true;
                    break;
                case EActionAfterSucceded.MOVE:
                    break;
                case EActionAfterSucceded.MOVE_IF_SUCEED:
                    radioDeleteInputIfSuccess.IsChecked = true;
                    break;
                case EActionAfterSucceded.MOVE_IF_SUCEED_OR_WARNING:
                    radioDeleteInputIfSuccessOrWarning.IsChecked = true;
                    break;
                default:
                    radioNoActionForInput.IsChecked = true;
                    break;
            }


            // VOLUME settings
            switchSlicingDirection.SelectedIndex = Settings.iSliceDirection;


            // Actions for input slides
            switch (Settings.eActionAfterFinished) {
                case EActionAfterFinished.OPEN:
                    radioFinishedNoAction.IsChecked = true;
                    break;
                case EActionAfterFinished.DELETE:
                    radioFinishedDeleteInputSlide.IsChecked = true;
                    break;
                case EActionAfterFinished.MOVE:
                    radioFinishedMoveInputSlide.IsChecked = true;
                    txtFinishedMoveFolder.Text = sSuccessFolder;
                    break;
                default:
                    break;
            }

            switch (Settings.eActionOnWarning) {
                case EActionAfterFinished.OPEN:
                    radioWarningNoAction.IsChecked = true;
                    break;
                case EActionAfterFinished.DELETE:
                    radioWarningDeleteInputSlide.IsChecked = true;
                    break;
                case EActionAfterFinished.MOVE:
                    radioWarningMoveInputSlide.IsChecked = true;
                    txtWarningMoveFolder.Text = sWarningFolder;
                    break;
                default:
                    break;
            }

            switch (Settings.eActionOnFail) {
                case EActionAfterFinished.OPEN:
                    radioFailedNoAction.IsChecked = true;
                    break;
                case EActionAfterFinished.MOVE:
                    radioFailedMoveInputSlide.IsChecked = true;
                    txtFailedMoveFolder.Text = sFailFolder;
                    break;
                default:
                    break;
            }

            switchDicomMaxFrameNumber.Text = CTDicomControl.getMaximumFrameCountPerInstance().ToString();

            if (CTDicomControl.isDefaultMaxFrameCountPerInstanceOverridden()) {
                chbCTDicomOverrideDefaultMaxFrameCountPerInstance.IsChecked = true;
            }
            else {
                chbCTDicomOverrideDefaultMaxFrameCountPerInstance.IsChecked = false;
            }

            findValuesAndSetSwitches();
        }
        #endregion Method for Setting values in Settings window
    }
}
