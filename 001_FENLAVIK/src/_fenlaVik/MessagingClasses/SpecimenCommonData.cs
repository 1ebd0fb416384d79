/*
 * Builds the specimen-related DICOM attributes into the inherited Attributes map: the container
 * identifier, the two empty container sequences and the Specimen Description Sequence. The
 * constructor picks one of two paths. With empty XML it generates identifiers from a barcode or
 * from the current time. Otherwise it parses an XML data-set and copies container, specimen and
 * preparation-step content into nested keyword dictionaries. Identifier strings pass through
 * ReduceLOStringWithWM1, which strips backslashes and replaces anything longer than 64 characters
 * with a prefixed MD5 hex digest. A separate array-driven path, SetSpecimenModuleAttrs, sizes the
 * sequence by the longest input array, validates it in CheckIntegrity, then writes the container
 * data and one localized item per specimen.
 */
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace _fenlaVik
{
    /// <summary>
    /// This class contains the specimen description sequence whos one item is mendatory per file in Dicom
    /// </summary>
    public class SpecimenCommonData : DicomAttributes
    {
        /// <summary>
        /// Identifier stored by SetSpecimenDescriptionSequence for any specimen whose entry in
        /// SpecimenIdentifiers is missing, null or empty.
        /// </summary>
        public const string c_DefaultPISID = "";
        #region private methods
        /// <summary>
        /// Used when the constructor gets no XML: builds the container and exactly one specimen
        /// item. Both identifiers come from BarCode when it is non-empty and from the current local
        /// time otherwise. BarCode must not be null, since its Length is read.
        /// </summary>
        void SetSpecimenWithGeneratedValues(string BarCode)
        {
            // The format gives 14 digits, from year down to seconds, so two calls made within the
            // same second produce identical default identifiers.
            string CurrentTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            // One empty list instance is stored under all four empty-sequence keys below, so they
            // share the same object; an item added through one key would show up under the others.
            List<IDictionary<Keyword, Object>> AttrsList = new List<IDictionary<Keyword, Object>>();
            List<IDictionary<Keyword, Object>> SpecimenItemList = new List<IDictionary<Keyword, Object>>();

            // SortedList keeps the item's attributes ordered by Keyword.
            SortedList<Keyword, Object> SpecimenIdentifierItem = new SortedList<Keyword, object>();
            // A barcode of "AB\CD" becomes "ABCD" for both identifiers. One still over 64
            // characters after backslash removal becomes its prefix plus a 32-character digest,
            // with a different prefix for the container and for the specimen.
            if (BarCode.Length > 0)
            {
                Attributes[Keyword.ContainerIdentifier] = ReduceLOStringWithWM1(BarCode, "MD5ContainerIdentifier="); ;
                SpecimenIdentifierItem.Add(Keyword.SpecimenIdentifier, ReduceLOStringWithWM1(BarCode, "MD5SpecimenIdentifier="));
            }
            else
            {
                // The container gets "Unknown_" followed by the 14-digit stamp; the specimen gets
                // an extra "_0", so the two identifiers differ.
                Attributes[Keyword.ContainerIdentifier] = "Unknown_" + CurrentTimeStamp;
                SpecimenIdentifierItem.Add(Keyword.SpecimenIdentifier, "Unknown_0_" + CurrentTimeStamp);
            }
            Attributes.Add(Keyword.IssuerOfTheContainerIdentifierSequence, AttrsList);
            Attributes.Add(Keyword.ContainerTypeCodeSequence, AttrsList);
            // On this path the UID is always the one returned by TypeHelper.GetNewDicomUID, since
            // there is no input to take it from.
            SpecimenIdentifierItem.Add(Keyword.SpecimenUID, TypeHelper.GetNewDicomUID());
            SpecimenIdentifierItem.Add(Keyword.IssuerOfTheSpecimenIdentifierSequence, AttrsList);
            SpecimenIdentifierItem.Add(Keyword.SpecimenPreparationSequence, AttrsList);
            // The Specimen Description Sequence holds exactly one item on this path.
            SpecimenItemList.Add(SpecimenIdentifierItem);
            Attributes.Add(Keyword.SpecimenDescriptionSequence, SpecimenItemList);
        }

        /// <summary>
        /// Parses XmlData as a data-set of named element and sequence nodes and copies the
        /// container identifier, every specimen item and its preparation steps into Attributes.
        /// Empty or missing identifiers and UIDs raise XmlContentException with a specific error
        /// code. Nodes dereferenced directly below must be present in the XML.
        /// </summary>
        void SetSpecimenFromXml(string XmlData, string BarCode)
        {
            // Only used when the XML has no ContainerIdentifier element.
            string CurrentTimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            // A single empty list is stored under both container sequences and under each
            // specimen's issuer sequence, so the same instance appears under every one of those
            // keys.
            List<IDictionary<Keyword, Object>> EmptyAttrsList = new List<IDictionary<Keyword, Object>>();

            #region Container Module
            XmlDocument xDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the document are not
            // fetched during loading.
            xDoc.XmlResolver = null;
            // Malformed XML throws XmlException here, before any attribute is written.
            xDoc.LoadXml(XmlData);
            // The path is absolute, so the element must sit directly under /file-format/data-set;
            // a ContainerIdentifier nested anywhere else is not found.
            XmlNode MainNode = xDoc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='ContainerIdentifier']");
            // There are three cases: present with text (reduced and stored), present but empty
            // (error), and absent (timestamp default). A supplied-but-blank identifier is
            // therefore rejected, while an omitted one is tolerated.
            if (MainNode != null && MainNode.InnerText.ToString().Length > 0)
            {
                Attributes[Keyword.ContainerIdentifier] = ReduceLOStringWithWM1(MainNode.InnerText.ToString(), "MD5ContainerIdentifier=");
            }
            else if (MainNode != null && MainNode.InnerText.ToString().Length == 0)
            {
                // The error code lets callers tell an empty container identifier apart from the
                // empty specimen identifier and UID errors below.
                throw new XmlContentException("Error: Patient data validation - Container identifier cannot be empty.", null, XmlContentException.E_CNV_ERROR_DCM_EMPTY_CONTAINER_ID);
            }
            else
            {
                Attributes[Keyword.ContainerIdentifier] = "Unknown_" + CurrentTimeStamp;
            }
            Attributes.Add(Keyword.IssuerOfTheContainerIdentifierSequence, EmptyAttrsList);
            Attributes.Add(Keyword.ContainerTypeCodeSequence, EmptyAttrsList);
            #endregion

            #region Specimen Description Module
            // Zero matching items is accepted and yields an empty SpecimenDescriptionSequence.
            XmlNodeList SpecimenItemsList = xDoc.DocumentElement.SelectNodes("/file-format/data-set/sequence[@name='SpecimenDescriptionSequence']/item");
            List<IDictionary<Keyword, Object>> SpecifiedSpecimenItemList = new List<IDictionary<Keyword, object>>();
            foreach (XmlNode Specimen in SpecimenItemsList)
            {
                SortedList<Keyword, Object> SpecimenItem = new SortedList<Keyword, object>();

                // The path is relative, so the search covers only this item's children.
                MainNode = Specimen.SelectSingleNode("element[@name='SpecimenIdentifier']");
                // Unlike the container identifier, a missing and an empty specimen identifier are
                // both rejected.
                if (MainNode != null && MainNode.InnerText.Length > 0)
                {
                    SpecimenItem.Add(Keyword.SpecimenIdentifier, ReduceLOStringWithWM1(MainNode.InnerText.ToString(), "MD5SpecimenIdentifier="));
                }
                else
                {
                    throw new XmlContentException("Error: Patient data validation - Specimen identifier cannot be empty.", null, XmlContentException.E_CNV_ERROR_DCM_EMPTY_SPECIMEN_ID);
                }
                MainNode = Specimen.SelectSingleNode("element[@name='SpecimenUID']");
                if (MainNode != null && MainNode.InnerText.Length > 0)
                { 
                    // The UID is copied verbatim: it is neither reduced nor generated.
                    SpecimenItem.Add(Keyword.SpecimenUID, MainNode.InnerText.ToString());
                }
                else
                {
                    throw new XmlContentException("Error: Patient data validation - Specimen UID cannot be empty.", null, XmlContentException.E_CNV_ERROR_DCM_EMPTY_SPECIMEN_UID);
                }
                SpecimenItem.Add(Keyword.IssuerOfTheSpecimenIdentifierSequence, EmptyAttrsList);

                #region Specimen Preparation Module
                // Each item of the XML SpecimenPreparationSequence becomes one step dictionary,
                // holding only its content item sequence.
                XmlNodeList SpecimenPreparationSequenceList = Specimen.SelectNodes("sequence[@name='SpecimenPreparationSequence']/item");
                List<IDictionary<Keyword, Object>> SpecimenPreparationSeqList = new List<IDictionary<Keyword, object>>();
                foreach (XmlNode PreparationStepItem in SpecimenPreparationSequenceList)
                {
                    SortedList<Keyword, Object> PreperationStepItem = new SortedList<Keyword, object>();
                    XmlNodeList ItemsFromStepItem = PreparationStepItem.SelectNodes("sequence[@name='SpecimenPreparationStepContentItemSequence']/item");
                    List<IDictionary<Keyword, Object>> StepContentItemSequence = new List<IDictionary<Keyword, object>>();
                    // Each content item becomes a Content Item Macro dataset; the value type
                    // decides which child element holds the value.
                    foreach (XmlNode StepContentItemNode in ItemsFromStepItem) 
                    {
                        // Placeholder value; every branch that does not throw overwrites it.
                        ValueTypes T = ValueTypes.ByRef;
                        string Value = "";
                        CodeSequence CV = null;

                        // ValueType is dereferenced without a check, so each content item must
                        // carry this element.
                        MainNode = StepContentItemNode.SelectSingleNode("element[@name='ValueType']");
                        // Matching is exact and case-sensitive: "date" falls to default and throws
                        // ArgumentException.
                        switch (MainNode.InnerText)
                        {
                            case ("DATE"):
                                T = ValueTypes.DATE;
                                Value = StepContentItemNode.SelectSingleNode("element[@name='Date']").InnerText.ToString();
                                break;
                            case ("TIME"):
                                T = ValueTypes.TIME;
                                Value = StepContentItemNode.SelectSingleNode("element[@name='Time']").InnerText.ToString();
                                break;
                            case ("DATETIME"):
                                T = ValueTypes.DATETIME;
                                Value = StepContentItemNode.SelectSingleNode("element[@name='DateTime']").InnerText.ToString();
                                break;
                            case ("PNAME"):
                                T = ValueTypes.PNAME;
                                Value = StepContentItemNode.SelectSingleNode("element[@name='PersonName']").InnerText.ToString();
                                break;
                            case ("UIDREF"):
                                T = ValueTypes.UIDREF;
                                Value = StepContentItemNode.SelectSingleNode("element[@name='UID']").InnerText.ToString();
                                break;
                            case ("TEXT"):
                                T = ValueTypes.TEXT;
                                Value = StepContentItemNode.SelectSingleNode("element[@name='TextValue']").InnerText.ToString();
                                break;
                            case ("CODE"):
                                T = ValueTypes.CODE;
                                // The coded value comes from the first item of
                                // ConceptCodeSequence, and all three child elements must be
                                // present. The arguments are passed in the order designator,
                                // value, meaning.
                                CV = new CodeSequence(StepContentItemNode.SelectSingleNode("sequence[@name='ConceptCodeSequence']/item/element[@name='CodingSchemeDesignator']").InnerText.ToString(),
                                                      StepContentItemNode.SelectSingleNode("sequence[@name='ConceptCodeSequence']/item/element[@name='CodeValue']").InnerText.ToString(),
                                                      StepContentItemNode.SelectSingleNode("sequence[@name='ConceptCodeSequence']/item/element[@name='CodeMeaning']").InnerText.ToString());
                                break;
                            case ("NUMERIC"):
                                // These four value types are recognized but rejected; one such
                                // content item aborts the whole parse.
                                throw new NotImplementedException(
                                    "NUMERIC is not supported Value Type (0040,A040)!!");
                            case ("COMPOSITE"):
                                throw new NotImplementedException(
                                    "COMPOSITE is not supported Value Type (0040,A040)!!");
                            case ("IMAGE"):
                                throw new NotImplementedException(
                                    "IMAGE is not supported Value Type (0040,A040)!!");
                            case ("WAVEFORM"):
                                throw new NotImplementedException(
                                    "WAVEFORM is not supported Value Type (0040,A040)!");
                                default:
                                throw new ArgumentException(
                                    "Invalid Content Item Macro Attributes Value Type (0040,A040)!");
                        }
                        // The concept name triple is required for every value type and is passed
                        // in the order designator, value, meaning, matching the CodeSequence order
                        // above.
                        MainNode = StepContentItemNode.SelectSingleNode("sequence[@name='ConceptNameCodeSequence']/item/element[@name='CodeValue']");
                        string ConceptNameCV = MainNode.InnerText.ToString();
                        MainNode = StepContentItemNode.SelectSingleNode("sequence[@name='ConceptNameCodeSequence']/item/element[@name='CodingSchemeDesignator']");
                        string ConceptNameCSD = MainNode.InnerText.ToString();
                        MainNode = StepContentItemNode.SelectSingleNode("sequence[@name='ConceptNameCodeSequence']/item/element[@name='CodeMeaning']");
                        string ConceptNameCM = MainNode.InnerText.ToString();
                        IDictionary<Keyword, Object> ItemAttr;
                        // CODE needs the CodeSequence-typed macro; every other type carries its
                        // value as a string. Units, relationship and continuity are left Undefined
                        // in both cases.
                        if (T == ValueTypes.CODE)
                        {
                            ItemAttr = ContentItemMacro<CodeSequence>.CreateDataset(new ContentCodeSequence(ConceptNameCSD, ConceptNameCV, ConceptNameCM, ValueTypes.CODE), CV,
                                                                                    MeasurementUnits.Undefined, RelationshipTypes.Undefined, ContinuitiesofContent.Undefined, null);
                        }
                        else
                        {
                            ItemAttr = ContentItemMacro<String>.CreateDataset(new ContentCodeSequence(ConceptNameCSD, ConceptNameCV, ConceptNameCM, T), Value,
                                                                              MeasurementUnits.Undefined, RelationshipTypes.Undefined, ContinuitiesofContent.Undefined, null);
                        }

                        StepContentItemSequence.Add(ItemAttr);
                    }
                    // A step with no content items still gets an empty list under this key.
                    PreperationStepItem.Add(Keyword.SpecimenPreparationStepContentItemSequence, StepContentItemSequence);
                    SpecimenPreparationSeqList.Add(PreperationStepItem);
                }
                SpecimenItem.Add(Keyword.SpecimenPreparationSequence, SpecimenPreparationSeqList);
                #endregion

                SpecifiedSpecimenItemList.Add(SpecimenItem);
            }
            // The sequence is added only after all specimens parse. An exception in any item
            // leaves it unwritten, while the container attributes above are already in Attributes.
            Attributes.Add(Keyword.SpecimenDescriptionSequence, SpecifiedSpecimenItemList);
            #endregion


        }
        #endregion

        /// <summary>
        /// Returns the lowercase hexadecimal MD5 of the string's UTF-8 bytes. The 16 hash bytes
        /// become 32 characters, two per byte with any leading zero kept: byte 0x0A gives "0a".
        /// </summary>
        public static string MD5(string s)
        {
            using (var provider = System.Security.Cryptography.MD5.Create())
            {
                StringBuilder builder = new StringBuilder();

                foreach (byte b in provider.ComputeHash(Encoding.UTF8.GetBytes(s)))
                    builder.Append(b.ToString("x2").ToLower());

                return builder.ToString();
            }
        }

        /// <summary>
        /// Makes a value fit a single-valued DICOM LO element. Backslash, the DICOM value
        /// separator, is removed first; anything still longer than 64 characters is then replaced
        /// by extraText plus the MD5 digest. s must not be null.
        /// </summary>
        public static string ReduceLOStringWithWM1(string s, string extraText = "")
        {
            if (s.Contains("\\"))
            {
                // Splitting on '\\' and concatenating the pieces deletes every backslash: "A\B\C"
                // becomes "ABC".
                s = String.Concat(s.Split('\\'));
            }
            // Length is measured after removal, so 65 characters containing one backslash become
            // 64 and are kept as they are. The hash is taken of the backslash-free string, so
            // inputs differing only in backslashes give the same digest.
            if (s.Length > 64)
            {
                // With "MD5SpecimenIdentifier=" (22 characters) the result is 54 characters long,
                // and with "MD5ContainerIdentifier=" it is 55; both fit within 64.
                s = extraText + MD5(s);
            }
            return s;
        }

        /// <summary>
        /// This function will check integrity of the given parameters and if everyting is right it will set the attributes in the object
        /// </summary>
        /// <param name="ContainerIdentifier">This is set to the Attribute 'Container Identifier'</param>
        /// <param name="SpecimenIdentifiers">This is mendatory part of the Attribute: 'Specimen Description Sequence'</param>
        /// <param name="LocationOfSpecimenXoffsets">This is set to the Attribute: 'Localized Content Item''s Xoffset'</param>
        /// <param name="LocationOfSpecimenYoffsets">This is set to the Attribute: 'Localized Content Item''s Yoffset'</param>
        /// <param name="VisualMarkingOfSpecimensByStains">This is set to the Attribute: 'Localized Content Item''s Code sequence'</param>
        /// <param name="VisualMarkingOfSpecimens">This is set to the Attribute: 'Localized Content Item''s Text'</param>
        /// <param name="SpecimenUIDs">This is set to the Attribute: 'Specimen UID'</param>
        /// <param name="PositionFrameOfReferences">This is set to the Attribute: 'Localized Content Item''s Text'</param>
        /// <param name="LocationOfSpecimens">This is set to the Attribute: 'Unformatted Text Value'</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.NotImplementedException"></exception>
        private void SetSpecimenModuleAttrs(string ContainerIdentifier, string[] SpecimenIdentifiers, float[] LocationOfSpecimenXoffsets = null, float[] LocationOfSpecimenYoffsets = null, SNOMEDSpecimenStains[] VisualMarkingOfSpecimensByStains = null,
                                            string[] VisualMarkingOfSpecimens = null, string[] SpecimenUIDs = null, string[] PositionFrameOfReferences = null, string[] LocationOfSpecimens = null)
        {
            // The count is the longest of the non-null arrays, so shorter arrays leave later
            // specimens without those values.
            int specifiedSpecimenNumber = GetSpecifiedNumber(
                                                            SpecimenIdentifiers, 
                                                            LocationOfSpecimenXoffsets, 
                                                            LocationOfSpecimenYoffsets, 
                                                            VisualMarkingOfSpecimensByStains,
                                                            VisualMarkingOfSpecimens, 
                                                            SpecimenUIDs, 
                                                            PositionFrameOfReferences, 
                                                            LocationOfSpecimens
                                                            );
            // Runs before anything is written, so a validation exception leaves Attributes
            // untouched. It also reduces SpecimenIdentifiers in place, which is why the
            // identifiers reach SetSpecimenDescriptionSequence already shortened. The caller's
            // array is modified by this step.
            CheckIntegrity(specifiedSpecimenNumber, SpecimenIdentifiers, LocationOfSpecimenXoffsets, LocationOfSpecimenYoffsets, VisualMarkingOfSpecimensByStains, VisualMarkingOfSpecimens, LocationOfSpecimens);
            SetContainerData(ContainerIdentifier);
            SetSpecimenDescriptionSequence(specifiedSpecimenNumber, SpecimenIdentifiers, LocationOfSpecimenXoffsets, LocationOfSpecimenYoffsets, VisualMarkingOfSpecimensByStains, VisualMarkingOfSpecimens, SpecimenUIDs, PositionFrameOfReferences, LocationOfSpecimens);
        }

        /// <summary>
        /// Stores the reduced container identifier, then the two empty container sequences.
        /// </summary>
        void SetContainerData(string ContainerIdentifier)
        {
            Attributes.Add(Keyword.ContainerIdentifier, ReduceLOStringWithWM1(ContainerIdentifier, "MD5ContainerIdentifier="));
            SetContainerEmptySequences();
        }

        void SetContainerEmptySequences()
        {
            // Both keys receive this same empty list instance.
            List<IDictionary<Keyword, Object>> AttrsList = new List<IDictionary<Keyword, Object>>();
            Attributes.Add(Keyword.IssuerOfTheContainerIdentifierSequence, AttrsList);
            Attributes.Add(Keyword.ContainerTypeCodeSequence, AttrsList);
        }

        /// <summary>
        /// Builds one item per index from 0 to count-1, filling it from each array that has an
        /// entry at that index; any array may be null or shorter than count. Localization content
        /// items are added in a fixed order: position frame of reference, location text, X offset,
        /// Y offset, stain code, visual marking text.
        /// </summary>
        void SetSpecimenDescriptionSequence(int specifiedSpecimenNumber, string[] SpecimenIdentifiers, float[] LocationOfSpecimenXoffsets, float[] LocationOfSpecimenYoffsets, SNOMEDSpecimenStains[] VisualMarkingOfSpecimensByStains = null,
                                             string[] VisualMarkingOfSpecimens = null, string[] SpecimenUIDs = null, string[] PositionFrameOfReferences = null, string[] LocationOfSpecimens = null)
        {
            List<IDictionary<Keyword, Object>> SpecimenDescriptionSequence = new List<IDictionary<Keyword, Object>>();
            for (int i = 0; i < specifiedSpecimenNumber; i++)
            {
                SortedList<Keyword, Object> SpecimenItemSeq = new SortedList<Keyword, Object>();
                SetSpecimenEmptySequencesIn(SpecimenItemSeq);
                // A missing, null or empty identifier falls back to c_DefaultPISID.
                string SpecimenID = (SpecimenIdentifiers == null || i > SpecimenIdentifiers.Length - 1 || string.IsNullOrEmpty(SpecimenIdentifiers[i]))
                                                         ? c_DefaultPISID
                                                         : SpecimenIdentifiers[i];
                SpecimenItemSeq.Add(Keyword.SpecimenIdentifier, SpecimenID);

                // A missing or empty UID is replaced with one from TypeHelper.GetNewDicomUID, so
                // every item carries a UID.
                string UID = (SpecimenUIDs == null || i > SpecimenUIDs.Length - 1 || string.IsNullOrEmpty(SpecimenUIDs[i]))
                                                   ? TypeHelper.GetNewDicomUID()
                                                   : SpecimenUIDs[i];
                SpecimenItemSeq.Add(Keyword.SpecimenUID, UID);

                List<IDictionary<Keyword, Object>> SpecimenPreparationStepContentItemSquence = new List<IDictionary<Keyword, Object>>();
                if (PositionFrameOfReferences != null && i < PositionFrameOfReferences.Length && !string.IsNullOrEmpty(PositionFrameOfReferences[i]))
                {
                    IDictionary<Keyword, Object> PositionFrameOfRefItem =
                        ContentItemMacro<String>.CreateDataset(ContentMapping.SpecimenLocalizationTable[SpecimenLocalizations.PositionFrameofReference],
                        PositionFrameOfReferences[i]);
                    SpecimenPreparationStepContentItemSquence.Add(PositionFrameOfRefItem);
                }
                if (LocationOfSpecimens != null && i < LocationOfSpecimens.Length && !string.IsNullOrEmpty(LocationOfSpecimens[i]))
                {
                    IDictionary<Keyword, Object> LocationOfSpecimenText =
                        ContentItemMacro<String>.CreateDataset(ContentMapping.SpecimenLocalizationTable[SpecimenLocalizations.LocationofSpecimenText],
                        LocationOfSpecimens[i]);
                    SpecimenPreparationStepContentItemSquence.Add(LocationOfSpecimenText);
                }
                // Y is read at the same index without its own bound check, so it must have an
                // entry wherever X does. The pair check in CheckIntegrity requires both arrays to
                // have equal lengths.
                if (LocationOfSpecimenXoffsets != null && i < LocationOfSpecimenXoffsets.Length)
                {
                    IDictionary<Keyword, Object> LocationOfSpecimenXoffsetItem =
                        ContentItemMacro<float>.CreateDataset(ContentMapping.SpecimenLocalizationTable[SpecimenLocalizations.LocationofSpecimenXoffset],
                        LocationOfSpecimenXoffsets[i], MeasurementUnits.mm);
                    SpecimenPreparationStepContentItemSquence.Add(LocationOfSpecimenXoffsetItem);

                    IDictionary<Keyword, Object> LocationOfSpecimenYoffsetItem =
                        ContentItemMacro<float>.CreateDataset(ContentMapping.SpecimenLocalizationTable[SpecimenLocalizations.LocationofSpecimenYoffset],
                        LocationOfSpecimenYoffsets[i], MeasurementUnits.mm);
                    SpecimenPreparationStepContentItemSquence.Add(LocationOfSpecimenYoffsetItem);
                }
                // A stain of NotSpecified adds no item; any other stain is looked up as a code in
                // SNOMEDSpecimenStainTable.
                if (VisualMarkingOfSpecimensByStains != null && i < VisualMarkingOfSpecimensByStains.Length && VisualMarkingOfSpecimensByStains[i] != SNOMEDSpecimenStains.NotSpecified)
                {
                    IDictionary<Keyword, Object> VisualMarkingOfSpecimenByStainsItem =
                        ContentItemMacro<CodeSequence>.CreateDataset(ContentMapping.SpecimenLocalizationTable[SpecimenLocalizations.VisualMarkingofSpecimenByStains],
                        ContentMapping.SNOMEDSpecimenStainTable[VisualMarkingOfSpecimensByStains[i]]);
                    SpecimenPreparationStepContentItemSquence.Add(VisualMarkingOfSpecimenByStainsItem);
                }
                if (VisualMarkingOfSpecimens != null && i < VisualMarkingOfSpecimens.Length && !string.IsNullOrEmpty(VisualMarkingOfSpecimens[i]))
                {
                    IDictionary<Keyword, Object> VisualMarkingOfSpecimenItem =
                        ContentItemMacro<String>.CreateDataset(ContentMapping.SpecimenLocalizationTable[SpecimenLocalizations.VisualMarkingofSpecimen],
                        VisualMarkingOfSpecimens[i]);
                    SpecimenPreparationStepContentItemSquence.Add(VisualMarkingOfSpecimenItem);
                }
                // When a specimen has no localization data, the key is left out entirely rather
                // than stored as an empty list.
                if (SpecimenPreparationStepContentItemSquence.Count > 0)
                {
                    SpecimenItemSeq.Add(Keyword.SpecimenLocalizationContentItemSequence, SpecimenPreparationStepContentItemSquence);
                }
                SpecimenDescriptionSequence.Add(SpecimenItemSeq);
            }
            Attributes.Add(Keyword.SpecimenDescriptionSequence, SpecimenDescriptionSequence);
        }

        /// <summary>
        /// Both keys receive the same empty list instance.
        /// </summary>
        void SetSpecimenEmptySequencesIn(IDictionary<Keyword, object> SpecimenItem)
        {
            List<IDictionary<Keyword, Object>> SpecimenEmptyData = new List<IDictionary<Keyword, Object>>();
            SpecimenItem.Add(Keyword.IssuerOfTheSpecimenIdentifierSequence, SpecimenEmptyData);
            SpecimenItem.Add(Keyword.SpecimenPreparationSequence, SpecimenEmptyData);
        }

        /// <summary>
        /// Validates the arrays before anything is written. As a side effect, it replaces each
        /// non-null entry of SpecimenIdentifiers, up to the count, with its reduced form. Throws
        /// ArgumentException for unpaired coordinates or for a specimen with no means of
        /// localization, and NotImplementedException for the CURRENT IMAGE location.
        /// </summary>
        void CheckIntegrity(int SpecifiedSpecimenNumber,
                            string[] SpecimenIdentifiers,
						    float[] LocationOfSpecimenXoffsets,
                            float[] LocationOfSpecimenYoffsets,
                            SNOMEDSpecimenStains[] VisualMarkingOfSpecimensByStains,
                            string[] VisualMarkingOfSpecimens,
                            string[] LocationOfSpecimens)
        {
            // A single specimen without full coordinates needs no localization: its identifier is
            // reduced and every other check is skipped. One identifier and no other arrays passes
            // here, whereas the same input with two identifiers throws in the loop below.
            if (SpecifiedSpecimenNumber == 1)
            {
                if (LocationOfSpecimenXoffsets == null || LocationOfSpecimenYoffsets == null || 
                    LocationOfSpecimenXoffsets.Length == 0 || LocationOfSpecimenYoffsets.Length == 0)
                {
                    if (SpecimenIdentifiers != null && SpecimenIdentifiers.Length > 0 && SpecimenIdentifiers[0] != null)
                        SpecimenIdentifiers[0] = ReduceLOStringWithWM1(SpecimenIdentifiers[0], "MD5SpecimenIdentifier=");
                    return; //No need to check in the loop
                }
            }
            #region Check if both coords are exists if any
            // Throws when exactly one coordinate array is null, or when both exist with different
            // lengths. Both null, or both present with equal lengths, passes; an X array of length
            // 2 with a Y array of length 1 throws.
            if (((LocationOfSpecimenXoffsets == null) && (LocationOfSpecimenYoffsets != null)) ||
			((LocationOfSpecimenXoffsets != null) && (LocationOfSpecimenYoffsets == null)) || 
			((LocationOfSpecimenXoffsets != null) && (LocationOfSpecimenXoffsets.Length != 0) && (LocationOfSpecimenYoffsets == null)) || 
			((LocationOfSpecimenXoffsets == null) && (LocationOfSpecimenYoffsets != null) && (LocationOfSpecimenYoffsets.Length != 0)) || 
			((LocationOfSpecimenXoffsets != null) && (LocationOfSpecimenXoffsets.Length != LocationOfSpecimenYoffsets.Length)))
            {
                throw new ArgumentException("Cannot create pairs from the given XY coord arrays");
            }
            #endregion

            #region Find the maximum specifed specimen number
            // With a count of 0 the loop does not run, so only the pair check above applies.
            for (int i = 0; i < SpecifiedSpecimenNumber; i++)
            {
                if (SpecimenIdentifiers != null && i < SpecimenIdentifiers.Length && SpecimenIdentifiers[i] != null)
                    SpecimenIdentifiers[i] = ReduceLOStringWithWM1(SpecimenIdentifiers[i], "MD5SpecimenIdentifier=");
                // A specimen index with no X offset needs a non-empty visual marking text or an
                // entry in the stains array, otherwise ArgumentException. Example: with one X
                // offset and a count of 2, index 1 needs VisualMarkingOfSpecimens[1] to be
                // non-empty or a stains array of length 2 or more.
                if (LocationOfSpecimenXoffsets == null || i > LocationOfSpecimenXoffsets.Length - 1)
                {
                    if (VisualMarkingOfSpecimens == null || i > VisualMarkingOfSpecimens.Length - 1 || string.IsNullOrEmpty(VisualMarkingOfSpecimens[i]))
                    {
                        if (VisualMarkingOfSpecimensByStains == null || i > VisualMarkingOfSpecimensByStains.Length - 1)
                        {
                            throw new ArgumentException("When the specimen coordinates are not given at least the Description of visual distinguishing idenitifiers are necessary to be able to localize the specimens!");
                        }
                    }
                }
                // An exact, case-sensitive comparison with c_CURRENTIMAGE.
                if (LocationOfSpecimens != null && i < LocationOfSpecimens.Length && LocationOfSpecimens[i] == c_CURRENTIMAGE)
                {
                    throw new NotImplementedException("CURRENT IMAGE is not supported yet!");
                }
            }
            #endregion
        }

		/// <summary>
		/// The number of specimens is the greatest length among the non-null arrays, or 0 when all
		/// are null. Example: 2 identifiers, 3 stain entries and 1 UID give 3. Every array counts,
		/// SpecimenUIDs and PositionFrameOfReferences included, although CheckIntegrity does not
		/// inspect those two.
		/// </summary>
		private int GetSpecifiedNumber(string[] SpecimenIdentifiers, 
                                       float[] LocationOfSpecimenXoffsets, 
                                       float[] LocationOfSpecimenYoffsets,
                                       SNOMEDSpecimenStains[] VisualMarkingOfSpecimensByStains,
                                       string[] VisualMarkingOfSpecimens,
                                       string[] SpecimenUIDs,
                                       string[] PositionFrameOfReferences,
                                       string[] LocationOfSpecimens)
        {
            int specifiedSpecimenNumber = 0;
            if (SpecimenIdentifiers != null)
                specifiedSpecimenNumber = SpecimenIdentifiers.Length;
            if (LocationOfSpecimenXoffsets != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, LocationOfSpecimenXoffsets.Length);
            if (LocationOfSpecimenYoffsets != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, LocationOfSpecimenYoffsets.Length);
            if (VisualMarkingOfSpecimensByStains != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, VisualMarkingOfSpecimensByStains.Length);
            if (VisualMarkingOfSpecimens != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, VisualMarkingOfSpecimens.Length);
            if (SpecimenUIDs != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, SpecimenUIDs.Length);
            if (PositionFrameOfReferences != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, PositionFrameOfReferences.Length);
            if (LocationOfSpecimens != null)
                specifiedSpecimenNumber = Math.Max(specifiedSpecimenNumber, LocationOfSpecimens.Length);
            return specifiedSpecimenNumber;
        }

        /// <summary>
        /// Location text that CheckIntegrity rejects with NotImplementedException.
        /// </summary>
        public const string c_CURRENTIMAGE = "CURRENT IMAGE";
        /// <param name="XmlData">If the XmlData given this function override the other parameters</param>
        public SpecimenCommonData(string XmlData, string BarCode)
        {
            // An empty XmlData selects generated values, and any other string is parsed as XML.
            // XmlData must not be null, since its Length is read.
            if (XmlData.Length == 0) // use alternate SW to mixed values
            {
                SetSpecimenWithGeneratedValues(BarCode);
                return;
            }
            SetSpecimenFromXml(XmlData, BarCode);
        }
    }
}
