/*
 * Declares the enumerations shared by the CT DICOM code: sex, image type parts, acquisition and
 * reconstruction settings, rescale and filter kinds, byte counts per pixel and the DICOM value
 * representation codes. Members without an explicit value are numbered from zero in declaration
 * order, so inserting or reordering them changes any integer already stored. Their names, in upper
 * case with underscores, are what ToString returns.
 */
namespace _fenlaVik.CTDicom;

/// <summary>
/// Distinct from the Sex enum of the _fenlaVik namespace, even though the members and values match,
/// so converting between the two needs a cast.
/// </summary>
public enum Sex
{
    Unknown = 0,
    Male = 1,
    Female = 2,
    Other = 3
}


public enum ExtendedDicomTag
{
    GDigitalImageFormatAcquired = 24,
    EDigitalImageFormatAcquired = 4131
}

public enum DerivedPixelTypes
{
    NONE,
    RESAMPLED
}

public enum VolumetricPropertiesType
{
    VOLUME,
    SAMPLED,
    DISTORTED,
    MIXED
}

public enum VolumeBasedCalculationTechniqueTypes
{
    MAX_IP,
    MIN_IP,
    VOLUME_RENDER,
    SURFACE_RENDER,
    MPR,
    CURVED_MPR,
    NONE,
    MIXED
}

public enum PixelPresentationTypes
{
    COLOR,
    MONOCHROME,
    MIXED,
    TRUE_COLOR
}

public enum ImageOriginTypes
{
    ORIGINAL,
    DERIVED
}

public enum ImageFlavorTypes
{
    ANGIO,
    CARDIAC,
    CARDIAC_GATED,
    CARDRESP_GATED,
    DYNAMIC,
    FLUOROSCOPY,
    LOCALIZER,
    MOTION,
    PERFUSION,
    PRE_CONTRAST,
    POST_CONTRAST,
    RESP_GATED,
    REST,
    STATIC,
    STRESS,
    VOLUME,
    NON_PARALLEL,
    PARALLEL,
    WHOLE_BODY
}

// ExposureModulationType
public enum ExposureModulationTypes
{
    NONE
}

// ConvolutionKernelGroup
public enum ConvolutionKernelGroups
{
    BRAIN,
    SOFT_TISSUE,
    LUNG,
    BONE,
    CONSTANT_ANGLE
}

// RescaleType
public enum RescaleTypes
{
    OD,
    HU,
    US,
    MGML,
    Z_EFF,
    ED,
    EDW,
    HU_MOD,
    PCT
}

// AcquisitionType
public enum AcquisitionTypes
{
    SEQUENCED,
    SPIRAL,
    CONSTANT_ANGLE,
    STATIONARY,
    FREE
}

// FilterType
public enum FilterTypes
{
    WEDGE,
    BUTTERFLY,
    MULTIPLE,
    FLAT,
    SHAPED,
    NONE
}

// FilterMaterial
public enum FilterMaterials
{
    MOLYBDENUM,
    ALUMINUM,
    COPPER,
    RHODIUM,
    NIOBIUM,
    EUROPIUM,
    LEAD,
    TANTALUM,
    SILVER,
    TIN
}

// RotationDirection
public enum RotaionDirectionTypes
{
    CW,
    CC
}

// ContentQualification
public enum ContentQualificationTypes
{
    PRODUCT,
    RESEARCH,
    SERVICE
}

// DerivedPixelContrast
public enum DerivedPixelContrast
{
    ADDITION,
    DIVISION,
    MASKED,
    MAXIMUM,
    MEAN,
    MINIMUM,
    MULTIPLICATION,
    RESAMPLED,
    STD_DEVIATION,
    SUBTRACTION,
    NONE,
    QUANTITY,
    MIXED
}

// BytesPerPixel
public enum BytesPerPixel
{
    /// <summary>
    /// Each value equals the byte count it names, so casting to int gives the bytes per pixel; for
    /// example, Triplet gives 3.
    /// </summary>
    SingleByte = 1,
    SingleByte16Bit = 2,
    Triplet = 3
}

public enum FrameLateralityTypes
{
    R,
    L,
    U,
    B
}

public enum ReconstructionAlgorithms
{
    FILTER_BACK_PROJ,
    ITERATIVE
}

public enum VRs
{
    /// <summary>
    /// Each member is a two-letter DICOM value representation code, so Enum.Parse on a VR string
    /// such as "UI" returns the matching member.
    /// </summary>
    AE,
    AS,
    AT,
    CS,
    DA,
    DS,
    DT,
    FL,
    FD,
    IS,
    LO,
    LT,
    OB,
    OD,
    OF,
    OL,
    OV,
    OW,
    PN,
    SH,
    SL,
    SQ,
    SS,
    ST,
    TM,
    UI,
    UL,
    UN,
    UR,
    US,
    UT,
    UV
}
