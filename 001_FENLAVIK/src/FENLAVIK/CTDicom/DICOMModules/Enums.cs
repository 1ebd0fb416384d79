namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// Members carry no explicit values, so they are numbered 0 to 5 in declaration order.
    /// Inserting or reordering members changes the number of every later member.
    /// </summary>
    internal enum MeasurementUnits
    {
        /// <summary>
        /// As the zero member, Undefined is what an unassigned field or default(MeasurementUnits)
        /// holds.
        /// </summary>
        Undefined,
        deg,
        one,
        mm,
        um,
        um2
    }

    /// <summary>
    /// Each member's value is the SNOMED CT concept identifier itself, so casting to int gives the
    /// code directly. Editing a value changes the code, not just the label.
    /// </summary>
    public enum CTMRandPETAnatomyImaged
    {
        /// <summary>
        /// Zero matches no listed concept. It is the default for an unset field and can serve as a
        /// "nothing selected" value.
        /// </summary>
        None=0,
        Abdominal_aorta = 7832008,                               // SCT	241 Abdominal aorta
        Adrenal_gland = 23451007,                               // SCT	244 Adrenal gland
        Aortic_arch = 57034009,                               // SCT	245 Aortic arch
        Brain = 12738006,                               // SCT	249 Brain
        Carotid_Artery = 69105007,                               // SCT	253 Carotid Artery
        Cerebellum = 113305005,                               // SCT	256 Cerebellum
        Circle_of_Willis = 11279006,                               // SCT	258 Circle of Willis
        Coronary_artery = 41801008,                               // SCT	259 Coronary artery
        Cranial_venous_system = 128320002,                               // SCT	260 Cranial venous system
        Iliac_and_or_femoral_artery = 299716001,                               // SCT	262 Iliac and or femoral artery
        Kidney = 64033007,                               // SCT	263 Kidney
        Liver = 10200004,                               // SCT	264 Liver
        Parathyroid = 111002,                               // SCT	272 Parathyroid
        Pulmonary_artery = 81040000,                               // SCT	275 Pulmonary artery
        Renal_artery = 2841007,                               // SCT	277 Renal artery
        Spleen = 78961009,                               // SCT	281 Spleen
        Testis = 40689003,                               // SCT	291 Testis
        Thoracic_aorta = 113262008,                               // SCT	292 Thoracic aorta
        Thymus = 9875009,                               // SCT	294 Thymus
        Thyroid = 69748006,                               // SCT	295 Thyroid
        Uterus = 35039007,                               // SCT	299 Uterus
    }
    /// <summary>
    /// Values are SNOMED CT concept identifiers, as in the enum above, so they can be cast to int
    /// and used as codes. Member names are C# identifiers, so spaces and commas in the concept
    /// names become underscores. Some concepts also appear in CTMRandPETAnatomyImaged under a
    /// different member with the same numeric code.
    /// </summary>
    public enum CommonAnatomicRegion
    {
        /// <summary>
        /// Zero is not a concept identifier. It acts as the default and "no region" value. A cast
        /// from a code not listed here still yields an enum value, just without a named member, so
        /// check with Enum.IsDefined before trusting it.
        /// </summary>
        None = 0, 
        Abdomen = 818981001,                               // SCT Abdomen
        Abdomen_and_Pelvis = 818982008,                               // SCT Abdomen and Pelvis
        Acromioclavicular_joint = 85856004,                               // SCT Acromioclavicular joint
        Ankle_joint = 70258002,                               // SCT Ankle joint
        Anus = 53505006,                               // SCT Anus
        Apex_of_Lung = 86598002,                               // SCT Apex of Lung
        Bile_duct = 28273000,                               // SCT Bile duct
        Biliary_tract = 34707002,                               // SCT Biliary tract
        Bladder = 89837001,                               // SCT Bladder
        Bone_of_lower_limb = 72001000,                               // SCT Bone of lower limb
        Bone_of_upper_limb = 371195002,                               // SCT Bone of upper limb
        Breast = 76752008,                               // SCT Breast
        Bronchus = 955009,                               // SCT Bronchus
        Calcaneus = 80144004,                               // SCT Calcaneus
        Cervical_spine = 122494005,                               // SCT Cervical spine
        /// <summary>
        /// Several codes here have ten digits. The underlying type is int, whose maximum is
        /// 2,147,483,647. The largest value, 1,231,522,001 (Pelvis_and_lower_extremities), still
        /// fits. A code above the int maximum would need the enum to be declared with a long
        /// underlying type.
        /// </summary>
        Cervico_thoracic_spine = 1217257000,                               // SCT	Cervicothoracic spine
        Chest = 816094009,                               // SCT Chest
        Chest_and_Abdomen = 416550000,                               // SCT Chest and Abdomen
        Chest_Abdomen_and_Pelvis = 416775004,                               // SCT Chest, Abdomen and Pelvis
        Clavicle = 51299004,                               // SCT Clavicle
        Coccyx = 64688005,                               // SCT Coccyx
        Colon = 71854001,                               // SCT Colon
        Common_bile_duct = 79741001,                               // SCT Common bile duct
        Duodenum = 38848004,                               // SCT Duodenum
        Elbow_joint = 16953009,                               // SCT Elbow joint
        Entire_body = 38266002,                               // SCT Entire body
        Esophagus = 32849002,                               // SCT Esophagus
        Esophagus_stomach_and_duodenum = 110861005,                               // SCT	AaRG 7 - esophagus - stomach and duodenum
        Extremity = 66019005,                               // SCT Extremity
        Eye = 81745001,                               // SCT eye
        Eye_region = 371398005,                               //SCT Eye region
        Facial_bones = 91397008,                               // SCT Facial bones
        Femur = 71341001,                               // SCT Femur
        Fibula = 87342007,                               // SCT Fibula
        Finger = 7569003,                               // SCT Finger
        Foot = 56459004,                               // SCT Foot
        Forearm = 14975008,                               // SCT Forearm
        Gallbladder = 28231008,                               // SCT Gallbladder
        Hand = 85562004,                               // SCT Hand
        Head = 69536005,                               // SCT Head
        Head_and_Neck = 774007,                               // SCT Head and Neck
        Heart = 80891009,                               // SCT Heart
        Hip = 29836001,                               // SCT Hip
        Hip_Joint = 24136001,                               // SCT Hip joint
        Humerus = 85050009,                               // SCT Humerus
        Ileum = 34516001,                               // SCT Ileum
        Ilium = 22356005,                               // SCT Ilium
        Internal_Auditory_Canal = 361078006,                               // SCT Internal Auditory Canal
        Jaw_region = 661005,                               // SCT Jaw region
        Jejunum = 21306003,                               // SCT Jejunum
        Knee = 72696002,                               // SCT Knee
        Large_intestine = 14742008,                               // SCT Large intestine
        Larynx = 4596009,                               // SCT Larynx
        Liver_and_biliary_structure = 303270005,                               // SCT Liver and Biliary structure
        Lower_leg = 30021000,                               // SCT Lower leg
        Lower_limb = 61685007,                               // SCT Lower limb
        Lumbar_spine = 122496007,                               // SCT Lumbar spine
        Lumbo_sacral_spine = 1217253001,                               // SCT	Lumbosacral spine
        Mandible = 91609006,                               // SCT Mandible
        Mastoid_bone = 59066005,                               // SCT Mastoid bone
        Maxilla = 70925003,                               // SCT Maxilla
        Mediastinum = 72410000,                               // SCT Mediastinum
        Muscle_of_lower_limb = 102292000,                               // SCT Muscle of lower limb
        Muscle_of_upper_limb = 30608006,                               // SCT Muscle of upper limb
        Nasal_bone = 74386004,                               // SCT Nasal bone
        Neck = 45048000,                               // SCT Neck
        Neck_and_Chest = 417437006,                               // SCT Neck and Chest
        Neck_Chest_and_Abdomen = 416152001,                               // SCT Neck, Chest, and Abdomen
        Neck_Chest_Abdomen_and_Pelvis = 416319003,                               // SCT Neck, Chest, Abdomen and Pelvis
        Optic_canal = 55024004,                               // SCT Optic canal
        Orbital_structure = 363654007,                               // SCT Orbital Structure
        Pancreas = 15776009,                               // SCT Pancreas
        Pancreatic_duct = 69930009,                               // SCT Pancreatic duct
        Pancreatic_duct_and_bile_duct_systems = 110621006,                               // SCT	Pancreatic duct and bile duct systems
        Paranasal_sinus = 2095001,                               // SCT Paranasal sinus
        Parotid_gland = 45289007,                               // SCT Parotid gland
        Patella = 64234005,                               // SCT Patella
        Pelvis = 816092008,                               // SCT	Pelvis
        /// <summary>
        /// This is the largest value in the enum, which bounds the int range check above.
        /// </summary>
        Pelvis_and_lower_extremities = 1231522001,                               // SCT	Pelvis and lower extremities
        Phantom = 706342009,                               // SCT Phantom
        Prostate = 41216001,                               // SCT Prostate
        Rectum = 34402009,                               // SCT Rectum
        Rib = 113197003,                               // SCT Rib
        Sacro_coccygeal_Spine = 1217254007,                               // SCT	Sacrococcygeal spine
        Sacroiliac_joint = 39723000,                               // SCT Sacroiliac joint
        Sacrum = 54735007,                               // SCT Sacrum
        Scapula = 79601000,                               // SCT Scapula
        Sella_turcica = 42575006,                               // SCT Sella Turcica
        Sesamoid_bones_of_foot = 58742003,                               // SCT Sesamoid bones of foot
        Shoulder = 16982005,                               // SCT Shoulder
        Skull = 89546000,                               // SCT Skull
        Small_intestine = 30315005,                               // SCT Small intestine
        Spine = 421060004,                               // SCT Spine
        Sternoclavicular_joint = 7844006,                               // SCT Sternoclavicular joint
        Sternum = 56873002,                               // SCT Sternum
        Stomach = 69695003,                               // SCT Stomach
        Submandibular_gland = 54019009,                               // SCT Submandibular gland
        Tarsal_joint = 27949001,                               // SCT	Tarsal joint
        Temporomandibular_joint = 53620006,                               // SCT	Temporomandibular joint
        Thigh = 68367000,                               // SCT	Thigh
        Thoracic_spine = 122495006,                               // SCT	Thoracic spine
        Thoraco_lumbar_spine = 1217256009,                               // SCT	Thoracolumbar spine
        Thumb = 76505004,                               // SCT	Thumb
        Toe = 29707007,                               // SCT	Toe
        Trachea = 44567001,                               // SCT	Trachea
        Upper_arm = 40983000,                               // SCT	Upper arm
        Upper_limb = 53120007,                               // SCT	Upper limb
        Upper_urinary_tract = 431491007,                               // SCT	Upper urinary tract
        Ureter = 87953007,                               // SCT Ureter
        Urethra = 13648007,                               // SCT	Urethra
        Uterus_and_fallopian_tubes = 110639002,                               // SCT	Uterus and fallopian tubes
        Vertebral_column_and_cranium = 110517009,                               // SCT	Vertebral column and cranium
        Wrist_joint = 74670003,                               // SCT Wrist joint
        Zygoma = 13881006                                // SCT Zygomatic bone
    }



    /// <summary>
    /// This enum has no zero member, so default(SNOMEDPresentAbsent) and a newly created field are
    /// 0, which is none of Present, Absent or PresenceUndetermined. Always assign one of these
    /// explicitly rather than relying on the default.
    /// </summary>
    public enum SNOMEDPresentAbsent
    {
        /// <summary>
        /// The values are SNOMED CT concept identifiers, so the enum converts directly to and from
        /// the coded value.
        /// </summary>
        Present = 52101004,                               // SCT Present
        Absent = 272519000,                               // SCT Absent
        PresenceUndetermined = 260245000                 // SCT Presence Undetermined
    }

}
