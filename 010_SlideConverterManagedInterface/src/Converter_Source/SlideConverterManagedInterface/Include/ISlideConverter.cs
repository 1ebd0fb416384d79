using System;
using System.Collections.Generic;

namespace SlideConverterManagedInterface
{
	/// <summary>
	/// Annotation types for sending to converter
	/// </summary>
	public enum AnnotationType
	{
		/// <summary>
		/// Polygon.
		/// </summary>
		Polygon = 0,
		/// <summary>
		/// Circle
		/// </summary>
		Circle = 1
	}

	/// <summary>
	/// Interface representing wrappers for SlideConverter interface used by SlideMaster and third party applications
	/// </summary>
	public interface ISlideConverter
	{
		/// <summary>
		/// Switches on/off JPEG encoding. Could work only with **.mrxs outputs.
		/// </summary>
		bool AlwaysJpegInMrxsOutput { set; }
		/// <summary>
		/// If this is set to true then SetIDAndFileNameToRandomValue function is called in cnv library.
		/// </summary>
		bool AnonymizeSlide { set; }
		/// <summary>
		/// Set to true if annotations should be archived.
		/// </summary>
		bool ArchiveAnnotations { set; }
		/// <summary>
		/// This is used to override Slide ID and File Name with barcode value.
		/// </summary>
		string BarcodeValueOverride { set; }
		/// <summary>
		/// Control parameter of image brightness.
		/// </summary>
		double Brightness { set; }
		/// <summary>
		/// Passes connecion id to CNV lib.In case if we do not assign any value connection IF is set to empty string""
		/// </summary>
		string ConnectionID { set; }
		/// <summary>
		/// Control parameter of image contrast.
		/// </summary>
		double Contrast { set; }
		/// <summary>
		/// Tuples are sorted in descending order by issue identifier.
		/// </summary>
		List<Tuple<int, string, object[]>> ConversionIssueMessages { get; }
		/// <summary>
		/// Sets index for specific conversion parameters set.
		/// </summary>
		int ConversionParametersSetIndex { set; }
		/// <summary>
		/// Action to be performed at successfull or unsuccessful conversion.
		/// </summary>
		Action<long, long> ConversionResultAction { set; }
		/// <summary>
		/// Action to be performed at successfull or unsuccessful conversion.
		/// </summary>
		Action<string, long> ConversionResultMessageAction { set; }
		/// <summary>
		/// Action to be performed before pre-caching started.
		/// </summary>
		Action PreCachingStartedAction { set; }
		/// <summary>
		/// Action to be performed if uploading started.
		/// </summary>
		Action UploadingStartedAction { set; }
		/// <summary>
		/// Action to be performed if waiting for response started.
		/// </summary>
		Action WaitingForResponseAction { set; }
		/// <summary>
		/// Action to be performed on conversion start.
		/// </summary>
		Action ConversionStartedAction { set; }
		/// <summary>
		/// Action to be performed on conversion stop.
		/// </summary>
		Action ConversionStoppedAction { set; }
		/// <summary>
		/// Action to be performed on successful conversion.
		/// </summary>
		Action ConversionSuccessfulAction { set; }
		/// <summary>
		/// Determines DICOM source TimeSeries. If not set, then TimeSeries as configured in
		/// 'DICOM_VDI_IO/Source/TimeSeriesFilter' would be used.
		/// </summary>
		int SourceTimeSeriesIndex { set; }
		/// <summary>
		/// If set to true then DICOM export converts also annotations if any exists, into DICOM SR.
		/// </summary>
		bool DicomIsConvertAnnotations { set; }
		/// <summary>
		/// If set to higher than 1 then DICOM export tries to create a multichannel output in grayscale truecolor mode.
		/// All channels mode is required for this functionality, otherwise, standard DICOM export would be performed.
		/// </summary>
		int DicomIsMergedChannels { set; }
		/// <summary>
		/// Use Extended Offset Tables. Extended Offset Tables are mandatory DICOM attributes, but for compatibility
		/// reasons, Basic Offset Tables are used by default. To generate tiles of a size more than 4 GB, Extended Offset
		/// Tables must be used.
		/// </summary>
		bool DicomIsUseExtendedOffsetTable { set; }
		/// <summary>
		/// Last frame number after which the concatenation instance is closed when the Basic Offset Table overflows.
		/// If this value is set to 0, then this functionality does not work.
		/// </summary>
		int DicomLastFrameNumberOnBotOverflow { get; set; }
		/// <summary>
		/// The slide UID used by the last DICOM export.
		/// </summary>
		string DicomLastSlideUID { get; }
		/// <summary>
		/// The study instance UID used by the last DICOM export.
		/// </summary>
		string DicomLastStudyInstanceUID { get; }
		/// <summary>
		/// Sets maximal number of frames per DICOM concatenation instance.
		/// </summary>
		int DicomMaxFrameNumberPerConcatenationInstance { set; }
		/// <summary>
		/// Sets OpticalPathIdentificationIsShared.
		/// </summary>
		bool DicomOpticalPathIdentificationIsShared { set; }
		/// <summary>
		/// True - create artificial Exception to stop converter (for debug purposes), false (default) - do not raise
		/// Exception.
		/// </summary>
		bool DicomPerformHardStop { set; }
		/// <summary>
		/// The connection timeout for DICOM SCP, in seconds.
		/// </summary>
		int DicomConnectionTimeoutInSeconds { set; }
		/// <summary>
		/// Sets pixel size accuracy (number of decimal dijits) for output images.
		/// </summary>
		int DicomPixelSizeAccuracyInDecimalDigits { set; }
		/// <summary>
		/// Sets PlanePositionIsShared.
		/// </summary>
		bool DicomPlanePositionIsShared { set; }
		/// <summary>
		/// Sets the remote AEC parameter.
		/// </summary>
		string DicomScpAec { set; }
		/// <summary>
		/// Sets the remote AET parameter.
		/// </summary>
		string DicomScpAet { set; }
		/// <summary>
		/// Sets the remote target TCP/IP port.
		/// </summary>
		int DicomScpTcpIpPort { set; }
		/// <summary>
		/// Number of simultaneously sent tiles to SCP target.
		/// </summary>
		int DicomSendingThreadLimit { set; }
		/// <summary>
		/// Sets the presentation subformat (ColorEncoding).
		/// </summary>
		int DicomSubformat { set; }
		/// <summary>
		/// Sets the combined DICOM subformat.
		/// </summary>
		int DicomSubformatCombined { set; }
		/// <summary>
		/// Linear memory order of x/y tiles.
		/// </summary>
		int DicomTileOrder { set; }
		/// <summary>
		/// Size of tile pool to put the tiles to before sending.
		/// </summary>
		int DicomTilePoolSize { set; }
		/// <summary>
		/// Use Basic Offset Tables (BOT) to store frame (tile) offsets.
		/// </summary>
		bool DicomUseBasicOffsetTable { set; }
		/// <summary>
		/// Sets XY offset accuracy (number of decimal dijits).
		/// </summary>
		int DicomXYOffsetAccuracyInDecimalDigits { set; }
		/// <summary>
		/// Sets Z offset accuracy (number of decimal dijits).
		/// </summary>
		int DicomZOffsetAccuracyInDecimalDigits { set; }
		/// <summary>
		/// Switch on/off exporting annotations into XML.
		/// </summary>
		bool ExportAnnotationMetadata { set; }
		/// <summary>
		/// For VMU conversion only ZLEVEL = 0 is converted.
		/// </summary>
		bool ExtendedFocusOnly { set; }
		/// <summary>
		/// Control parameter of image gamma.
		/// </summary>
		double Gamma { set; }
		/// <summary>
		/// Set to specific value if the preview image should be generated. See 'DefaultLevel' type for list of available
		/// values.
		/// </summary>
		int GeneratedPreviewImage { set; }
		/// <summary>
		/// Set to false if one dimension of the output image should fit to the client area (default).
		/// Used only if GeneratedPreviewImage is set.
		/// </summary>
		bool GeneratedPreviewImageFillClientArea { set; }
		/// <summary>
		/// Switches on/off generating Mirax specific meta data for subsequent conversions.
		/// </summary>
		bool GenerateMRXSFile { set; }
		/// <summary>
		/// Input COM connection to be converted. Used only with 'SlideHarvester.exe' COM conversion. Should be disposed.
		/// </summary>
		object InputConnection { set; }
		/// <summary>
		/// Input slide to be converted.
		/// </summary>
		object InputSlide { set; }
		/// <summary>
		/// Input slide format.
		/// </summary>
		SlideFormat InputSlideFormat { set; }
		/// <summary>
		/// Input slide path.
		/// </summary>
		string InputSlidePath { set; }
		/// <summary>
		/// The last occured exception.
		/// </summary>
		Exception LastError { get; }
		/// <summary>
		/// Sets maximal number of threads used in multi threaded processing.
		/// </summary>
		int MaxNumberOfThreads { set; }
		/// <summary>
		/// Sets maximal number of transferred annotations in MRXS format. Could be used to anticipate special Mirax limits.
		/// </summary>
		int MaxNumberOfTransferredAnnotations { set; }
		/// <summary>
		/// Action to be performed wait status update.
		/// </summary>
		Action<double, string> MessageAction { set; }
		/// <summary>
		/// Action to be performed wait status update.
		/// Localized variant.
		/// </summary>
		Action<double, string> LocalizedMessageAction { set; }
		/// <summary>
		/// Switches on/off converting done by multiple threads.
		/// </summary>
		bool MultiThreadedProcessing { set; }
		/// <summary>
		/// Switches on autoselecting of zoom level in non-tiled tiff output.
		/// </summary>
		bool NonTiledTiffAutoSelectZoomLevel { set; }
		/// <summary>
		/// Sets non-tiled mode of tiff output.
		/// </summary>
		bool NonTiledTiffOutput { set; }
		/// <summary>
		/// Number of the slide processor threads to be started.
		/// </summary>
		int NumberOfWorkingThreads { set; }
		/// <summary>
		/// Sets compression factor for lossy output formats (0-100), 0 means lossless compression if possible by
		/// encoding.
		/// </summary>
		int OutputCompressionFactor { set; }
		/// <summary>
		/// Sets compression type for output (see COMPRESSDATA for possible values).
		/// </summary>
		int OutputCompressionType { set; }
		/// <summary>
		/// Output COM connection for conversion. Used only with 'SlideHarvester.exe' COM conversion. Should be disposed.
		/// </summary>
		object OutputConnection { set; }
		/// <summary>
		/// Output slide for conversion.
		/// </summary>
		object OutputSlide { set; }
		/// <summary>
		/// Set output slide format.
		/// </summary>
		SlideFormat OutputSlideFormat { set; }
		/// <summary>
		/// Set output slide path.
		/// </summary>
		string OutputSlidePath { set; }
		/// <summary>
		/// Output path for secondary output slide.
		/// </summary>
		string OutputSlidePathSecondary { set; }
		/// <summary>
		/// Output secondary slide for conversion.
		/// </summary>
		object OutputSlideSecondary { set; }
		/// <summary>
		/// Tile height of the output slide.
		/// </summary>
		int OutputTileHeight { set; }
		/// <summary>
		/// Tile width of the output slide.
		/// </summary>
		int OutputTileWidth { set; }
		/// <summary>
		/// The image, which is available just at the end of slide conversion, until new data arrives.
		/// </summary>
		System.Drawing.Bitmap PostConversionThumbnailImage { get; }
		/// <summary>
		/// Switch on/off the retrieval of the interpreted label or macro image after conversion. If set then
		/// PostConversionThumbnailImage contains the item.
		/// </summary>
		bool PostConversionThumbnailImageRetrieval { set; }
		/// <summary>
		/// Action to be performed on progress status update.
		/// </summary>
		Action<double> ProgressAction { set; }
		/// <summary>
		/// Slide, which remnant should be processed after the conversion. It is needed to restore the same ID and the file
		/// name in case when the Barcode value is redeirect from image analysis and not specified in advance.
		/// </summary>
		object RemnantInputSlide { set; }
		/// <summary>
		/// Removes DX slide specific data such as barcode, source images, etc.
		/// </summary>
		bool RemoveDXSpecific { set; }
		/// <summary>
		/// Sets resolution of the first dimension of the images.
		/// </summary>
		double ResolutionX { set; }
		/// <summary>
		/// Sets resolution of the second dimension of the images.
		/// </summary>
		double ResolutionY { set; }
		/// <summary>
		/// Controlling of slide rotation.
		/// </summary>
		int Rotation { set; }
		/// <summary>
		/// Switches on/off slide transfer without conversion.
		/// </summary>
		bool SlideTransferOnly { set; }
		/// <summary>
		/// Sets distribution strategy for distribution of threads among groups.
		/// </summary>
		int ThreadDistributionStrategyAmongGroups { set; }
		/// <summary>
		/// Threading scheduling priority.
		/// </summary>
		int ThreadPriority { set; }
		/// <summary>
		/// Tiff output mode.
		/// </summary>
		int TiffType { set; }
		/// <summary>
		/// Compression mode for tiled tiff output.
		/// </summary>
		int TiledTiffOutputCompressionMode { set; }
		/// <summary>
		/// Which zoom level should be saved in case of tiled tiff output.
		/// </summary>
		int TiledTiffSelectedZoomLevel { set; }
		/// <summary>
		/// Set true if the zero-based index should be used while naming the individual images created during
		/// conversion.
		/// </summary>
		bool TiledTiffUseZeroBasedIndexInNames { set; }
		/// <summary>
		/// Only for 'TILED_TIFF' output type. Controls storing images in true color mode despite source data
		/// type.
		/// </summary>
		bool TiledTiffWriteRGBTiles { set; }
		/// <summary>
		/// Switches on/off the use of enhanced colors in the output.
		/// </summary>
		bool UseEnhancedColors { set; }
		/// <summary>
		/// Sets slicing direction in volume mode.
		/// </summary>
		int VolumeSlicingDirection { set; }
		/// <summary>
		/// Sets binning in volume mode.
		/// </summary>
		int VolumeBinning { set; }
		/// <summary>
		/// Sets Maximum number in frames per DICOM Instance.
		/// Maximum value is 65535
		/// Minimum value is 1
		/// </summary>
		int CTDicomMaxFrameCountPerInstance { set; }
		/// <summary>
		/// Releases resources
		/// </summary>
		void Dispose();
		/// <summary>
		/// Gets parameter value
		/// </summary>
		/// <param name="eParam">Parameter to read</param>
		/// <param name="oValue">Current value</param>
		/// <returns>Succes</returns>
		bool GetParameter(SlideConverter2.wrapper.TDH_CONVERT_PARAMETERS eParam, out object oValue);
		/// <summary>
		/// Resets the instance of the processors, slide and path to slide, etc.
		/// </summary>
		/// <returns>Value indicating success of the process</returns>
		bool Reset();
		/// <summary>
		/// Sets annotations for the converter
		/// </summary>
		/// <param name="eAnnotationType">Type of annotation</param>
		/// <param name="strAnnotationName">Name</param>
		/// <param name="strAnnotationGUID">GUID</param>
		/// <param name="aAnnotationCoords">Coordinates</param>
		/// <returns>Value indicating success of the process</returns>
		bool SetAnnotation(AnnotationType eAnnotationType, string strAnnotationName, string strAnnotationGUID, Int64[] aAnnotationCoords);
		/// <summary>
		/// Update parameter value
		/// </summary>
		/// <param name="eParam">Parameter to update</param>
		/// <param name="oValue">New value</param>
		/// <returns>Succes</returns>
		bool SetParameter(SlideConverter2.wrapper.TDH_CONVERT_PARAMETERS eParam, object oValue);
		/// <summary>
		/// Starts the convertion process
		/// </summary>
		/// <returns>Value indicating success of the process</returns>
		bool Start();
		/// <summary>
		/// Stopps the convertion process
		/// </summary>
		/// <returns>Value indicating success of the process</returns>
		bool Stop();
	}

	/// <summary>
	/// Slide formats which can be used with converter.
	/// </summary>
	public enum SlideFormat
	{
		/// <summary>
		/// Unknown slide format
		/// </summary>
		NOT_IMPLEMENTED = 0x0000,
		/// <summary>
		/// Mirax file format
		/// </summary>
		MRXS = 0x0064,
		/// <summary>
		/// Aperio file format
		/// </summary>
		SVS = 0x00C8,
		/// <summary>
		/// Aperio Imagescope file format
		/// </summary>
		SIS = 0x00C9,
		/// <summary>
		/// Aperio Zip archive
		/// </summary>
		ACI = 0x00CA,
		/// <summary>
		/// Aperio Zip archive, multifocal
		/// </summary>
		AFI = 0x00CB,
		/// <summary>
		/// Hamamatsu file format
		/// </summary>
		NDPI = 0x012C,
		/// <summary>
		/// Hamamatsu vectra file format
		/// </summary>
		VMS = 0x012D,
		/// <summary>
		/// Hamamatsu vectra file format
		/// </summary>
		VMU = 0x012E,
		/// <summary>
		/// Hamamatsu vectra archive format
		/// </summary>
		NDPIS = 0x012F,
		/// <summary>
		/// Simple tiff file
		/// </summary>
		SIMPLE_TIFF = 0x0131,
		/// <summary>
		/// No own implementation
		/// </summary>
		TIFF = 0x0132,
		/// <summary>
		/// Jpeg File
		/// </summary>
		JPG = 0x0133,
		/// <summary>
		/// Single png image
		/// </summary>
		PNG = 0x0134,
		/// <summary>
		/// Single bmp image
		/// </summary>
		BMP = 0x0135,
		/// <summary>
		/// Jpeg2000 file format
		/// </summary>
		JP2 = 0x0136,
		/// <summary>
		/// Jpeg2000 file format using JPT codec
		/// </summary>
		JP2T = 0x0137,
		/// <summary>
		/// Ventana bif file format archive with tiff files
		/// </summary>
		ROCHE = 0x0138,
		/// <summary>
		/// JPEG extended range file format
		/// </summary>
		JPEGXR = 0x0139,
		/// <summary>
		/// OME tif file format
		/// </summary>
		OME_TIFF = 0x013A,
		/// <summary>
		/// Micro CT file format
		/// </summary>
		MICRO_CT = 0x013B,
		/// <summary>
		/// DICOM VL Whole Slide Microscopy Image
		/// </summary>
		DICOM = 0x0190,
		/// <summary>
		/// Annotation XML format
		/// </summary>
		ANNOTATION_XML = 0x01F4,
		/// <summary>
		/// iSyntax file format
		/// </summary>
		ISYNTAX = 0x0258,
		/// <summary>
		/// A folder serving as sparse output container.
		/// </summary>
		FOLDER = 0x03E8
	}
}
