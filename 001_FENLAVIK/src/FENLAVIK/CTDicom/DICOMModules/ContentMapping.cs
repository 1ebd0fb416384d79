/*
 * Provides three static lookup tables that turn enum members for anatomic regions, imaged anatomy
 * and measurement units into coded entries. Each entry is built from a coding-scheme designator
 * string, a code value string and a readable meaning. The static constructor fills all three
 * tables once, before any table property is first read. Callers then look entries up by enum key,
 * and every caller in the process shares the same tables. The designator constants supply the
 * first argument of each entry.
 */
using _fenlaVik.CTDicom.Interfaces;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// 2021-12-09
    /// Encodes and decodes strings for various parts of the DICOM header using various sources given below
    /// https://dicom.innolitics.com/ciods/ct-image
    /// DICOM standard Part3 C.8.15.3.8 Table C.8-120. Acquisition Context Macro Attributes
    /// https://dicom.nema.org/medical/dicom/current/output/chtml/part16/chapter_D.html
    /// </summary>
    static class ContentMapping
    {
        /// <summary>
        /// Coding-scheme designator passed as the first argument of every entry in the anatomic
        /// region and imaged anatomy tables. Under it the code value is digits held as text.
        /// Because it is const, its value is copied into callers at compile time. Reading it
        /// therefore does not run the static constructor or build the tables, and changing the text
        /// requires recompiling every assembly that uses it.
        /// </summary>
        internal const string SCT = "SCT";
        internal const string SRT = "SRT";
        internal const string DCM = "DCM";
        /// <summary>
        /// Designator for every entry of the measurement unit table. Under it the code value is the
        /// unit text itself, such as "mm" or "deg", and unity is written as "1". Code values
        /// therefore cannot be assumed numeric and are kept as strings throughout.
        /// </summary>
        internal const string UCUM = "UCUM";

        /// <summary>
        /// Maps each listed anatomic region to its coded entry. The setter is private, so only the
        /// static constructor assigns the reference, but the list itself stays mutable and shared:
        /// an Add or Remove by any caller changes the result for all later lookups. Reading it with
        /// the indexer throws KeyNotFoundException for an enum member without an entry, while
        /// TryGetValue returns false instead.
        /// </summary>
        static internal System.Collections.Generic.SortedList<CommonAnatomicRegion, CodeSequence> CommonAnatomicRegionTable { get; private set; }
        /// <summary>
        /// Same kind of map for the separate imaged-anatomy enum, which names organs and vessels
        /// rather than body regions. Its keys are a different enum type from the region table, so a
        /// region value cannot be looked up here without an explicit cast.
        /// </summary>
        static internal System.Collections.Generic.SortedList<CTMRandPETAnatomyImaged, CodeSequence> CTMRandPETAnatomyImagedTable { get; private set; }
        /// <summary>
        /// Maps unit enum members to coded unit entries. Example: looking up MeasurementUnits.mm
        /// yields the entry built from UCUM, "mm" and "millimeter". MeasurementUnits.one yields
        /// code "1" with meaning "no units", so a dimensionless value still carries a unit entry.
        /// </summary>
        static internal System.Collections.Generic.SortedList<MeasurementUnits, CodeSequence> MeasurementUnitTable { get; private set; }
        /// <summary>
        /// Runs once per process, triggered by the first access to a table property, and the
        /// runtime ensures no caller sees a half-built table. If it throws, for example because an
        /// entry repeats a key, the type becomes unusable. Every later access then raises
        /// TypeInitializationException instead of the original error.
        /// </summary>
        static ContentMapping()
        {
            // Each brace pair in the initializer is a SortedList.Add call, so a key listed twice
            // throws ArgumentException and aborts the static constructor. The list is kept in
            // order of the enum's underlying values, not the alphabetical order written here, so
            // enumeration follows those numeric values. Combined regions such as Chest_and_Abdomen
            // map to one entry with a single code, not to several entries. Display text comes from
            // the third argument, not the enum name: Chest_Abdomen_and_Pelvis has the meaning
            // "Chest, Abdomen and Pelvis", since commas and hyphens cannot appear in identifiers.
            CommonAnatomicRegionTable = new System.Collections.Generic.SortedList<CommonAnatomicRegion, CodeSequence>()
            {
                { CommonAnatomicRegion.Abdomen, new CodeSequence(SCT, "818981001", "Abdomen")},
                { CommonAnatomicRegion.Abdomen_and_Pelvis, new CodeSequence(SCT, "818982008", "Abdomen and Pelvis")},
                { CommonAnatomicRegion.Acromioclavicular_joint, new CodeSequence(SCT, "85856004", "Acromioclavicular joint")},
                { CommonAnatomicRegion.Ankle_joint, new CodeSequence(SCT, "70258002", "Ankle joint")},
                { CommonAnatomicRegion.Anus, new CodeSequence(SCT, "53505006", "Anus")},
                { CommonAnatomicRegion.Apex_of_Lung, new CodeSequence(SCT, "86598002", "Apex of Lung")},
                { CommonAnatomicRegion.Bile_duct, new CodeSequence(SCT, "28273000", "Bile duct")},
                { CommonAnatomicRegion.Biliary_tract, new CodeSequence(SCT, "34707002", "Biliary tract")},
                { CommonAnatomicRegion.Bladder, new CodeSequence(SCT, "89837001", "Bladder")},
                { CommonAnatomicRegion.Bone_of_lower_limb, new CodeSequence(SCT, "72001000", "Bone of lower limb")},
                { CommonAnatomicRegion.Bone_of_upper_limb, new CodeSequence(SCT, "371195002", "Bone of upper limb")},
                { CommonAnatomicRegion.Breast, new CodeSequence(SCT, "76752008", "Breast")},
                { CommonAnatomicRegion.Bronchus, new CodeSequence(SCT, "955009", "Bronchus")},
                { CommonAnatomicRegion.Calcaneus, new CodeSequence(SCT, "80144004", "Calcaneus")},
                { CommonAnatomicRegion.Cervical_spine, new CodeSequence(SCT, "122494005", "Cervical spine")},
                { CommonAnatomicRegion.Cervico_thoracic_spine, new CodeSequence(SCT, "1217257000", "Cervico-thoracic spine")},
                { CommonAnatomicRegion.Chest, new CodeSequence(SCT, "816094009", "Chest")},
                { CommonAnatomicRegion.Chest_and_Abdomen, new CodeSequence(SCT, "416550000", "Chest and Abdomen")},
                { CommonAnatomicRegion.Chest_Abdomen_and_Pelvis, new CodeSequence(SCT, "416775004", "Chest, Abdomen and Pelvis")},
                { CommonAnatomicRegion.Clavicle, new CodeSequence(SCT, "51299004", "Clavicle")},
                { CommonAnatomicRegion.Coccyx, new CodeSequence(SCT, "64688005", "Coccyx")},
                { CommonAnatomicRegion.Colon, new CodeSequence(SCT, "71854001", "Colon")},
                { CommonAnatomicRegion.Common_bile_duct, new CodeSequence(SCT, "79741001", "Common bile duct")},
                { CommonAnatomicRegion.Duodenum, new CodeSequence(SCT, "38848004", "Duodenum")},
                { CommonAnatomicRegion.Elbow_joint, new CodeSequence(SCT, "16953009", "Elbow joint")},
                { CommonAnatomicRegion.Entire_body, new CodeSequence(SCT, "38266002", "Entire body")},
                { CommonAnatomicRegion.Esophagus, new CodeSequence(SCT, "32849002", "Esophagus")},
                { CommonAnatomicRegion.Esophagus_stomach_and_duodenum, new CodeSequence(SCT, "110861005", "Esophagus, stomach and duodenum")},
                { CommonAnatomicRegion.Extremity, new CodeSequence(SCT, "66019005", "Extremity")},
                { CommonAnatomicRegion.Eye, new CodeSequence(SCT, "81745001", "Eye")},
                { CommonAnatomicRegion.Eye_region, new CodeSequence(SCT, "371398005", "Eye region")},
                { CommonAnatomicRegion.Facial_bones, new CodeSequence(SCT, "91397008", "Facial bones")},
                { CommonAnatomicRegion.Femur, new CodeSequence(SCT, "71341001", "Femur")},
                { CommonAnatomicRegion.Fibula, new CodeSequence(SCT, "87342007", "Fibula")},
                { CommonAnatomicRegion.Finger, new CodeSequence(SCT, "7569003", "Finger")},
                { CommonAnatomicRegion.Foot, new CodeSequence(SCT, "56459004", "Foot")},
                { CommonAnatomicRegion.Forearm, new CodeSequence(SCT, "14975008", "Forearm")},
                { CommonAnatomicRegion.Gallbladder, new CodeSequence(SCT, "28231008", "Gallbladder")},
                { CommonAnatomicRegion.Hand, new CodeSequence(SCT, "85562004", "Hand")},
                { CommonAnatomicRegion.Head, new CodeSequence(SCT, "69536005", "Head")},
                { CommonAnatomicRegion.Head_and_Neck, new CodeSequence(SCT, "774007", "Head and Neck")},
                { CommonAnatomicRegion.Heart, new CodeSequence(SCT, "80891009", "Heart")},
                { CommonAnatomicRegion.Hip, new CodeSequence(SCT, "29836001", "Hip")},
                { CommonAnatomicRegion.Hip_Joint, new CodeSequence(SCT, "24136001", "Hip Joint")},
                { CommonAnatomicRegion.Humerus, new CodeSequence(SCT, "85050009", "Humerus")},
                { CommonAnatomicRegion.Ileum, new CodeSequence(SCT, "34516001", "Ileum")},
                { CommonAnatomicRegion.Ilium, new CodeSequence(SCT, "22356005", "Ilium")},
                { CommonAnatomicRegion.Internal_Auditory_Canal, new CodeSequence(SCT, "361078006", "Internal Auditory Canal")},
                { CommonAnatomicRegion.Jaw_region, new CodeSequence(SCT, "661005", "Jaw region")},
                { CommonAnatomicRegion.Jejunum, new CodeSequence(SCT, "21306003", "Jejunum")},
                { CommonAnatomicRegion.Knee, new CodeSequence(SCT, "72696002", "Knee")},
                { CommonAnatomicRegion.Large_intestine, new CodeSequence(SCT, "14742008", "Large intestine")},
                { CommonAnatomicRegion.Larynx, new CodeSequence(SCT, "4596009", "Larynx")},
                { CommonAnatomicRegion.Liver_and_biliary_structure, new CodeSequence(SCT, "303270005", "Liver and biliary structure")},
                { CommonAnatomicRegion.Lower_leg, new CodeSequence(SCT, "30021000", "Lower leg")},
                { CommonAnatomicRegion.Lower_limb, new CodeSequence(SCT, "61685007", "Lower limb")},
                { CommonAnatomicRegion.Lumbar_spine, new CodeSequence(SCT, "122496007", "Lumbar spine")},
                { CommonAnatomicRegion.Lumbo_sacral_spine, new CodeSequence(SCT, "1217253001", "Lumbo-sacral spine")},
                { CommonAnatomicRegion.Mandible, new CodeSequence(SCT, "91609006", "Mandible")},
                { CommonAnatomicRegion.Mastoid_bone, new CodeSequence(SCT, "59066005", "Mastoid bone")},
                { CommonAnatomicRegion.Maxilla, new CodeSequence(SCT, "70925003", "Maxilla")},
                { CommonAnatomicRegion.Mediastinum, new CodeSequence(SCT, "72410000", "Mediastinum")},
                { CommonAnatomicRegion.Muscle_of_lower_limb, new CodeSequence(SCT, "102292000", "Muscle of lower limb")},
                { CommonAnatomicRegion.Muscle_of_upper_limb, new CodeSequence(SCT, "30608006", "Muscle of upper limb")},
                { CommonAnatomicRegion.Nasal_bone, new CodeSequence(SCT, "74386004", "Nasal bone")},
                { CommonAnatomicRegion.Neck, new CodeSequence(SCT, "45048000", "Neck")},
                { CommonAnatomicRegion.Neck_and_Chest, new CodeSequence(SCT, "417437006", "Neck and Chest")},
                { CommonAnatomicRegion.Neck_Chest_and_Abdomen, new CodeSequence(SCT, "416152001", "Neck, Chest and Abdomen")},
                { CommonAnatomicRegion.Neck_Chest_Abdomen_and_Pelvis, new CodeSequence(SCT, "416319003", "Neck, Chest, Abdomen and Pelvis")},
                { CommonAnatomicRegion.Optic_canal, new CodeSequence(SCT, "55024004", "Optic canal")},
                { CommonAnatomicRegion.Orbital_structure, new CodeSequence(SCT, "363654007", "Orbital structure")},
                { CommonAnatomicRegion.Pancreas, new CodeSequence(SCT, "15776009", "Pancreas")},
                { CommonAnatomicRegion.Pancreatic_duct, new CodeSequence(SCT, "69930009", "Pancreatic duct")},
                { CommonAnatomicRegion.Pancreatic_duct_and_bile_duct_systems, new CodeSequence(SCT, "110621006", "Pancreatic duct and bile duct systems")},
                { CommonAnatomicRegion.Paranasal_sinus, new CodeSequence(SCT, "2095001", "Paranasal sinus")},
                { CommonAnatomicRegion.Parotid_gland, new CodeSequence(SCT, "45289007", "Parotid gland")},
                { CommonAnatomicRegion.Patella, new CodeSequence(SCT, "64234005", "Patella")},
                { CommonAnatomicRegion.Pelvis, new CodeSequence(SCT, "816092008", "Pelvis")},
                { CommonAnatomicRegion.Pelvis_and_lower_extremities, new CodeSequence(SCT, "1231522001", "Pelvis and lower extremities")},
                { CommonAnatomicRegion.Phantom, new CodeSequence(SCT, "706342009", "Phantom")},
                { CommonAnatomicRegion.Prostate, new CodeSequence(SCT, "41216001", "Prostate")},
                { CommonAnatomicRegion.Rectum, new CodeSequence(SCT, "34402009", "Rectum")},
                { CommonAnatomicRegion.Rib, new CodeSequence(SCT, "113197003", "Rib")},
                { CommonAnatomicRegion.Sacro_coccygeal_Spine, new CodeSequence(SCT, "1217254007", "Sacro-coccygeal Spine")},
                { CommonAnatomicRegion.Sacroiliac_joint, new CodeSequence(SCT, "39723000", "Sacroiliac joint")},
                { CommonAnatomicRegion.Sacrum, new CodeSequence(SCT, "54735007", "Sacrum")},
                { CommonAnatomicRegion.Scapula, new CodeSequence(SCT, "79601000", "Scapula")},
                { CommonAnatomicRegion.Sella_turcica, new CodeSequence(SCT, "42575006", "Sella turcica")},
                { CommonAnatomicRegion.Sesamoid_bones_of_foot, new CodeSequence(SCT, "58742003", "Sesamoid bones of foot")},
                { CommonAnatomicRegion.Shoulder, new CodeSequence(SCT, "16982005", "Shoulder")},
                { CommonAnatomicRegion.Skull, new CodeSequence(SCT, "89546000", "Skull")},
                { CommonAnatomicRegion.Small_intestine, new CodeSequence(SCT, "30315005", "Small intestine")},
                { CommonAnatomicRegion.Spine, new CodeSequence(SCT, "421060004", "Spine")},
                { CommonAnatomicRegion.Sternoclavicular_joint, new CodeSequence(SCT, "7844006", "Sternoclavicular joint")},
                { CommonAnatomicRegion.Sternum, new CodeSequence(SCT, "56873002", "Sternum")},
                { CommonAnatomicRegion.Stomach, new CodeSequence(SCT, "69695003", "Stomach")},
                { CommonAnatomicRegion.Submandibular_gland, new CodeSequence(SCT, "54019009", "Submandibular gland")},
                { CommonAnatomicRegion.Tarsal_joint, new CodeSequence(SCT, "27949001", "Tarsal joint")},
                { CommonAnatomicRegion.Temporomandibular_joint, new CodeSequence(SCT, "53620006", "Temporomandibular joint")},
                { CommonAnatomicRegion.Thigh, new CodeSequence(SCT, "68367000", "Thigh")},
                { CommonAnatomicRegion.Thoracic_spine, new CodeSequence(SCT, "122495006", "Thoracic spine")},
                { CommonAnatomicRegion.Thoraco_lumbar_spine, new CodeSequence(SCT, "1217256009", "Thoraco-lumbar spine")},
                { CommonAnatomicRegion.Thumb, new CodeSequence(SCT, "76505004", "Thumb")},
                { CommonAnatomicRegion.Toe, new CodeSequence(SCT, "29707007", "Toe")},
                { CommonAnatomicRegion.Trachea, new CodeSequence(SCT, "44567001", "Trachea")},
                { CommonAnatomicRegion.Upper_arm, new CodeSequence(SCT, "40983000", "Upper arm")},
                { CommonAnatomicRegion.Upper_limb, new CodeSequence(SCT, "53120007", "Upper limb")},
                { CommonAnatomicRegion.Upper_urinary_tract, new CodeSequence(SCT, "431491007", "Upper urinary tract")},
                { CommonAnatomicRegion.Ureter, new CodeSequence(SCT, "87953007", "Ureter")},
                { CommonAnatomicRegion.Urethra, new CodeSequence(SCT, "13648007", "Urethra")},
                { CommonAnatomicRegion.Uterus_and_fallopian_tubes, new CodeSequence(SCT, "110639002", "Uterus and fallopian tubes")},
                { CommonAnatomicRegion.Vertebral_column_and_cranium, new CodeSequence(SCT, "110517009", "Vertebral column and cranium")},
                { CommonAnatomicRegion.Wrist_joint, new CodeSequence(SCT, "74670003", "Wrist joint")},
                { CommonAnatomicRegion.Zygoma, new CodeSequence(SCT, "13881006", "Zygoma")}
            };

            // Built in the same way as the region table and subject to the same duplicate-key and
            // ordering rules. Enum names again differ from the stored meaning where punctuation is
            // needed. Iliac_and_or_femoral_artery is stored as "Iliac and/or femoral artery", so
            // code that writes the meaning must read it from the entry rather than from the enum
            // member's ToString.
            CTMRandPETAnatomyImagedTable = new System.Collections.Generic.SortedList<CTMRandPETAnatomyImaged, CodeSequence>()
            {
                { CTMRandPETAnatomyImaged.Abdominal_aorta, new CodeSequence(SCT, "7832008", "Abdominal aorta")},
                { CTMRandPETAnatomyImaged.Adrenal_gland, new CodeSequence(SCT, "23451007", "Adrenal gland")},
                { CTMRandPETAnatomyImaged.Aortic_arch, new CodeSequence(SCT, "57034009", "Aortic arch")},
                { CTMRandPETAnatomyImaged.Brain, new CodeSequence(SCT, "12738006", "Brain")},
                { CTMRandPETAnatomyImaged.Carotid_Artery, new CodeSequence(SCT, "69105007", "Carotid Artery")},
                { CTMRandPETAnatomyImaged.Cerebellum, new CodeSequence(SCT, "113305005", "Cerebellum")},
                { CTMRandPETAnatomyImaged.Circle_of_Willis, new CodeSequence(SCT, "11279006", "Circle of Willis")},
                { CTMRandPETAnatomyImaged.Coronary_artery, new CodeSequence(SCT, "41801008", "Coronary artery")},
                { CTMRandPETAnatomyImaged.Cranial_venous_system, new CodeSequence(SCT, "128320002", "Cranial venous system")},
                { CTMRandPETAnatomyImaged.Iliac_and_or_femoral_artery, new CodeSequence(SCT, "299716001", "Iliac and/or femoral artery")},
                { CTMRandPETAnatomyImaged.Kidney, new CodeSequence(SCT, "64033007", "Kidney")},
                { CTMRandPETAnatomyImaged.Liver, new CodeSequence(SCT, "10200004", "Liver")},
                { CTMRandPETAnatomyImaged.Parathyroid, new CodeSequence(SCT, "111002", "Parathyroid")},
                { CTMRandPETAnatomyImaged.Pulmonary_artery, new CodeSequence(SCT, "81040000", "Pulmonary artery")},
                { CTMRandPETAnatomyImaged.Renal_artery, new CodeSequence(SCT, "2841007", "Renal artery")},
                { CTMRandPETAnatomyImaged.Spleen, new CodeSequence(SCT, "78961009", "Spleen")},
                { CTMRandPETAnatomyImaged.Testis, new CodeSequence(SCT, "40689003", "Testis")},
                { CTMRandPETAnatomyImaged.Thoracic_aorta, new CodeSequence(SCT, "113262008", "Thoracic aorta")},
                { CTMRandPETAnatomyImaged.Thymus, new CodeSequence(SCT, "9875009", "Thymus")},
                { CTMRandPETAnatomyImaged.Thyroid, new CodeSequence(SCT, "69748006", "Thyroid")},
                { CTMRandPETAnatomyImaged.Uterus, new CodeSequence(SCT, "35039007", "Uterus")}
            };

            // All five entries use UCUM. Code and meaning differ here, for example "um2" and
            // "square micrometer". A caller that needs the unit symbol takes the code value, and a
            // caller that needs readable text takes the meaning.
            MeasurementUnitTable = new System.Collections.Generic.SortedList<MeasurementUnits, CodeSequence>
            {
                { MeasurementUnits.deg, new CodeSequence(UCUM, "deg", "Degree") },
                { MeasurementUnits.one, new CodeSequence(UCUM, "1", "no units") },
                { MeasurementUnits.mm, new CodeSequence(UCUM, "mm", "millimeter") },
                { MeasurementUnits.um, new CodeSequence(UCUM, "um", "micrometer") },
                { MeasurementUnits.um2, new CodeSequence(UCUM, "um2", "square micrometer") }
                
            };
            
        }
    }
}
