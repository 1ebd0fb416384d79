/*
 * Declares the shared enumerations of the _fenlaVik namespace for slide metadata, annotations,
 * specimens, transfer state and coded concepts. Many enums give each member an explicit numeric
 * code, so casting a member to int yields that code, while ToString yields only the member name.
 * Members without explicit values are numbered from zero in declaration order, which ties their
 * integers to that order. Several enum names also occur in the _fenlaVik.CTDicom namespace as
 * separate types.
 */
namespace _fenlaVik;

/// <summary>
/// Has the same members and values as the CTDicom Sex but is a different type; Unknown is 0, so a
/// default-initialised field reads as Unknown.
/// </summary>
public enum Sex
{
    Unknown = 0,
    Male = 1,
    Female = 2,
    Other = 3
}

/// <summary>
/// Undefined is 0 and therefore the default, and ToString returns the member name unchanged, for
/// example "um2".
/// </summary>
internal enum MeasurementUnits
{
    Undefined,
    deg,
    one,
    mm,
    um,
    um2
}

/// <summary>
/// Each member carries a numeric concept code as its value; to write the code use
/// ((int)value).ToString(), since value.ToString() gives Present, Absent or PresenceUndetermined.
/// </summary>
public enum SNOMEDPresentAbsent
{
    Present = 52101004,
    Absent = 272519000,
    PresenceUndetermined = 260245000
}

/// <summary>
/// Numbered 0 to 4 in declaration order, so a new or default-initialised status is toSend.
/// </summary>
public enum TransferStatus
{
    toSend,
    inProgress,
    sentSuccess,
    sentError,
    sentWarning
}

/// <summary>
/// Undefined is 0, so an unset value stays distinguishable from SEPARATE and CONTINUOUS.
/// </summary>
internal enum ContinuitiesofContent
{
    Undefined,
    SEPARATE,
    CONTINUOUS
}

// ANNOTATIONS
public enum GraphicType
{
    /// <summary>
    /// Public counterpart of the internal GraphicTypes below with a different member set, so values
    /// cannot be converted by number: 3 is POLYGON here but POLYLINE there.
    /// </summary>
    Undefined,
    POINT,
    POLYLINE,
    POLYGON,
    ELLIPSE,
    RECTANGLE,
    TMA
}

public enum AnnotationCoordinateTypes
{
    Empty,
    TwoD,
    ThreeD
}

// SPECIMENS
public enum ContainerTypes
{
    /// <summary>
    /// Values are numeric concept codes, so an integer code casts back to its container type; an
    /// integer with no matching member still casts but has no name.
    /// </summary>
    Tissuecassette = 434464009,
    Tissuemicroarraycassette = 434708008,
    Specimenvial = 434746001,
    Microscopeslide = 433466003,
    Specimencontainer = 434711009,
    Electronmicroscopygrid = 434533009,
    Specimenwell = 434822004
}

public enum TypesofLogNotes
{
    /// <summary>
    /// Values are explicit codes rather than positions, so Enum.GetValues returns them sorted by
    /// code, putting PatientStatusorEvent first.
    /// </summary>
    TechNote = 121171,
    NursingNote = 121172,
    PhysicianNote = 121173,
    ProcedureNote = 121174,
    PatientStatusorEvent = 121123
}

internal enum RelationshipTypes
{
    /// <summary>
    /// Undefined is 0 and the others run from 1 to 7 in declaration order; for example,
    /// HASOBSCONTEXT is 2.
    /// </summary>
    Undefined,
    CONTAINS,
    HASOBSCONTEXT,
    HASACQCONTEXT,
    HASCONCEPTMOD,
    HASPROPERTIES,
    INFERREDFROM,
    SELECTEDFROM
}

internal enum ValueTypes
{
    ByRef,
    TEXT,
    CODE,
    NUM,
    DATETIME,
    DATE,
    TIME,
    UIDREF,
    PNAME,
    SCOORD,
    TCOORD,
    COMPOSITE,
    IMAGE,
    WAVEFORM,
    CONTAINER,
    /// <summary>
    /// Undefined and ByRef share the value 0, so Enum.Parse of "Undefined" returns ByRef, either
    /// name compares equal to the other, and ToString of 0 may return either name.
    /// </summary>
    Undefined = ByRef // a by-reference content item has no value type
}

internal enum ImageFlavorTypes
{
    /// <summary>
    /// Internal and separate from the public ImageFlavorTypes of CTDicom; LABEL is 0 and
    /// WHOLE_SLIDE_IMAGE is 6.
    /// </summary>
    LABEL, //Label text
    OVERVIEW,
    THUMBNAIL,
    REGIONLOCALIZER,
    LOCALIZER,
    VOLUME,
    WHOLE_SLIDE_IMAGE
}

public enum ImageOriginTypes
{
    /// <summary>
    /// ORIGINAL is 0, so an unset origin reads as ORIGINAL rather than DERIVED.
    /// </summary>
    ORIGINAL,
    DERIVED
}

public enum MicroscopyIlluminationMethods
{
    /// <summary>
    /// Values are the consecutive codes 111741 to 111749 in declaration order, so any code in that
    /// range casts straight to its member.
    /// </summary>
    TransmissionIllumination = 111741,
    ReflectionIllumination = 111742,
    EpifluorescenceIllumination = 111743,
    BrightfieldIllumination = 111744,
    DarkfieldIllumination = 111745,
    ObliqueIllumination = 111746,
    PhaseContrastIllumination = 111747,
    DifferentialInterferenceContrast = 111748,
    TotalInternalReflectionFluorescence = 111749
}

public enum SNOMEDMicroscopyIlluminatorAndSensorColors
{
    /// <summary>
    /// Values are numeric concept codes; cast a member to int to obtain the code for that colour.
    /// </summary>
    FullSpectrum = 414298005,
    Infrared = 414497003,
    Red = 371240000,
    Green = 371246006,
    Blue = 405738005,
    Ultraviolet = 415770004
}

public enum SetOperations
{
    /// <summary>
    /// Undefined is 0 and the rest run from 1 to 11 in declaration order; for example, OpenParen is
    /// 6 and Reference is 11.
    /// </summary>
    Undefined,
    Union,
    XOr,
    Intersection,
    Subtraction,
    Color,
    OpenParen,
    CloseParen,
    Annotation,
    PlanarAnnotation3D,
    Annotation3D,
    Reference
}

internal enum GraphicTypes
{
    /// <summary>
    /// Internal, with MULTIPOINT and CIRCLE where GraphicType has POLYGON and RECTANGLE, so map
    /// between the two by name, not by number.
    /// </summary>
    Undefined,
    POINT,
    MULTIPOINT,
    POLYLINE,
    CIRCLE,
    ELLIPSE
}

public enum OtherDCMs
{
    /// <summary>
    /// Mixes codes from separate numeric ranges, so neighbouring members are not numerically
    /// adjacent, and Enum.GetValues lists them by value rather than in this order.
    /// </summary>
    Pathology = 111042,
    Opticalfiltertype = 112712,
    Presenceofproperty = 121052,
    ProcedureDescription = 121065,
    ImpressionDescription = 111033,
    RGBRComponent = 110834,
    RGBGComponent = 110835,
    RGBBComponent = 110836,
    Center = 111010,
    TopZLocationofReconstructableVolume = 113895,
    BottomZLocationofReconstructableVolume = 113896,
    Pathlength = 121211,
    Markerplacement = 111123,
    Identifier = 125010,
    ReferencePoint = 122611,
    ImagingMeasurements = 126010
}

public enum OtherSNOMEDs
{
    /// <summary>
    /// Values are numeric concept codes and none is 0, so default(OtherSNOMEDs) is an unnamed value
    /// rather than Unknown.
    /// </summary>
    Extension = 24154002,
    Area = 42798000,
    Diameter = 81827009,
    Perimeter = 131191004,
    Length = 131193001,
    Depth = 131197000,
    Unknown = 261665006,
    Shape = 300842002
}

internal enum SpecimenLocalizations
{
    /// <summary>
    /// Numbered 0 to 8 in declaration order with no Undefined member, so a default value reads as
    /// PositionFrameofReference.
    /// </summary>
    PositionFrameofReference,
    LocationofSpecimenText,
    LocationofSpecimenXoffset,
    LocationofSpecimenYoffset,
    LocationofSpecimenZoffset,
    LocationOfSpecimenImage,
    LocationOfSpecimenComposite,
    VisualMarkingofSpecimen,
    VisualMarkingofSpecimenByStains
}

/// <summary>
/// Each member is a separate bit, so dimensions combine with |: ZCoord | OpticalpathChannel |
/// ZoomLevel is 4 + 32 + 64 = 100, and HasFlag(ZStack) tests bit 8. None is 0, the empty set.
/// </summary>
[Flags]
public enum ExplicitDimensions
{
    None = 0,
    PixelColCoord = 1,
    PixelRowCoord = 2,
    ZCoord = 4,
    ZStack = 8,
    Hamamatsu = 16,
    OpticalpathChannel = 32,
    ZoomLevel = 64
}

public enum SNOMEDSpecimenStains
{
    /// <summary>
    /// NotSpecified takes 0 implicitly and every other member has an explicit numeric code, so an
    /// unset stain reads as NotSpecified, while casting an unlisted code gives a value with no
    /// name.
    /// </summary>
    NotSpecified,
    acid_fast_stain = 406976001,
    acid_phosphatase_stain = 255792001,
    Alberts_stain = 255793006,
    alcian_blue_8GX_stain = 4656000,
    alcian_blue_stain = 406994007,
    alcohol_soluble_nigrosine_stain = 47995002,
    aldehyde_fuchsin_stain = 406981005,
    alizarin_blue_S_stain = 54432009,
    alizarin_cyanine_green_stain = 21951008,
    alizarin_red_S_stain = 65580004,
    alizarin_yellow_GG_stain = 27016007,
    alizarin_yellow_R_stain = 28622002,
    alkaline_phosphatase_stain = 406971006,
    aniline_blue_stain = 406990003,
    auramine_stain = 255794000,
    azo_black_stain = 85066006,
    azocarmine_G_GX_stain = 76048000,
    azophloxin_stain = 35609001,
    azorubin_S_stain = 2159007,
    azure_A_stain = 16836001,
    azure_B_stain = 8926000,
    azure_C_stain = 11069001,
    bauers_chromic_acid_leucofuchsinstain = 406982003,
    benzo_fast_scarlet_stain = 27844007,
    beta_glucuronidase_stain = 255795004,
    biebrich_scarlet_stain = 76605005,
    bismark_brown_R_stain = 44488008,
    bismark_brown_Y_stain = 85190005,
    blue_shade_eosin_stain = 1346008,
    brazilin_stain = 41750006,
    brilliant_cresyl_blue_stain = 8342001,
    brilliant_crocein_stain = 86541009,
    brilliant_orange_stain = 8429000,
    brilliant_yellow_stain = 57753006,
    butyrate_esterase_stain = 406955006,
    carbol_fuchsin_stain = 406978000,
    carmine_stain = 73892005,
    carminic_acid_stain = 432003,
    carmoisine_A_stain = 37575004,
    celestine_blue_B_stain = 38707008,
    chloroacetate_esterase_stain = 255796003,
    chromic_acid_stain = 406986000,
    chromotrope_2R_stain = 85981002,
    chrysoidine_R_stain = 10247008,
    chrysoidine_Y_stain = 16943008,
    cochineal_stain = 91606004,
    colloidal_iron_stain = 406952009,
    Congo_red_stain = 45106005,
    cresyl_echt_violet_stain = 406960005,
    cresyl_violet_stain = 406959000,
    crystal_ponceau_stain = 68459007,
    crystal_violet_stain = 406956007,
    curcumin_stain = 89028002,
    diamond_black_stain = 72572003,
    durazol_red_stain = 11780008,
    erie_garnet_stain = 40076005,
    eriochrome_blue_black_SE_stain = 58631000,
    erythrosin_B_stain = 7434003,
    erythrosin_Y_stain = 5043000,
    Evans_blue_stain = 22931006,
    fast_blue_B_salt_stain = 34700000,
    fast_blue_BB_salt_stain = 91295002,
    fast_blue_RR_salt_stain = 64112001,
    fast_garnet_GBC_salt_stain = 89148006,
    fast_green_FCF_stain = 24167004,
    fast_red_B_salt_stain = 40718007,
    fast_red_ITR_stain = 47486002,
    fast_red_TR_salt_stain = 76633005,
    fast_sulfon_black_F_stain = 88660000,
    fast_violet_B_salt_stain = 72371006,
    fat_red_7B_stain = 76439002,
    Feulgen_reaction_stain = 255797007,
    fields_stain = 255798002,
    Flagellar_stain = 255799005,
    fluorescent_stain = 35352008,
    fouchet_stain = 406980006,
    fuchsin_acid_stain = 60920007,
    fuchsin_basic_stain = 50062004,
    gallocyanine_stain = 8836009,
    giemsa_stain = 373646006,
    gram_stain = 385484003,
    hansel_stain = 406983008,
    hematein_stain = 75956008,
    hematoxylin_stain = 12710003,
    immunofluorescent_stain = 255800009,
    India_ink_stain = 406972004,
    indigo_carmine_stain = 45475000,
    indophenol_from_naphthol_stain = 11727009,
    insoluble_berlin_blue_stain = 47030008,
    janus_green_B_stain = 68263003,
    Jenner_Giemsa_stain = 255801008,
    kenacid_blue_R_stain = 29342009,
    lacmoid_stain = 35724001,
    Leishman_stain = 255802001,
    light_green_SF_stain = 89139001,
    lissamine_fast_red_B_stain = 6701008,
    lissamine_fast_yellow_stain = 25079009,
    lissamine_green_B_stain = 38543004,
    lissamine_rhodamine_stain = 111102009,
    luxol_fast_blue_stain = 406958008,
    malachite_green_stain = 27120008,
    Mallory_bleach_stain = 406953004,
    martius_yellow_stain = 46139004,
    may_Grunwald_giemsa_stain = 255803006,
    meldola_blue_stain = 24516006,
    metanil_yellow_stain = 54791001,
    methyl_blue_stain = 9010006,
    methyl_green_pyronin_stain = 255804000,
    methyl_orange_stain = 42248000,
    methyl_red_stain = 13744001,
    methyl_violet_stain = 406987009,
    methylene_blue_stain = 6725000,
    methylene_violet_stain = 406961009,
    methylene_violet_stain_Bernthsen = 31260003,
    modified_trichrome_stain = 406991004,
    mucicarmine_stain = 406964001,
    myeloperoxidase_stain = 255805004,
    naphthalene_black_12B_stain = 16788000,
    naphthol_green_B_stain = 14958002,
    naphthol_yellow_S_stain = 111101002,
    naphthol_AS_D_chloracetateesterase_stain = 406973009,
    neutral_red_stain = 67956008,
    neutrophil_alkaline_phosphatasestain = 255806003,
    new_fuchsin_stain = 31714001,
    night_blue_stain = 406965000,
    nile_blue_stain = 77073008,
    nitrazine_yellow_stain = 86750008,
    nonspecific_esterase_stain = 255807007,
    nuclear_fast_red_stain = 78869007,
    oil_red_O_stain = 40808006,
    orange_G_stain = 54221006,
    orange_II_stain = 25941002,
    orcein_stain = 406966004,
    page_blue_83_stain = 5442001,
    page_blue_G_90_stain = 2088005,
    patent_blue_V_sodium_salt_stain = 48540004,
    periodic_acid_Schiff_stain = 255808002,
    permethrin_stain = 333111009,
    peroxidase_stain = 406974003,
    phloxin_B_stain = 71957009,
    phosphotungstic_acid_hematoxylinstain = 406967008,
    ponceau_3R_stain = 65730007,
    ponceau_S_stain = 89856006,
    ponceau_xylidine_stain = 70520000,
    pontamine_sky_blue_5BX_stain = 89577003,
    pontamine_sky_blue_6BX_stain = 80305003,
    potassium_hydroxide_stain = 406984002,
    procion_brilliant_blue_MRS_stain = 24900003,
    protargol_S_stain = 406993001,
    Prussian_blue_stain = 255809005,
    quinacrine_fluorescent_stain = 406968003,
    rhodamine_stain = 406977005,
    Romanowsky_stain = 255810000,
    rose_bengal_stain = 82411007,
    rosolic_acid_sodium_salt_stain = 15529003,
    saffron_stain = 38271009,
    safranin_stain = 406988004,
    safranine_O_stain = 1819005,
    silver_nitrate_stain = 406985001,
    silver_stain = 406951002,
    sirius_red_F3B_stain = 51567006,
    solochrome_azurine_BS_stain = 43549000,
    solochrome_black_6B_stain = 11201005,
    solochrome_cyanine_R_stain = 25091000,
    solochrome_dark_blue_stain = 38902009,
    soluble_berlin_blue_stain = 64991008,
    spirit_soluble_aniline_blue_stain = 11645004,
    spirit_soluble_eosin_stain = 83600004,
    spore_stain = 255811001,
    Sudan_stain = 314900004,
    sunset_yellow_FCF_stain = 22968009,
    tartrate_resistant_acid_phosphatase = 406970007,
    tartrazine_stain = 21592006,
    terminal_deoxynucleotidyltransferase_stain = 406975002,
    thioflavine_S_stain = 406995008,
    thioflavine_T_stain = 61068006,
    thionin_stain = 406969006,
    thionine_stain = 12001002,
    titan_yellow_stain = 84217005,
    trichrome_stain = 406989007,
    tropaeolin_O_stain = 35094004,
    tropaeolin_OO_stain = 53511009,
    trypan_blue_stain = 60441008,
    Van_Gieson_stain = 406957003,
    verhoeffs_hematoxylin_stain = 406992006,
    vital_new_red_stain = 20230008,
    water_soluble_aniline_blue_stain = 88625006,
    water_soluble_anthracene_brownstain = 58755002,
    water_soluble_nigrosine_stain = 12119009,
    waxoline_blue_stain = 60739006,
    wayson_stain = 409549005,
    wright_stain = 373682001,
    xylene_cyanol_FF_stain = 55831004,
    Ziehl_Neelsen_stain = 255813003,
    acridine_orange_stain = 29252006,
    acriflavine_stain = 17693003,
    atebrin_FS_stain = 84656005,
    auramine_G_stain = 73251007,
    auramine_O_stain = 81397005,
    coriphosphine_stain = 49687009,
    fluorescein_stain = 85596006,
    fluorexon_stain = 108880002,
    rhodamine_B_stain = 27671009,
    Fluorescein_sodium_stain = 25351006,
    Sudan_black_B_stain = 36572009,
    Sudan_black_stain = 310805002,
    Sudan_blue_stain = 10740006,
    Sudan_II_stain = 12030009,
    Sudan_III_stain = 39777001,
    Sudan_IV_stain = 69133007,
    alkali_blue_5B_4B_stain = 76925007,
    alkali_blue_6B_stain = 63929007,
    chrome_azurol_S_stain = 34128002,
    dibromofluorescein_stain = 17172002,
    ethyl_violet_stain = 65445001,
    methyl_green_stain = 22021002,
    methyl_violet_2B_stain = 15896008,
    methyl_violet_6B_stain = 14544006,
    pyronine_B_stain = 76001002,
    pyronine_G_stain = 43106008,
    toluidine_blue_stain = 29522004,
    victoria_blue_4R_stain = 82682000,
    victoria_blue_B_stain = 22749001,
    water_soluble_eosin_stain = 36879007
}

public enum Errors
{
    /// <summary>
    /// Numbered 0 to 5 in declaration order, so DatasetContentError is the default.
    /// </summary>
    DatasetContentError,
    FileNameSettingsError,
    OpticalPathDataInconsistencyError,
    RedundantDataError,
    DimensionDataInconsistencyError,
    ImageOrientationSlideDataError
}

public enum DerivedPixelTypes
{
    /// <summary>
    /// Has the same members as the CTDicom DerivedPixelTypes but is a separate type; NONE is 0.
    /// </summary>
    NONE,
    RESAMPLED
}

public enum SNOMEDSpecies
{
    /// <summary>
    /// Unknown takes 0 implicitly and the rest have explicit codes, so an unset species reads as
    /// Unknown.
    /// </summary>
    Unknown,
    homosapiens = 30996001,
    Felinespecies = 23826000,
    Equinespecies = 26570006,
    Ovinespecies = 36295001,
    Porcinespecies = 42018006,
    Caprinespecies = 68552000,
    Caninespecies = 69986009,
    Bovinespecies = 79058000
}

public enum FocusMethods
{
    /// <summary>
    /// AUTO is 0 and is therefore the default focus method.
    /// </summary>
    AUTO,
    MANUAL
}
