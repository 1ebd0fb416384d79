/*
 * Reads the settings window's WPF controls and turns them into the values the converter interface
 * expects, and checks the text fields before a conversion runs. Most getters map a combo box
 * item's tag string to an enum member cast to int, and each one falls back to a fixed default when
 * the tag is not listed. Each Check…IsError method sets a red or gray border on the field it
 * validates and, for most failures, expands that field's group box, then returns true when it
 * found a problem. CheckSwitchesIsOK runs those checks in a fixed order, but only for groups that
 * are currently visible, and stops at the first failure. The setVisible and setHidden helpers
 * change that visibility, so they also decide which checks run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Converter.Properties;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml
    /// </summary>
    public partial class Switches : Window
    {
        // Stow-RS computation multi-threading accessor
        public int getDicomStowRsSendingThreadLimit()
        {
            // The three STOW-RS getters return class members rather than reading a control, so
            // they report whatever value was last stored in those members.
            return DicomStowRsSendingThreadLimit;
        }

        // Stow-RS automatic failure management ON/OFF accessor
        public bool getDicomStowRsPerformHardStop()
        {
            return DicomStowRsPerformHardStop;
        }

        // Stow-RS generic timeout accessor
        public int getDicomStowRsTimeout()
        {
            return DicomStowRsTimeout;
        }

        // tiff compression property
        public bool getTiffCompressionProperty()
        {
            // IsChecked is a nullable bool, and .Value needs it to be true or false. An
            // indeterminate (null) state throws InvalidOperationException here, whereas the
            // GetValueOrDefault calls used elsewhere in this class turn null into false.
            return switchTiffCompression.IsChecked.Value;
        }

        // tiff compression type property
        public int getTiffCompressionTypeProperty()
        {
            // LZW is the result in three cases: compression is switched off, nothing is selected,
            // or the selected tag is not listed below. No case returns LZW for an explicit choice,
            // so CheckTiffCompressionTypeIsError treats LZW with compression on as "no valid type
            // chosen".
            if (getTiffCompressionProperty())
            {
                if (switchTiffCompressionType.SelectedValue != null)
                {
                    // The selected value is compared as a string against the item tags. For
                    // example, "tiffCompressionJpeg" returns the JPEG member as an int, and any
                    // other tag falls to the default.
                    switch( switchTiffCompressionType.SelectedValue.ToString())
                    {
                        case "tiffCompressionBmp": // "tiffCompressionBmp"
                            return (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionBmp;
                        case "tiffCompressionJpeg": // "tiffCompressionJpeg"
                            return (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionJpeg;
                        default:
                            return (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionLzw;
                    }
                }
                else
                    return (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionLzw;
            }
            else
                return (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionLzw;
        }

        // tiff compression rate property
        public string getTiffCompressionRateProperty()
        {
            // Returns the raw text without validating it. CheckTiffCompressionRateIsError parses
            // it and checks its range.
            return switchTiffCompressionRate.Text;
        }

        // Tiled tiff compression type property
        public int getTiledTiffCompressionTypeProperty()
        {
            // A null selection and an unlisted tag both return JPEG. A caller therefore cannot
            // tell an empty selection apart from an explicit JPEG choice.
            if (switchTiledTiffCompressionType.SelectedValue != null)
            {
                switch( switchTiledTiffCompressionType.SelectedValue.ToString())
                {
                    case "tiledtiffCompressionJpeg": // "tiledtiffCompressionJpeg"
                        return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionJpeg;
                    case "tiledtiffCompressionCompressed8bit": // "tiledtiffCompressionCompressed8bit"
                        return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionCompressed8bit;
                    case "tiledtiffCompressionCompressedNative": // "tiledtiffCompressionCompressedNative"
                        return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionCompressedNative;
                    case "tiledtiffCompressionUncompressed8bit": // "tiledtiffCompressionUncompressed8bit"
                        return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionUncompressed8bit;
                    case "tiledtiffCompressionUncompressedNative": // "tiledtiffCompressionUncompressedNative"
                        return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionUncompressedNative;
                    default:
                        return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionJpeg;
                }
            }
            else
                return (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionJpeg;
        }

        // Tiled tiff compression rate property
        public string getTiledTiffCompressionRateProperty()
        {
            return switchTiledTiffCompressionRate.Text;
        }

        // Tiled tiff grayscale property
        public int getTiledTiffColorProperty()
        {
            // Encodes grayscale as an int flag: 1 when the checkbox is checked, 0 when it is
            // unchecked or indeterminate.
            if (switchTiledTiffColorGrayscale.IsChecked.GetValueOrDefault())
                return 1;
            else
                return 0;
        }

        // output tile size
        public int getOutputTileSizeProperty()
        {
            // Returns the stored tile size member, not a control value.
            return m_iTileSize;
        }

        // Get the maximum number of annotations to be transferred from the Viewer to the Converter
        public int getMaxNrOfTransferredAnnotations()
        {
            return m_iMaxNrOfTransferredAnnotations;
        }

        // Dicom subtype property
        public int getDicomSubtypeProperty()
        {
            // SelectedValue is not tested for null here, so this getter needs an item to be
            // selected. A null selection makes ToString throw NullReferenceException. Any unlisted
            // tag returns TILED_FULL.
            switch (switchDicomSubtype.SelectedValue.ToString())
            {
                case "dicomsubtypeTiledFull": // "dicomsubtypeTiledFull"
                    return (int)SlideConverterManagedInterface.DicomSubtype.DICOM_TILED_FULL;
                case "dicomsubtypeTiledSparseNormal": // "dicomsubtypeTiledSparseNormal"
                    return (int)SlideConverterManagedInterface.DicomSubtype.DICOM_TILED_SPARSE_NORMAL;
                case "dicomsubtypeTiledSparseMorton": // "dicomsubtypeTiledSparseMorton"
                    return (int)SlideConverterManagedInterface.DicomSubtype.DICOM_TILED_SPARSE_MORTON;
                default:
                    return (int)SlideConverterManagedInterface.DicomSubtype.DICOM_TILED_FULL;
            }
        }

        // Tiff type property
        public int getTiffTypeProperty()
        {
            // Like the DICOM subtype getter, this needs a selection. Any unlisted tag returns
            // Automatic.
            switch (switchTiffType.SelectedValue.ToString())
            {
                case "tiffTypeAutomatic": // "tiffTypeAutomatic"
                    return (int)SlideConverterManagedInterface.TiffType.TiffTypeAutomatic;
                case "tiffTypeSimpleTiff": // "tiffTypeSimpleTiff"
                    return (int)SlideConverterManagedInterface.TiffType.TiffTypeSimpleTiff;
                case "tiffTypeBigTiff": // "tiffTypeBigTiff"
                    return (int)SlideConverterManagedInterface.TiffType.TiffTypeBigTiff;
                default:
                    return (int)SlideConverterManagedInterface.TiffType.TiffTypeAutomatic; ;
            }
        }

        // Tiff ZeroBasedIndex property
        public bool getTiffZeroBasedIndexProperty()
        {
            return switchTiffZeroBasedIndex.IsChecked.Value;
        }

        // getter for Nontiled Tiff Output Ppoperty 
        public bool getNonTiledTiffOutputProperty()
        {
            // True only when the selected tag is exactly the non-tiled one. Any other tag returns
            // false, and a null selection throws.
            return switchTiffImage.SelectedValue.ToString() == "tiffImageNonTiled"; // "tiffImageNonTiled"
        }

        // getter for NonTiledAutoSelectZoomLevel Property
        public bool getNonTiledTiffAutoSelectZoomLevelProperty()
        {
            // An indeterminate checkbox counts as false.
            return switchNonTiledAutoSelectZoomLevel.IsChecked.GetValueOrDefault();
        }

       // multiresolution output property
        public string getResolutionProperty()
        {
            // Returns the raw text. CheckResolutionIsError parses it with the current culture and
            // checks the configured bounds.
            return switchResolution.Text;
        }

        // archive annotation ON/OFF property
        public bool getArchiveAnnotationsProperty()
        {
            return switchArchiveAnnotations.IsChecked.Value;
        }

        // Archive annotation metadata export ON/OFF property
        public bool getExportAnnotationMetadata()
        {
            return switchExportAnnotationMetadata.IsChecked.Value;
        }

        // zoom level property
        public int getZoomlevelResolutionProperty()
        {
            // Returns the position in the list, not a tag. A WPF ComboBox reports -1 when nothing
            // is selected, and that value is passed through unchanged.
            return switchZoomlevel.SelectedIndex;
        }

        // copy staining colors
        public bool getCopyOrganStainingProperty()
        {
            return switchCopyOrganStaining.IsChecked.Value;
        }

        // parsing barcode
        public bool getBarcodeParsingUseBarcodeProperty()
        {
            // The result is the inverse of the checkbox: true only when "use slide name as
            // barcode" is explicitly unchecked. A null state compares unequal to false, so it
            // returns false just as a checked box does.
            return checkboxUseSlideNameAsBarcode.IsChecked == false;
        }

        // Tiled Tiff File Generation
        public int getTiledTiffFileGenerationProperty()
        {
            // Any unlisted tag returns ChannelWise. A null selection throws.
            switch (switchTiledTiffFileGeneration.SelectedValue.ToString())
            {
                case "tiledtiffFileGenerationChannelWise": // "tiledtiffFileGenerationChannelWise"
                    return (int)SlideConverterManagedInterface.TiledTiffFileGeneration.ChannelWise;
                case "tiledtiffFileGenerationPseudoColorized": // "tiledtiffFileGenerationPseudoColorized"
                    return (int)SlideConverterManagedInterface.TiledTiffFileGeneration.PseudoColorized;
                default:
                    return (int)SlideConverterManagedInterface.TiledTiffFileGeneration.ChannelWise;
            }
        }

        // Checkbox Change output compression
        public bool getChangeOutputCompression()
        {
            return switchChangeOutputCompression.IsChecked.GetValueOrDefault();
        }

        // Combobox Selected Output Compression Type
        public int getSelectedOutputCompressionType()
        {
            // safety if property does not exist so other output formats keep working
            if (switchSelectedOutputCompressionType == null) return (int)SlideConverterManagedInterface.MrxsCompressionType.MrxsCompressionJpeg;
            // Past the null guard, the switch needs a selected item. Any unlisted tag returns
            // JPEG, the same value the guard returns.
            switch (switchSelectedOutputCompressionType.SelectedValue.ToString())
            {
                case "mrxsCompressionPngLossless":
                    return (int)SlideConverterManagedInterface.MrxsCompressionType.MrxsCompressionPngLossless;
                case "mrxsCompressionJpeg":
                    return (int)SlideConverterManagedInterface.MrxsCompressionType.MrxsCompressionJpeg;
                case "mrxsCompressionJpeg2000":
                    return (int)SlideConverterManagedInterface.MrxsCompressionType.MrxsCompressionJpeg2000;
                default:
                    return (int)SlideConverterManagedInterface.MrxsCompressionType.MrxsCompressionJpeg;
            }
        }

        // Textbox Selected Output Compression Factor
        public string getSelectedOutputCompressionFactor()
        {
            // Returns the raw text. CheckSelectedOutputCompressionFactorIsError parses it with a
            // lower limit that depends on the selected compression type.
            return switchSelectedOutputCompressionFactor.Text;
        }

        // bool anonymizeSlideProperty
        public bool getAnonymizeSlideProperty()
        {
            return switchAnonymizeSlide.IsChecked.GetValueOrDefault();
        }

        // bool sendDicomSeriesUID
        public bool getSendDicomSeriesUID()
        {
            return switchSendDicomSeriesUID.IsChecked.GetValueOrDefault();
        }

        // Get CT slicing direction
        public int getVolumeSlicingDirectionProperty()
        {
            // Returns the index of the chosen direction, so the order of the combo box items
            // determines the value.
            return switchSlicingDirection.SelectedIndex;
        }

        // Get CT binning if toggled
        public int getVolumeBinningProperty()
        {
            bool bBinningValue = chbBinning.IsChecked.GetValueOrDefault();

            // Returns a binning factor: 2 when the box is checked, 1 otherwise, including the
            // indeterminate state.
            if (bBinningValue) return 2;
            else return 1;
        }

        // Get MaxFrameCountPerInstance
        public int getCTDicomMaxFrameCountPerInstance()
        {
            // int.Parse throws FormatException or OverflowException on text that is not an
            // integer, so call this only after CheckCTDicomMaxFrameCountPerInstanceEditBox has
            // returned true. That check parses with the current culture and this one with the
            // invariant culture; for plain digit strings both give the same number.
            return int.Parse(switchCTDicomMaxFrameCountPerInstance.Text, CultureInfo.InvariantCulture);
        }

        // Get OverrideDefaultMaxFrameCountPerInstance
        public bool getCTDicomOverrideDefaultMaxFrameCountPerInstance()
        {
            return chbCTDicomOverrideDefaultMaxFrameCountPerInstance.IsChecked.GetValueOrDefault();
        }

        // check the values of the TextBox input
        public void ColorRed(TextBox obj)
        {
            // BrushConverter parses the #AARRGGBB string and builds a new brush on every call. A
            // red border marks invalid input, and ColorDefault restores the gray border. The
            // checks call one or the other each time they run, so the border shows the result of
            // the latest check.
            var bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFrom("#FFD61C1C") as Brush;
        }
        public void ColorDefault(TextBox obj)
        {
            var bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFrom("#FF727272") as Brush;
        }

        // check the output folder's values
        public bool CheckOutputFolderIsError()
        {
            // Only the first checked output checkbox is validated, in this order: local folder,
            // server, DICOM server, STOW-RS. Local output is the only case that checks the file
            // system.
            bool bHasError = false;
            if (chbxLocalOutput.IsChecked.GetValueOrDefault())
            {
                // The empty test must come first because Last() throws on an empty string. &&
                // binds tighter than ||, so the ":\\" exception applies only to the
                // invalid-character clause. Examples: "C:\" passes; "C:\Out\" fails because '\' is
                // an invalid file-name character; "C:\Out." fails; "Out" fails as not rooted;
                // "C:\Missing" fails when the directory does not exist.
                if (txtOutputFolder.Text == string.Empty || (
                                                                Array.Exists(Path.GetInvalidFileNameChars(), c => c == txtOutputFolder.Text.Last()) && (!txtOutputFolder.Text.EndsWith(":\\")) ||
                                                                    (txtOutputFolder.Text.Last() == '.') ||
                                                                    (!Path.IsPathRooted(txtOutputFolder.Text)) ||
                                                                    (!Directory.Exists(txtOutputFolder.Text))
                                                            )
                    )
                {

                    // Expanding the group makes sure the red field is visible to the user.
                    groupboxOutputFolder.IsExpanded = true;
                    ColorRed(txtOutputFolder);
                    bHasError = true;

                }
                else
                {
                    ColorDefault(txtOutputFolder);
                }
            }
            else if (chbxServerOutput.IsChecked.GetValueOrDefault())
            {
                if (txtOutputServer.Text == string.Empty)
                {
                    groupboxOutputFolder.IsExpanded = true;
                    ColorRed(txtOutputServer);
                    bHasError = true;
                }
                else
                {
                    ColorDefault(txtOutputServer);

                    // The server subfolder is validated only when direct-folder output is checked;
                    // otherwise its text is ignored.
                    if (chbxServerDirectFolder.IsChecked.GetValueOrDefault())
                    {
                        if (txtOutputServerFolder.Text == string.Empty)
                        {
                            ColorRed(txtOutputServerFolder);
                            bHasError = true;
                        }
                        else
                        {
                            ColorDefault(txtOutputServerFolder);
                        }
                    }
                }
            }
            else if (chbxDicomServerOutput.IsChecked.GetValueOrDefault())
            {
                // The DICOM server and STOW-RS targets only need to be non-empty. Their format is
                // not checked here.
                if (txtDicomOutputServer.Text == string.Empty)
                {
                    groupboxOutputFolder.IsExpanded = true;
                    ColorRed(txtDicomOutputServer);
                    bHasError = true;
                }
            }
            else if (chbxDicomServerOutputStowRS.IsChecked.GetValueOrDefault())
            {
               if (txtDicomOutputServerStowRS.Text == string.Empty)
                {
                    groupboxOutputFolder.IsExpanded = true;
                    ColorRed(txtDicomOutputServerStowRS);
                    bHasError = true;
                }
            }

            return bHasError;
        }

        // check the values of the selected tiff compression type
        public bool CheckTiffCompressionTypeIsError()
        {
            bool bHasError = false;
            // Because LZW comes back only as a fallback, compression on plus LZW means no listed
            // type is selected, and the combo box border is turned red. This check colors the
            // combo box directly instead of calling ColorRed, which accepts only a TextBox.
            if (getTiffCompressionProperty() && getTiffCompressionTypeProperty() == (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionLzw)
            {
                var bc = new BrushConverter();
                switchTiffCompressionType.BorderBrush = bc.ConvertFrom("#FFD61C1C") as Brush;
                groupboxTiffCompression.IsExpanded = true;
                bHasError = true;
            }
            else
            {
                var bc = new BrushConverter();
                switchTiffCompressionType.BorderBrush = bc.ConvertFrom("#FF727272") as Brush;
            }

            return bHasError;
        }

        // check the values of the selected tiled tiff compression type
        public bool CheckTiledTiffCompressionTypeIsError()
        {
            bool bHasError = false;
            // The type getter is called twice, and its int result must lie between 0 and 4
            // inclusive to pass.
            if (getTiledTiffCompressionTypeProperty() > 4 || getTiledTiffCompressionTypeProperty() < 0)
            {
                var bc = new BrushConverter();
                switchTiledTiffCompressionType.BorderBrush = bc.ConvertFrom("#FFD61C1C") as Brush;
                groupboxTiledTiffCompression.IsExpanded = true;
                bHasError = true;
            }
            else
            {
                var bc = new BrushConverter();
                switchTiledTiffCompressionType.BorderBrush = bc.ConvertFrom("#FF727272") as Brush;
            }

            return bHasError;
        }

        // check the values of the tiff reference compression rate
        public bool CheckTiffCompressionRateIsError()
        {
            bool bHasError = false;
            int iCompressionRate = 0;
            // When TryParse fails, iCompressionRate is set to 0. The parse failure is reported
            // here only when compression is on and the box is enabled; otherwise the 0 continues
            // into the range checks below. With compression off the type getter returns LZW, so
            // the 0 lands in the 0–100 branch and passes.
            if (!int.TryParse(getTiffCompressionRateProperty(), out iCompressionRate) && getTiffCompressionProperty() &&  switchTiffCompressionRate.IsEnabled == true)
            {
                ColorRed(switchTiffCompressionRate);
                groupboxTiffCompression.IsExpanded = true;
                bHasError = true;
            }
            else if (getTiffCompressionTypeProperty() == (int)SlideConverterManagedInterface.TiffCompressionType.TiffCompressionJpeg)
            {
                // JPEG needs a rate from 1 to 100: "0" turns red and "100" passes. A disabled box
                // with unparsable text also ends up here as 0 and is rejected.
                if (iCompressionRate > 100 || iCompressionRate < 1)
                {
                    ColorRed(switchTiffCompressionRate);
                    groupboxTiffCompression.IsExpanded = true;
                    bHasError = true;
                }
                else
                {
                    ColorDefault(switchTiffCompressionRate);
                }
            }
            else if (iCompressionRate > 100 || iCompressionRate < 0)
            {

                // Types other than JPEG accept 0 to 100 inclusive: "0" passes and "101" turns red.
                ColorRed(switchTiffCompressionRate);
                groupboxTiffCompression.IsExpanded = true;
                bHasError = true;
            }
            else
            {
                ColorDefault(switchTiffCompressionRate);
            }

            return bHasError;
        }

        // check the values of the tiled tiff compression rate
        public bool CheckTiledTiffCompressionRateIsError()
        {
            bool bHasError = false;
            int iCompressionRate = 0;
            // Unlike the plain TIFF check, there is no compression on/off condition here. A parse
            // failure is an error only while the box is enabled. Otherwise the rate is 0, which
            // fails when the type is JPEG (1–100) and passes for other types (0–100).
            if (!int.TryParse(getTiledTiffCompressionRateProperty(), out iCompressionRate) && switchTiledTiffCompressionRate.IsEnabled == true)
            {
                ColorRed(switchTiledTiffCompressionRate);
                groupboxTiledTiffCompression.IsExpanded = true;
                bHasError = true;
            }
            else if (getTiledTiffCompressionTypeProperty() == (int)SlideConverterManagedInterface.TiledTiffCompressionType.TiledTiffCompressionJpeg)
            {
                if (iCompressionRate > 100 || iCompressionRate < 1)
                {
                    ColorRed(switchTiledTiffCompressionRate);
                    groupboxTiledTiffCompression.IsExpanded = true;
                    bHasError = true;
                }
                else
                {
                    ColorDefault(switchTiledTiffCompressionRate);
                }
            }
            else if (iCompressionRate > 100 || iCompressionRate < 0)
            {

                ColorRed(switchTiledTiffCompressionRate);
                groupboxTiledTiffCompression.IsExpanded = true;
                bHasError = true;
            }
            else
            {
                ColorDefault(switchTiledTiffCompressionRate);
            }

            return bHasError;
        }

        // check the values of the Selected Output Compression Factor
        public bool CheckSelectedOutputCompressionFactorIsError()
        {
            bool bHasError = false;
            int iCompressionRate = 0;
            // The parse result is stored first so that the range test below can use
            // iCompressionRate, which is 0 after a failed parse.
            bool success = int.TryParse(switchSelectedOutputCompressionFactor.Text, out iCompressionRate);
            // JPEG requires at least 1; PNG lossless, JPEG 2000 and unlisted tags allow 0. For
            // example, "0" is rejected for JPEG and accepted for PNG. Unlike
            // getSelectedOutputCompressionType, this line reads SelectedValue without guarding the
            // control or the selection.
            int iLowerLimit = (switchSelectedOutputCompressionType.SelectedValue.ToString() == "mrxsCompressionJpeg" ? 1 : 0);
            int iUpperLimit = 100;

            // As in the TIFF checks, unparsable text is reported directly only while the box is
            // enabled. A disabled box is range-checked with the value 0.
            if (!success && switchSelectedOutputCompressionFactor.IsEnabled == true)
            {
                ColorRed(switchSelectedOutputCompressionFactor);
                groupboxMrxsCompression.IsExpanded = true;
                bHasError = true;
            }
            else if (iCompressionRate > iUpperLimit || iCompressionRate < iLowerLimit)
            {

                ColorRed(switchSelectedOutputCompressionFactor);
                groupboxMrxsCompression.IsExpanded = true;
                bHasError = true;
            }
            else
            {
                ColorDefault(switchSelectedOutputCompressionFactor);
            }

            return bHasError;
        }

        // check the values of the MaxFrameCountPerInstance editbox
        public bool CheckCTDicomMaxFrameCountPerInstanceEditBox()
        {
            int iCTDicomMaxFrameCountPerInstance = 0;

            // The return value has the opposite meaning from the Check…IsError methods: true means
            // valid. The accepted range is 1 to 1000 inclusive. "1000" passes, while "0", "1001"
            // and "abc" turn red.
            if (int.TryParse(switchCTDicomMaxFrameCountPerInstance.Text, out iCTDicomMaxFrameCountPerInstance) &&
                (iCTDicomMaxFrameCountPerInstance >= 1 && iCTDicomMaxFrameCountPerInstance <= 1000)
                )
            {
                ColorDefault(switchCTDicomMaxFrameCountPerInstance);

                return true;
            }
            else
            {
                ColorRed(switchCTDicomMaxFrameCountPerInstance);

                return false;
            }
        }

        // check the values of the dicom frame number
        public bool CheckDicomFrameNumberIsError()
        {
            bool bHasError = false;
            // Frame count validation applies only to DICOM output. Any other output format returns
            // false without touching the field's border.
            if (getOutputFormat() == SlideConverterManagedInterface.SlideFormat.DICOM)
            {
                int iFrames;
                bool success = int.TryParse(getMaxFrameProperty(), out iFrames);
                // Zero and positive integers are accepted; negative numbers and text that does not
                // parse are rejected. The success test inside the parentheses always holds when it
                // is reached, so only iFrames < 0 decides that part.
                if (!success || (success && iFrames < 0))
                {
                    ColorRed(switchDicomMaxFrameNumber);
                    bHasError = true;
                }
                else
                {
                    ColorDefault(switchDicomMaxFrameNumber);
                }
            }

            return bHasError;
        }

        // check the values of the multiresolution pyramid resolution
        public bool CheckResolutionIsError()
        {
            bool bHasError = false;
            double dResolution = 0.0;
            // Parsing uses the current culture and allows surrounding whitespace, a leading or
            // trailing sign, a decimal point, group separators and an exponent. In a culture that
            // uses a comma as its decimal separator, "0,25" parses as 0.25 and "1.000" parses as
            // 1000.
            if (!double.TryParse(getResolutionProperty(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, System.Globalization.CultureInfo.CurrentCulture.NumberFormat, out dResolution))
            {
                groupboxResolution.IsExpanded = true;
                ColorRed(switchResolution);
                bHasError = true;
            }
            else if (dResolution < Settings.Default.MinResolution || dResolution > Settings.Default.MaxResolution)
            {
                // Both bounds come from application settings and are inclusive. Unlike a parse
                // failure, an out-of-range value turns the field red without expanding the group.
                ColorRed(switchResolution);
                bHasError = true;
            }
            else
            {
                ColorDefault(switchResolution);
            }

            return bHasError;
        }

        // Check the correctness of the SlideConverter "Move finished conversion to Folder" settings
        private bool CheckMoveFolderOnFinishedConversionIsError()
        {
            // Returns early only when the radio button is explicitly unchecked. A null state
            // continues into the checks.
            if (radioFinishedMoveInputSlide.IsChecked == false) return false;

            bool bHasError = false;
            // Same path rules as the local output folder, except that existence is not required,
            // because the directory is created below. The empty test again guards the Last()
            // calls.
            if (txtFinishedMoveFolder.Text == string.Empty || (
                                                                 Array.Exists(Path.GetInvalidFileNameChars(), c => c == txtFinishedMoveFolder.Text.Last()) && (!txtFinishedMoveFolder.Text.EndsWith(":\\")) ||
                                                                    (txtFinishedMoveFolder.Text.Last() == '.') ||
                                                                    (!Path.IsPathRooted(txtFinishedMoveFolder.Text))
                                                               )
                )
            {
                ColorRed(txtFinishedMoveFolder);
                bHasError = true;
            }
            else
            {
                ColorDefault(txtFinishedMoveFolder);
            }

            // If there is no error, we try to create the directory if it doesn't exist.
            // I haven't put this to the very first condition with the ||, because it was pretty nested and complex
            if (!bHasError && txtFinishedMoveFolder.Text != string.Empty)
            {
                // Validation creates the missing folder on disk as a side effect. Any exception
                // from CreateDirectory, such as a denied access or an unavailable drive, turns the
                // field red and reports an error instead of propagating.
                if (!Directory.Exists(txtFinishedMoveFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtFinishedMoveFolder.Text);
                        ColorDefault(txtFinishedMoveFolder);
                    }
                    catch (Exception ex)
                    {
                        ColorRed(txtFinishedMoveFolder);
                        bHasError = true;
                    }
                }
            }

            return bHasError;
        }

        // Check the correctness of the SlideConverter "Move warning conversion to Folder" settings
        private bool CheckMoveFolderOnWarningConversionIsError()
        {
            // Same rules and folder creation as the finished-conversion check, applied to the
            // warning-case folder.
            if (radioWarningMoveInputSlide.IsChecked == false) return false;

            bool bHasError = false;
            if (txtWarningMoveFolder.Text == string.Empty || (
                                                                 Array.Exists(Path.GetInvalidFileNameChars(), c => c == txtWarningMoveFolder.Text.Last()) && (!txtWarningMoveFolder.Text.EndsWith(":\\")) ||
                                                                    (txtWarningMoveFolder.Text.Last() == '.') ||
                                                                    (!Path.IsPathRooted(txtWarningMoveFolder.Text))
                                                               )
                )
            {
                ColorRed(txtWarningMoveFolder);
                bHasError = true;
            }
            else
            {
                ColorDefault(txtWarningMoveFolder);
            }

            // If there is no error, we try to create the directory if it doesn't exist.
            // I haven't put this to the very first condition with the ||, because it was pretty nested and complex
            if (!bHasError && txtWarningMoveFolder.Text != string.Empty)
            {
                if (!Directory.Exists(txtWarningMoveFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtWarningMoveFolder.Text);
                        ColorDefault(txtWarningMoveFolder);
                    }
                    catch (Exception ex)
                    {
                        ColorRed(txtWarningMoveFolder);
                        bHasError = true;
                    }
                }
            }

            return bHasError;
        }

        // Check the correctness of the SlideConverter "Move failed conversion to Folder" settings
        private bool CheckMoveFolderOnFailedConversionIsError()
        {
            // Same rules and folder creation as the finished-conversion check, applied to the
            // failed-case folder.
            if (radioFailedMoveInputSlide.IsChecked == false) return false;

            bool bHasError = false;
            if (txtFailedMoveFolder.Text == string.Empty || (
                                                                 Array.Exists(Path.GetInvalidFileNameChars(), c => c == txtFailedMoveFolder.Text.Last()) && (!txtFailedMoveFolder.Text.EndsWith(":\\")) ||
                                                                    (txtFailedMoveFolder.Text.Last() == '.') ||
                                                                    (!Path.IsPathRooted(txtFailedMoveFolder.Text))
                                                               )
                )
            {
                ColorRed(txtFailedMoveFolder);
                bHasError = true;
            }
            else
            {
                ColorDefault(txtFailedMoveFolder);
            }

            // If there is no error, we try to create the directory if it doesn't exist.
            // I haven't put this to the very first condition with the ||, because it was pretty nested and complex
            if (!bHasError && txtFailedMoveFolder.Text != string.Empty)
            {
                if (!Directory.Exists(txtFailedMoveFolder.Text))
                {
                    try
                    {
                        Directory.CreateDirectory(txtFailedMoveFolder.Text);
                        ColorDefault(txtFailedMoveFolder);
                    }
                    catch (Exception ex)
                    {
                        ColorRed(txtFailedMoveFolder);
                        bHasError = true;
                    }
                }
            }

            return bHasError;
        }

        // a complete check for the values of the TextBoxes of CONVERTER User Interface.
        public bool CheckSwitchesIsOK()
        {
            // output folder is error
            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) || (m_eSettingsSource == SettingsSource.DirMonitoringSettings) || (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) || (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) || (m_eSettingsSource == SettingsSource.Command))
            {
                // Checks run in a fixed order and the method returns false at the first failure.
                // Later fields are not re-evaluated, so they keep their previous border color
                // until the earlier error is corrected. The output folder is validated only for
                // these five settings sources.
                if (CheckOutputFolderIsError())
                    return false;
            }

            // tiff compression type is error
            if (groupboxTiffCompression.Visibility == Visibility.Visible)
            {
                // The type is checked before the rate because the rate's allowed range depends on
                // whether the type is JPEG.
                if (CheckTiffCompressionTypeIsError()) return false;
                if (CheckTiffCompressionRateIsError()) return false;
            }

            // tiled tiff compression type is error
            if (groupboxTiledTiffCompression.Visibility == Visibility.Visible)
            {
                // As with plain TIFF, the type is checked first because the rate rules depend on
                // it.
                if (CheckTiledTiffCompressionTypeIsError()) return false;
                if (CheckTiledTiffCompressionRateIsError()) return false;
            }

            // Output Compression Factor is error
            if (groupboxMrxsCompression.Visibility == Visibility.Visible)
            {
                // Validation runs only while the MRXS compression group is visible, so hiding that
                // group also skips this check.
                if (CheckSelectedOutputCompressionFactorIsError()) return false;
            }

            // Dicom CT MaxFrameCountPerInstance
            if (m_eInputFormat == SlideConverterManagedInterface.SlideFormat.MICRO_CT && getOutputFormat() == SlideConverterManagedInterface.SlideFormat.DICOM)
                if (containerCTDicomMaxFrameCountPerInstance.Visibility == Visibility.Visible)
                    if (!CheckCTDicomMaxFrameCountPerInstanceEditBox()) return false;

            // Dicom frame number is error
            if (getOutputFormat() == SlideConverterManagedInterface.SlideFormat.DICOM)
            {
                // CheckDicomFrameNumberIsError repeats the DICOM test internally, so this outer
                // condition only avoids the call.
                if (CheckDicomFrameNumberIsError()) return false;
            }

            // multiresolution resolution is error
            SlideConverterManagedInterface.SlideFormat eInputFormat;
            // Starts from the format chosen in the owning main window, which can be replaced
            // below.
            eInputFormat = getInputFormat();

            // overrinding the value of the inputformat if this is a call from an external app
            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) || (m_eSettingsSource == SettingsSource.DirMonitoringSettings) ||
                (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) || (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX))
                eInputFormat = m_eDefaultFormat;
            else
            {
                // When editing an existing command, the command's own input format is used instead
                // of the main window's selection.
                if (m_bIsEditing)
                    eInputFormat = m_cmdEdit.InputFormat;
            }

            // This check should be performed only generic slides as input (coming from user code ...)
            if ( eInputFormat == SlideConverterManagedInterface.SlideFormat.JPG)
            {
                // The resolution field is validated only for generic image (JPG) input.
                if (CheckResolutionIsError()) return false;
            }

            // move input slide is error, if it is checked to move to an existing folder.
            if ((m_eSettingsSource == SettingsSource.ExternalCallSettings) || (m_eSettingsSource == SettingsSource.ServerLinkSettingsRX) || (m_eSettingsSource == SettingsSource.ServerLinkSettingsDX) || (m_eSettingsSource == SettingsSource.Command))
            {
                // The three move-folder checks run only when all three action containers are
                // visible and enabled. This source list includes Command but not
                // DirMonitoringSettings, unlike the list used for the output folder check.
                if ((containerActionForFinished.Visibility == Visibility.Visible && containerActionForFinished.IsEnabled == true) &&
                    (containerActionForWarning.Visibility == Visibility.Visible && containerActionForWarning.IsEnabled == true) &&
                    (containerActionForFailed.Visibility == Visibility.Visible && containerActionForFailed.IsEnabled == true)
                    )
                {
                    if (CheckMoveFolderOnFinishedConversionIsError()) return false;
                    if (CheckMoveFolderOnWarningConversionIsError()) return false;
                    if (CheckMoveFolderOnFailedConversionIsError()) return false;
                }

            }
            // Reached only when every check that applies has passed.
            return true;
        }

        // utility converting subfunctions for converting inputformat strings to Manager's formats
        public SlideConverterManagedInterface.SlideFormat InputDropdownStringToFormat(string strValue)
        {
            // Any unlisted string returns MRXS, so an unrecognized tag cannot be told apart from
            // "inMrxs".
            switch (strValue)
            {
                case "inMrxs":
                    return SlideConverterManagedInterface.SlideFormat.MRXS;
                case "inDicom":
                    return SlideConverterManagedInterface.SlideFormat.DICOM;
                case "inISyntax":
                    return SlideConverterManagedInterface.SlideFormat.ISYNTAX;
                case "inHamamatsu":
                    return SlideConverterManagedInterface.SlideFormat.NDPI;
                case "inAperio":
                    return SlideConverterManagedInterface.SlideFormat.SVS;
                case "inOmeTiff":
                    return SlideConverterManagedInterface.SlideFormat.OME_TIFF;
                case "inRocheTiff":
                    return SlideConverterManagedInterface.SlideFormat.ROCHE;
                case "inImage":
                    return SlideConverterManagedInterface.SlideFormat.JPG;
                case "inMicroCT":
                    return SlideConverterManagedInterface.SlideFormat.MICRO_CT;
                default:
                    return SlideConverterManagedInterface.SlideFormat.MRXS;
            }
        }

        // utility converting subfunctions for converting outputformat strings to Managers formats
        public SlideConverterManagedInterface.SlideFormat OutputDropdownStringToFormat(string strValue)
        {
            // Any unlisted string also returns MRXS.
            switch (strValue)
            {
                case "outMrxs":
                    return SlideConverterManagedInterface.SlideFormat.MRXS;
                case "outDicom":
                    return SlideConverterManagedInterface.SlideFormat.DICOM;
                case "outTiledTiff":
                    return SlideConverterManagedInterface.SlideFormat.TIFF;
                case "outAperio":
                    return SlideConverterManagedInterface.SlideFormat.SVS;
                case "outRoche":
                    return SlideConverterManagedInterface.SlideFormat.ROCHE;
                case "outAnnotationXML":
                    return SlideConverterManagedInterface.SlideFormat.ANNOTATION_XML;
                default:
                    return SlideConverterManagedInterface.SlideFormat.MRXS;
            }
        }

        // utility converting subfunctions for converting outputformat strings to Managers formats
        public string OutputFormatToDropdownString(SlideConverterManagedInterface.SlideFormat eOutputFormat)
        {
            // This is the inverse of OutputDropdownStringToFormat for the six listed formats. Any
            // other format, such as JPG, becomes "outMrxs", so a round trip turns it into MRXS.
            switch (eOutputFormat)
            {
                case SlideConverterManagedInterface.SlideFormat.MRXS:
                    return "outMrxs";
                case SlideConverterManagedInterface.SlideFormat.DICOM:
                    return "outDicom";
                case SlideConverterManagedInterface.SlideFormat.ROCHE:
                    return "outRoche";
                case SlideConverterManagedInterface.SlideFormat.SVS:
                    return "outAperio";
                case SlideConverterManagedInterface.SlideFormat.TIFF:
                    return "outTiledTiff";
                case SlideConverterManagedInterface.SlideFormat.ANNOTATION_XML:
                    return "outAnnotationXML";
                default:
                    return "outMrxs";
            }
        }

        // setter for Outputformat Propety 
        public void setOutputFormatProperty(SlideConverterManagedInterface.SlideFormat prop)
        {
            // Goes through the string mapping, so a format without a dropdown entry selects the
            // MRXS item.
            switchOutputFormat.SelectedValue = OutputFormatToDropdownString(prop);
        }

        // getter for Inputformat Propety 
        public SlideConverterManagedInterface.SlideFormat getInputFormat()
        {
            // selected from converter mainmenu
            MainWindow pParentToMainWindow = Owner as MainWindow;
            // The `as` cast returns null when Owner is not a MainWindow, and the dereference then
            // throws NullReferenceException. The main window's input combo box also needs a
            // selected value.
            return InputDropdownStringToFormat(pParentToMainWindow.comboboxInputFormat.SelectedValue.ToString());
        }

        // getter for getting the selected output format in switches
        public SlideConverterManagedInterface.SlideFormat getOutputFormat()
        {
            // Needs an item selected in the output format combo box; a null selection throws.
            return OutputDropdownStringToFormat(switchOutputFormat.SelectedValue.ToString());
        }

        // getter for Outputtype property
        public FileType getOutputType()
        {
            // The server checkbox takes precedence, then DICOM, then STOW-RS, and local is the
            // fallback. CheckOutputFolderIsError instead tests the local checkbox first.
            if (chbxServerOutput.IsChecked.GetValueOrDefault())
                return FileType.FT_CC_SERVER;
            else if (chbxDicomServerOutput.IsChecked.GetValueOrDefault())
                return FileType.FT_DICOM_SERVER;
            else if (chbxDicomServerOutputStowRS.IsChecked.GetValueOrDefault())
                return FileType.FT_DICOM_SERVER_STOWRS;
            else
                return FileType.FT_LOCAL;
        }

        // getter for Outputfolder property
        public string getOutputFolder()
        {
            // The folder text goes through CorrectPath when read, while setOutputFolder stores the
            // text unchanged.
            return CorrectPath(txtOutputFolder.Text); 
        }

        // setter for Outputfolder property
        public void setOutputFolder(string folder)
        {
             txtOutputFolder.Text = folder; 
        }

        // setter for Outputserver
        public void setOutputServer(string server)
        {
            txtOutputServer.Text = server;
        }

        // set personal method to set the visible properties of an Expander
        public void setVisible(Expander obj)
        {
             // An Expander is also opened when it is shown. CheckSwitchesIsOK decides which groups
             // to validate by their Visibility, so showing a group turns its checks on.
             obj.IsEnabled = true; 
             obj.IsExpanded = true;
             obj.Visibility = Visibility.Visible;
        }

        // set personal method to set the visible properties of an TextBox
        public void setVisible(TextBox obj)
        {
             obj.IsEnabled = true; 
             obj.Visibility = Visibility.Visible;
        }

        // set personal method to set the visible properties of an Checkbox
        public void setVisible(CheckBox obj)
        {
             obj.IsEnabled = true;
             obj.Visibility = Visibility.Visible;

        }

        // set personal method to set the visible properties of an StackPanel
        public void setVisible(StackPanel obj)
        {
            obj.IsEnabled = true;
            obj.Visibility = Visibility.Visible;
        }

        // set personal method to set the hidden properties of an Expander
        public void setHidden(Expander obj)
        {
             // Collapsed removes the control from layout and the control is also disabled. A
             // collapsed group is skipped by CheckSwitchesIsOK, so hiding it also turns its
             // validation off.
             obj.IsEnabled = false;
             obj.IsExpanded = false;
             obj.Visibility = Visibility.Collapsed; ;

        }

        // set personal method to set the hidden properties of an TextBox
        public void setHidden(TextBox obj)
        {
             obj.IsEnabled = false; 
             obj.Visibility = Visibility.Collapsed; ;
        }

        // set personal method to set the hidden properties of an Checkbox
        public void setHidden(CheckBox obj)
        {
             obj.IsEnabled = false;
             obj.Visibility = Visibility.Collapsed;

        }

        // set personal method to set the hidden properties of an StackPanel
        public void setHidden(StackPanel obj)
        {
            obj.IsEnabled = false;
            obj.Visibility = Visibility.Collapsed;
        }
    }

}
