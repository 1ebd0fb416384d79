using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik;

/// <summary>
/// Every member is a distinct negative value. Write takes imageIndex as a plain int, so a new
/// member must not reuse a value that is already taken.
/// </summary>
public enum specialImageIndex
{
    StandardLocalizerImage = -1,
    LocalizerImage = -2,
    SingleImage = -3,
    AnnotationImage = -4
}

/// <summary>
/// This is the contract shared by IRandomAccessSource and IDirectorySource. Stop and Close are
/// separate members, so interrupting processing and closing the source are two distinct calls.
/// </summary>
public interface ISource
{
    /// <summary>
    ///     Interrupts slide processing.
    /// </summary>
    public void Stop();

    /// <summary>
    ///     Closes the data source.
    /// </summary>
    public void Close();

    /// <summary>
    ///     Retrieves the optical path presentaion in bot main pyramidal layers and Extended Focus layers.
    /// </summary>
    /// <param name="IsExtendedFocus">Specifies the layer type.</param>
    /// <param name="ZoomLevel">Idicates the zoom level in the interested pyramidal layer.</param>
    /// <returns>The list of available optical path from the pyramidal layer of Extended Focus layer.</returns>
    public OpticalPathsCommonData GetOpticalPaths(bool IsExtendedFocus, int ZoomLevel);


    /// <summary>
    ///     Retrieves the sorted Z stack cords (the system of reference is the slide optical path coordinates.
    ///     methodology of retrieval depends on the Z-stack content of slide (e.g Z-stack continues, single frames..).
    /// </summary>
    public double[] GetZStackCoords(int ZoomLevel);

    /// <summary>
    ///     Retrieves the number of Z-stack layers from the main pyramidal layer.
    ///     Methodology of the count depends on the original design of DICOM content of the slide.
    /// </summary>
    public int GetZStackCount(int ZoomLevel);

    /// <summary>
    ///     Returns the power of objective lens used in acquiring a given optical path.
    /// </summary>
    public double GetObjectiveLensPower(int OrdinalNumber);
}

/// <summary>
/// Both tile reads return HasChangedInstance alongside the tile bytes. GetCurrentInstance gives the
/// instance for a layer and zoom level, so a caller can use the flag to know when to ask for it
/// again.
/// </summary>
public interface IRandomAccessSource : ISource
{
    /// <summary>
    ///     Retrieves a compound scaled down overview of the requested pyramidal level
    ///     (of the main pyramidal layer or the Extended Focus layer).
    /// </summary>
    public byte[] GetScanmap(int ZoomLevel, out long Width, out long Height);

    /// <summary>
    ///     Retrieves the exact size of the compound overview.
    /// </summary>
    public bool GetScanmapSizes(int ZoomLevel, out long Width, out long Height);

    /// <summary>
    ///     Determines the color space for the source, particularly used for bright field STAIN based slides to convert the
    ///     color mixture to RGB.
    /// </summary>
    public bool IsUnmixedBrightfield();

    /// <summary>
    ///     Reads a single image tile.
    /// </summary>
    public byte[] ReadEncodedTile(int ZoomLevel, int ZStack, int ScanmapX, int ScanmapY, int Channel,
        out bool HasChangedInstance);

    /// <summary>
    ///     Reads a single image tile from the Extended Focus layer.
    /// </summary>
    public byte[] ReadEncodedTileFromExtendedFocus(int ZoomLevel, int ScanmapX, int ScanmapY, int Channel,
        out bool HasChangedInstance);

    /// <summary>
    ///     Retrieves the WSI instace of any requested pyramidal layer (main or Extended Focus) from any zoom level.
    /// </summary>
    public IDcmDataSet GetCurrentInstance(bool IsExtendedFocus, int ZoomLevel);
}

/// <summary>
/// OpenZoomLevel defaults DoIndex to true. Both preview getters return false when there is no
/// image, so check the result before using any out value.
/// </summary>
public interface IDirectorySource : ISource
{
    /// <summary>
    ///     Returns if the slide has an Extended Focus layer.
    /// </summary>
    public bool IsExtendedFocus();

    /// <summary>
    ///     Retrieves the WSI instace of any requested zoom level only from the Extended Focus layer.
    /// </summary>
    public IDcmDataSet OpenZoomLevel(bool IsExtendedFocus, int ZoomLevel, bool DoIndex = true);

    /// <summary>
    ///     Retrieves a label if any (SAMPLE or SLIDE).
    /// </summary>
    public bool GetLabelImage(out byte[] LabelImage, out WSITransferSyntaxes TransferSyntax, out ushort SamplesPerPixel,
        out ushort BitsStored, out ushort Width, out ushort Height, out string Barcode);

    /// <summary>
    ///     Retrieves the preview if any (OVERVIEW).
    /// </summary>
    public bool GetGeneratedPreviewImage(out byte[] PreviewImage, out WSITransferSyntaxes TransferSyntax,
        out ushort SamplesPerPixel, out ushort BitsStored, out ushort Width, out ushort Height);

    /// <summary>
    ///     Determines the content type of the Z-staq layers of the main pyramidal layers, whether each Z-stack is treated as an
    ///     individual DICOM instance / series or scanned using a Morton code.
    /// </summary>
    /// <returns>
    ///     The Morton scan type attribute (missing or not indicates a pyramidal ID based tile Ids, whereas present
    ///     indicates a single Z dimension coordinates for the tile Ids).
    /// </returns>
    public bool IsIncrementalMortonCode();
}

/// <summary>
/// Write takes defaults of InConcatenationNumber -1 and empty UIDs, and CanOverwrite is false
/// unless the caller passes true. GetSuccessfullySentSOPInstanceUIDs reports on instances already
/// passed to Write.
/// </summary>
public interface ITarget
{
    /// <summary>
    ///     If set to TRUE, all output is dispatched using Explicit VR Encoding except WSI Transfer Syntax UID per DICOM
    ///     standard.
    /// </summary>
    public bool OmitBOT { get; set; }

    /// <summary>
    ///     ITarget interface function that is called after completion of DICOM encoding, it performs encapsulation into a Part
    ///     10 compliant file for Origianl Q levels and can dispatch WSI DICOM to SCP or packaging into Zip folder.
    /// </summary>
    public string Write(IDcmDataSet Data, int imageIndex, string TransferSyntax, string ImageFlavorName = "",
        int InstanceNumber = 0, string InstanceUID = "", int InConcatenationNumber = -1, string ConcatenationUID = "",
        bool CanOverwrite = false);

    /// <summary>
    ///     Interrupts transfer to node.
    /// </summary>
    public void Stop();


    /// <summary>
    ///     ITarget finite function thta returns the UIDs of all instances encoded successfully, used in case of transfer to
    ///     node, that all these instances should be set "Transmitted".
    /// </summary>
    /// <returns>
    ///     The array of the SOP Instances UIS of well-transmitted instances.
    /// </returns>
    public string[] GetSuccessfullySentSOPInstanceUIDs();
}

/// <summary>
/// lastSent is a long, so progress values beyond the int range still fit.
/// </summary>
public delegate void NodeTargetProgressCallback(long lastSent);
