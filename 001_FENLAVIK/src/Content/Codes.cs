/*
 * Holds one coded concept (scheme designator, value, meaning and optional context and mapping
 * attributes) and converts it among three forms: a wrapped DICOM dataset built through the wrapper
 * factory, a SortedList keyed by Keyword, and an object rebuilt from such a dictionary.
 * ReadFromDataset copies the tags present in a wrapped dataset into the keyword dictionary. The
 * dictionary constructor turns that dictionary, or one made by CreateDataset, back into an object.
 * Nested EquivalentCodeSequence items recurse through the same methods at every level. Equality,
 * hashing and ordering depend only on the code value fields, and ContentCodeSequence adds the
 * content item value type that ContentItemMacro switches on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using _fenlaVik.Interfaces;

namespace _fenlaVik
{
    /// <summary>
    /// Identity rests on CodeValue, LongCodeValue and URNCodeValue, whichever are filled;
    /// CodeMeaning and the context and mapping attributes take no part in Equals, GetHashCode or
    /// CompareTo.
    /// </summary>
    public class CodeSequence : IComparable<CodeSequence>, IEquatable<CodeSequence>
    {
        /// <summary>
        /// Two codes are equal when any one of the three identifiers is non-empty on this instance
        /// and matches the other's. For example, codes with CodeValue "X1" and "X2" are still equal
        /// if their LongCodeValue strings match. When all three identifiers are empty here, the
        /// result is false.
        /// </summary>
        public bool Equals(CodeSequence Other)
        {
            return (!String.IsNullOrEmpty(CodeValue) && CodeValue == Other.CodeValue) ||
                (!String.IsNullOrEmpty(LongCodeValue) && LongCodeValue == Other.LongCodeValue) ||
                (!String.IsNullOrEmpty(URNCodeValue) && URNCodeValue == Other.URNCodeValue);
        }
        /// <summary>
        /// Hashes the first non-empty identifier, checked in the order CodeValue, LongCodeValue,
        /// URNCodeValue; returns 0 when all three are null or empty.
        /// </summary>
        public override int GetHashCode()
        {
            if (!String.IsNullOrEmpty(CodeValue))
                return CodeValue.GetHashCode();
            else if (!String.IsNullOrEmpty(LongCodeValue))
                return LongCodeValue.GetHashCode();
            else if (!String.IsNullOrEmpty(URNCodeValue))
                return URNCodeValue.GetHashCode();
            else
                return 0;
        }
        /// <summary>
        /// Orders by CodeValue only. A code with a CodeValue sorts before one without (-1), and two
        /// codes without one compare as 0 whatever their other fields. Two codes that both have one
        /// use string.CompareTo, which is culture-sensitive. For example, "B" against an empty
        /// CodeValue gives -1.
        /// </summary>
        public int CompareTo(CodeSequence Other)
        {
            if (!String.IsNullOrEmpty(CodeValue) && String.IsNullOrEmpty(Other.CodeValue))
                return -1;
            else if (String.IsNullOrEmpty(CodeValue) && !String.IsNullOrEmpty(Other.CodeValue))
                return 1;
            else if (!String.IsNullOrEmpty(CodeValue) && !String.IsNullOrEmpty(Other.CodeValue))
                return CodeValue.CompareTo(Other.CodeValue);
            else
                return 0;
        }
        /// <summary>
        /// Sets only the three core fields; every optional attribute and EquivalentCodeSequence
        /// stays null, so both serialisers skip them.
        /// </summary>
        public CodeSequence(string CodingSchemeDesignator, string CodeValue, string CodeMeaning) {
            this.CodingSchemeDesignator = CodingSchemeDesignator;
            this.CodeValue = CodeValue;
            this.CodeMeaning = CodeMeaning;
        }

        /// <summary>
        /// Builds a wrapped DICOM item through the wrapper factory, writing each optional attribute
        /// only when it is non-empty.
        /// </summary>
        public IDcmDataSet CreateDicomDataset()
        {
            IDcmDataSet dataSet = __WrapperFactory.Instance.NewDcmDataSet();
            if (!String.IsNullOrEmpty(CodeValue))
                dataSet.Set(Keyword.CodeValue, CodeValue);
            if (!String.IsNullOrEmpty(CodingSchemeDesignator))
                dataSet.Set(Keyword.CodingSchemeDesignator, CodingSchemeDesignator);
            // CodeMeaning is written unconditionally, even when null or empty, unlike the guarded
            // attributes around it.
            dataSet.Set<string>(Keyword.CodeMeaning, CodeMeaning);
            if (!String.IsNullOrEmpty(CodingSchemeVersion))
                dataSet.Set(Keyword.CodingSchemeVersion, CodingSchemeVersion);
            if (!String.IsNullOrEmpty(LongCodeValue))
                dataSet.Set<string>(Keyword.LongCodeValue, LongCodeValue);
            if (!String.IsNullOrEmpty(URNCodeValue))
                dataSet.Set<string>(Keyword.URNCodeValue, URNCodeValue);
            if (!String.IsNullOrEmpty(ContextIdentifier))
                dataSet.Set<string>(Keyword.ContextIdentifier, ContextIdentifier);
            if (!String.IsNullOrEmpty(ContextUID))
                dataSet.Set(Keyword.ContextUID, ContextUID);
            if (!String.IsNullOrEmpty(MappingResource))
                dataSet.Set<string>(Keyword.MappingResource, MappingResource);
            if (!String.IsNullOrEmpty(MappingResourceUID))
                dataSet.Set<string>(Keyword.MappingResourceUID, MappingResourceUID);
            if (!String.IsNullOrEmpty(MappingResourceName))
                dataSet.Set<string>(Keyword.MappingResourceName, MappingResourceName);
            if (!String.IsNullOrEmpty(ContextGroupVersion))
                dataSet.Set<string>(Keyword.ContextGroupVersion, ContextGroupVersion);
            if (!String.IsNullOrEmpty(ContextGroupExtensionFlag))
                dataSet.Set<string>(Keyword.ContextGroupExtensionFlag, ContextGroupExtensionFlag);
            if (!String.IsNullOrEmpty(ContextGroupLocalVersion))
                dataSet.Set<string>(Keyword.ContextGroupLocalVersion, ContextGroupLocalVersion);
            if (!String.IsNullOrEmpty(ContextGroupExtensionCreatorUID))
                dataSet.Set<string>(Keyword.ContextGroupExtensionCreatorUID, ContextGroupExtensionCreatorUID);
            // Each equivalent code becomes its own item by recursion, so nesting depth follows the
            // object graph; an empty list still writes an empty sequence, while null writes none.
            if (EquivalentCodeSequence != null)
            {
                IDcmSequence equivalentCodeSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.EquivalentCodeSequence);
                foreach (CodeSequence equivalentCode in EquivalentCodeSequence)
                    equivalentCodeSequence.Add(equivalentCode.CreateDicomDataset());
                dataSet.Set<IDcmSequence>(Keyword.EquivalentCodeSequence, equivalentCodeSequence);
            }
            return dataSet;
        }
        
        /// <summary>
        /// Applies the same attribute rules as CreateDicomDataset but fills a SortedList, which
        /// keeps entries ordered by Keyword value. Nested items are stored as a List of SortedList
        /// so the dictionary constructor can read them back as IEnumerable of IDictionary.
        /// </summary>
        public IDictionary<Keyword, object> CreateDataset()
        {
            SortedList<Keyword, object> dataSet = new SortedList<Keyword, object>();
            if (!String.IsNullOrEmpty(CodeValue))
                dataSet.Add(Keyword.CodeValue, CodeValue);
            if (!String.IsNullOrEmpty(CodingSchemeDesignator))
                dataSet.Add(Keyword.CodingSchemeDesignator, CodingSchemeDesignator);
            // CodeMeaning always gets a key, possibly holding null. Add would throw on a duplicate
            // key, but each keyword is added only once here.
            dataSet.Add(Keyword.CodeMeaning, CodeMeaning);
            if (!String.IsNullOrEmpty(CodingSchemeVersion))
                dataSet.Add(Keyword.CodingSchemeVersion, CodingSchemeVersion);
            if (!String.IsNullOrEmpty(LongCodeValue))
                dataSet.Add(Keyword.LongCodeValue, LongCodeValue);
            if (!String.IsNullOrEmpty(URNCodeValue))
                dataSet.Add(Keyword.URNCodeValue, URNCodeValue);
            if (!String.IsNullOrEmpty(ContextIdentifier))
                dataSet.Add(Keyword.ContextIdentifier, ContextIdentifier);
            if (!String.IsNullOrEmpty(ContextUID))
                dataSet.Add(Keyword.ContextUID, ContextUID);
            if (!String.IsNullOrEmpty(MappingResource))
                dataSet.Add(Keyword.MappingResource, MappingResource);
            if (!String.IsNullOrEmpty(MappingResourceUID))
                dataSet.Add(Keyword.MappingResourceUID, MappingResourceUID);
            if (!String.IsNullOrEmpty(MappingResourceName))
                dataSet.Add(Keyword.MappingResourceName, MappingResourceName);
            if (!String.IsNullOrEmpty(ContextGroupVersion))
                dataSet.Add(Keyword.ContextGroupVersion, ContextGroupVersion);
            if (!String.IsNullOrEmpty(ContextGroupExtensionFlag))
                dataSet.Add(Keyword.ContextGroupExtensionFlag, ContextGroupExtensionFlag);
            if (!String.IsNullOrEmpty(ContextGroupLocalVersion))
                dataSet.Add(Keyword.ContextGroupLocalVersion, ContextGroupLocalVersion);
            if (!String.IsNullOrEmpty(ContextGroupExtensionCreatorUID))
                dataSet.Add(Keyword.ContextGroupExtensionCreatorUID, ContextGroupExtensionCreatorUID);
            if (EquivalentCodeSequence != null)
            {
                List<SortedList<Keyword, object>> equivalentCodeSequence = new List<SortedList<Keyword, object>>();
                foreach (CodeSequence equivalentCode in EquivalentCodeSequence)
                    equivalentCodeSequence.Add(equivalentCode.CreateDataset() as SortedList<Keyword, object>);
                dataSet.Add(Keyword.EquivalentCodeSequence, equivalentCodeSequence);
            }
            return dataSet;
        }

        /// <summary>
        /// Copies every code attribute whose tag the source dataset contains into a keyword
        /// dictionary, leaving absent tags out rather than storing nulls; the result is the input
        /// the dictionary constructor expects.
        /// </summary>
        public static IDictionary<Keyword, object> ReadFromDataset(IDcmDataSet SourceDataSet)
        {
            SortedList<Keyword, object> CodeSequenceAttributes = new SortedList<Keyword, object>();
            // ContainsTag takes group and element separately, so each Keyword is split with
            // GetGroup and GetElement before the lookup.
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.CodeValue), GetElement(Keyword.CodeValue)))
                CodeSequenceAttributes.Add(Keyword.CodeValue, SourceDataSet.Get<string>(Keyword.CodeValue));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.CodingSchemeDesignator), GetElement(Keyword.CodingSchemeDesignator)))
                CodeSequenceAttributes.Add(Keyword.CodingSchemeDesignator, SourceDataSet.Get<string>(Keyword.CodingSchemeDesignator));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.CodingSchemeVersion), GetElement(Keyword.CodingSchemeVersion)))
                CodeSequenceAttributes.Add(Keyword.CodingSchemeVersion, SourceDataSet.Get<string>(Keyword.CodingSchemeVersion));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.CodeMeaning), GetElement(Keyword.CodeMeaning)))
                CodeSequenceAttributes.Add(Keyword.CodeMeaning, SourceDataSet.Get<string>(Keyword.CodeMeaning));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.LongCodeValue), GetElement(Keyword.LongCodeValue)))
                CodeSequenceAttributes.Add(Keyword.LongCodeValue, SourceDataSet.Get<string>(Keyword.LongCodeValue));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.URNCodeValue), GetElement(Keyword.URNCodeValue)))
                CodeSequenceAttributes.Add(Keyword.URNCodeValue, SourceDataSet.Get<string>(Keyword.URNCodeValue));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.ContextIdentifier), GetElement(Keyword.ContextIdentifier)))
                CodeSequenceAttributes.Add(Keyword.ContextIdentifier, SourceDataSet.Get<string>(Keyword.ContextIdentifier));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.ContextUID), GetElement(Keyword.ContextUID)))
                CodeSequenceAttributes.Add(Keyword.ContextUID, SourceDataSet.Get<string>(Keyword.ContextUID));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.MappingResource), GetElement(Keyword.MappingResource)))
                CodeSequenceAttributes.Add(Keyword.MappingResource, SourceDataSet.Get<string>(Keyword.MappingResource));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.MappingResourceUID), GetElement(Keyword.MappingResourceUID)))
                CodeSequenceAttributes.Add(Keyword.MappingResourceUID, SourceDataSet.Get<string>(Keyword.MappingResourceUID));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.MappingResourceName), GetElement(Keyword.MappingResourceName)))
                CodeSequenceAttributes.Add(Keyword.MappingResourceName, SourceDataSet.Get<string>(Keyword.MappingResourceName));
            // The two context group version attributes are read as DateTime and stored as a
            // fourteen-digit invariant yyyyMMddHHmmss string, because the dictionary constructor
            // casts every value to string.
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.ContextGroupVersion), GetElement(Keyword.ContextGroupVersion)))
                CodeSequenceAttributes.Add(Keyword.ContextGroupVersion, SourceDataSet.Get<DateTime>(Keyword.ContextGroupVersion).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.ContextGroupExtensionFlag), GetElement(Keyword.ContextGroupExtensionFlag)))
                CodeSequenceAttributes.Add(Keyword.ContextGroupExtensionFlag, SourceDataSet.Get<string>(Keyword.ContextGroupExtensionFlag));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.ContextGroupLocalVersion), GetElement(Keyword.ContextGroupLocalVersion)))
                CodeSequenceAttributes.Add(Keyword.ContextGroupLocalVersion, SourceDataSet.Get<DateTime>(Keyword.ContextGroupLocalVersion).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.ContextGroupExtensionCreatorUID), GetElement(Keyword.ContextGroupExtensionCreatorUID)))
                CodeSequenceAttributes.Add(Keyword.ContextGroupExtensionCreatorUID, SourceDataSet.Get<string>(Keyword.ContextGroupExtensionCreatorUID));
            if (SourceDataSet.ContainsTag(GetGroup(Keyword.EquivalentCodeSequence), GetElement(Keyword.EquivalentCodeSequence)))
            {
                SortedList<Keyword, object> ContentCodeSequenceAttributes;
                IDcmSequence EquivalentCodeSequence = SourceDataSet.GetWrappedSequence(Keyword.EquivalentCodeSequence);
                List<IDictionary<Keyword, object>> EquivalentCodeSequenceAttributes = new List<IDictionary<Keyword, object> >();
                // The list is stored before it is filled; the dictionary holds a reference to it,
                // so items added in the loop below still appear in the result.
                CodeSequenceAttributes.Add(Keyword.EquivalentCodeSequence, EquivalentCodeSequenceAttributes);
                for (int i = 0; i < EquivalentCodeSequence.Count; i++)
                {
                    // Each item recurses into ReadFromDataset, which always returns a SortedList,
                    // so this cast does not produce null.
                    ContentCodeSequenceAttributes = ReadFromDataset(EquivalentCodeSequence[i]) as SortedList<Keyword, object>;
                    EquivalentCodeSequenceAttributes.Add(ContentCodeSequenceAttributes);
                }
            }
            return CodeSequenceAttributes;
        }
        /// <summary>
        /// Accepts dictionaries from either CreateDataset or ReadFromDataset. Every value except
        /// the equivalent sequence is cast to string, so a non-string value throws
        /// InvalidCastException. A missing key leaves its property null.
        /// </summary>
        public CodeSequence(IDictionary<Keyword, object> SourceDataSet) {
            object Attribute;
            if (SourceDataSet.TryGetValue(Keyword.CodeValue, out Attribute))
                CodeValue = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.CodingSchemeDesignator, out Attribute))
                CodingSchemeDesignator = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.CodingSchemeVersion, out Attribute))
                CodingSchemeVersion = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.CodeMeaning, out Attribute))
                CodeMeaning = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.LongCodeValue, out Attribute))
                LongCodeValue = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.URNCodeValue, out Attribute))
                URNCodeValue = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.ContextIdentifier, out Attribute))
                ContextIdentifier = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.ContextUID, out Attribute))
                ContextUID = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.MappingResource, out Attribute))
                MappingResource = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.MappingResourceUID, out Attribute))
                MappingResourceUID = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.MappingResourceName, out Attribute))
                MappingResourceName = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.ContextGroupVersion, out Attribute))
                ContextGroupVersion = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.ContextGroupExtensionFlag, out Attribute))
                ContextGroupExtensionFlag = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.ContextGroupLocalVersion, out Attribute))
                ContextGroupLocalVersion = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.ContextGroupExtensionCreatorUID, out Attribute))
                ContextGroupExtensionCreatorUID = (string)Attribute;
            if (SourceDataSet.TryGetValue(Keyword.EquivalentCodeSequence, out Attribute)) { 
                // Both producers store a List of dictionary items, and generic covariance lets
                // this as-cast succeed for a List of SortedList as well as for a List of
                // IDictionary.
                IEnumerable<IDictionary<Keyword, object>> EquivalentCodeSequenceAttrs = Attribute as IEnumerable<IDictionary<Keyword, object>>;
                EquivalentCodeSequence = new List<CodeSequence>();
                foreach (IDictionary<Keyword, object> EquivalentCodeSequenceAttr in EquivalentCodeSequenceAttrs)
                    EquivalentCodeSequence.Add(new CodeSequence(EquivalentCodeSequenceAttr));
            }
        }
        public string CodingSchemeDesignator { get; set; }
        public string CodeValue { get; set; }
        public string CodeMeaning { get; set; }
        public string CodingSchemeVersion { get; set; }
        public string LongCodeValue { get; set; }
        public string URNCodeValue { get; set; }
        public string ContextIdentifier { get; set; }
        public string ContextUID { get; set; }
        public string MappingResource { get; set; }
        public string MappingResourceUID { get; set; }
        public string MappingResourceName { get; set; }
        public string ContextGroupVersion { get; set; }
        public string ContextGroupExtensionFlag { get; set; }
        public string ContextGroupLocalVersion { get; set; }
        public string ContextGroupExtensionCreatorUID { get; set; }
        /// <summary>
        /// Null means no equivalent sequence, and both serialisers then omit it entirely; an empty
        /// list instead yields an empty sequence.
        /// </summary>
        public List<CodeSequence> EquivalentCodeSequence { get; set; }

        /// <summary>
        /// Takes the top 16 bits of the Keyword value as the DICOM group. 0xFFFF &lt;&lt; 16 is the
        /// negative int 0xFFFF0000, and the unsigned shift &gt;&gt;&gt; fills with zeros, so the
        /// result stays within 0 to 0xFFFF. For example, a value of 0x00080100 gives 0x0008.
        /// </summary>
        private static int GetGroup(Keyword Tag) {
            return ((int)Tag & (0xFFFF << 16)) >>> 16;
        }

        /// <summary>
        /// The low 16 bits give the element; for example, 0x00080100 gives 0x0100.
        /// </summary>
        private static int GetElement(Keyword Tag) {
            return (int)Tag & 0xFFFF;
        }
    }

    /// <summary>
    /// Adds the content item value type that ContentItemMacro switches on; equality, hashing and
    /// ordering stay those of CodeSequence.
    /// </summary>
    class ContentCodeSequence : CodeSequence
    {
        internal ContentCodeSequence(string CodingSchemeDesignator, string CodeValue, string CodeMeaning, ValueTypes ValueType) : base(CodingSchemeDesignator, CodeValue, CodeMeaning) {
            this.ValueType = ValueType;
        }
        /// <summary>
        /// The null-conditional reads let a null Code produce an item with only ValueType set and
        /// all three code fields null.
        /// </summary>
        internal ContentCodeSequence(CodeSequence Code, ValueTypes ValueType) : this(Code?.CodingSchemeDesignator, Code?.CodeValue, Code?.CodeMeaning, ValueType) { }
        internal ValueTypes ValueType { get; set; }
    }
}
