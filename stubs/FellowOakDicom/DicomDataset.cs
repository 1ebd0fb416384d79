// Stands in for fo-dicom (not served): DicomDataset, the attributes of a data set in tag order, with the transfer
// syntax it is meant for; values are converted to their VR when added and back to the asked type when read.
using System.Collections;

namespace FellowOakDicom
{
    /// <summary>
    /// A DICOM data set.
    /// </summary>
    public class DicomDataset : IEnumerable<DicomItem>
    {
        private readonly SortedDictionary<DicomTag, DicomItem> m_Items = new SortedDictionary<DicomTag, DicomItem>();

        public DicomDataset() : this(DicomTransferSyntax.ExplicitVRLittleEndian)
        {
        }

        public DicomDataset(DicomTransferSyntax internalTransferSyntax)
        {
            InternalTransferSyntax = internalTransferSyntax;
        }

        /// <summary>The transfer syntax the data set (and its pixel data) is encoded in.</summary>
        public DicomTransferSyntax InternalTransferSyntax { get; internal set; }

        #region Adding and removing

        /// <summary>Adds items; an item whose tag is already there is an error.</summary>
        public DicomDataset Add(params DicomItem[] items)
        {
            foreach (DicomItem item in items)
            {
                if (m_Items.ContainsKey(item.Tag))
                {
                    throw new DicomDataException($"The data set already holds {item.Tag}");
                }
                m_Items[item.Tag] = item;
            }
            return this;
        }

        public DicomDataset AddOrUpdate(params DicomItem[] items)
        {
            foreach (DicomItem item in items.Where(i => i != null))
            {
                m_Items[item.Tag] = item;
            }
            return this;
        }

        public DicomDataset Add<T>(DicomTag tag, params T[] values) => Add(CreateItem(null, tag, values));

        public DicomDataset AddOrUpdate<T>(DicomTag tag, params T[] values) => AddOrUpdate(CreateItem(null, tag, values));

        public DicomDataset AddOrUpdate<T>(DicomVR vr, DicomTag tag, params T[] values) => AddOrUpdate(CreateItem(vr, tag, values));

        /// <summary>
        /// Makes the item for values; without a VR, the one of an attribute already there or the dictionary's is used.
        /// </summary>
        private DicomItem CreateItem<T>(DicomVR vr, DicomTag tag, T[] values)
        {
            if (vr == null)
            {
                vr = m_Items.TryGetValue(tag, out DicomItem old) && old is DicomElement ? old.ValueRepresentation : tag.DictionaryVR;
            }
            if (vr == DicomVR.SQ)
            {
                return new DicomSequence(tag, (values ?? Array.Empty<T>()).Cast<DicomDataset>().ToArray());
            }
            return new DicomElement(tag, vr, DicomValueConverter.Encode(vr, values?.Cast<object>().ToArray()));
        }

        public bool Contains(DicomTag tag) => m_Items.ContainsKey(tag);

        public DicomDataset Remove(params DicomTag[] tags)
        {
            foreach (DicomTag tag in tags)
            {
                m_Items.Remove(tag);
            }
            return this;
        }

        #endregion Adding and removing

        #region Reading values

        public T GetValue<T>(DicomTag tag, int index)
        {
            if (TryGetValue(tag, index, out T value))
            {
                return value;
            }
            throw new DicomDataException($"No value {index} of type {typeof(T).Name} in {tag}");
        }

        public T[] GetValues<T>(DicomTag tag)
        {
            switch (GetItem(tag))
            {
                case DicomElement element:
                    return DicomValueConverter.GetAll<T>(element.ValueRepresentation, element.Buffer.Data);
                case DicomSequence sequence when typeof(T).IsAssignableFrom(typeof(DicomDataset)):
                    return sequence.Items.Cast<T>().ToArray();
                case DicomSequence when typeof(T) == typeof(byte):
                    return Array.Empty<T>();
                case null:
                    throw new DicomDataException($"The data set holds no {tag}");
                default:
                    throw new DicomDataException($"{tag} holds no values of type {typeof(T).Name}");
            }
        }

        public T GetSingleValue<T>(DicomTag tag)
        {
            if (TryGetSingleValue(tag, out T value))
            {
                return value;
            }
            throw new DicomDataException($"{tag} does not hold a single value of type {typeof(T).Name}");
        }

        public DicomSequence GetSequence(DicomTag tag)
        {
            if (TryGetSequence(tag, out DicomSequence sequence))
            {
                return sequence;
            }
            throw new DicomDataException($"The data set holds no sequence {tag}");
        }

        public bool TryGetSequence(DicomTag tag, out DicomSequence sequence)
        {
            sequence = GetItem(tag) as DicomSequence;
            return sequence != null;
        }

        /// <summary>
        /// Gets a value converted to <typeparamref name="T"/>; false where the attribute, the value or the conversion is missing.
        /// For a sequence, the value is its item data set.
        /// </summary>
        public bool TryGetValue<T>(DicomTag tag, int index, out T value)
        {
            value = default;
            switch (GetItem(tag))
            {
                case DicomElement element:
                    return DicomValueConverter.TryGet(element.ValueRepresentation, element.Buffer.Data, index, out value);
                case DicomSequence sequence when typeof(T).IsAssignableFrom(typeof(DicomDataset)) && index >= 0 && index < sequence.Items.Count:
                    value = (T)(object)sequence.Items[index];
                    return true;
                default:
                    return false;
            }
        }

        public bool TryGetValues<T>(DicomTag tag, out T[] values)
        {
            values = null;
            if (!Contains(tag))
            {
                return false;
            }
            try
            {
                values = GetValues<T>(tag);
                return true;
            }
            catch (DicomDataException)
            {
                return false;
            }
        }

        public bool TryGetSingleValue<T>(DicomTag tag, out T value)
        {
            value = default;
            return GetItem(tag) is DicomElement element && element.Count == 1 && TryGetValue(tag, 0, out value);
        }

        /// <summary>Gets the whole value as a string (several values separated by backslashes).</summary>
        public bool TryGetString(DicomTag tag, out string value)
        {
            value = null;
            if (GetItem(tag) is not DicomElement element)
            {
                return false;
            }
            value = element.ValueRepresentation.IsString
                ? string.Join("\\", DicomValueConverter.SplitStrings(element.ValueRepresentation, element.Buffer.Data))
                : string.Join("\\", DicomValueConverter.GetAll<string>(element.ValueRepresentation, element.Buffer.Data));
            return true;
        }

        /// <summary>The VR code of the attribute, or the dictionary's where it is not there.</summary>
        public string GetDicomVR(DicomTag tag) => (GetItem(tag)?.ValueRepresentation ?? tag.DictionaryVR).Code;

        internal DicomItem GetItem(DicomTag tag) => m_Items.TryGetValue(tag, out DicomItem item) ? item : null;

        #endregion Reading values

        /// <summary>
        /// Checks the values whose form the standard fixes (PS3.5 6.2): UI, DS and IS; also in sequence items held in memory.
        /// </summary>
        public void Validate()
        {
            foreach (DicomItem item in m_Items.Values)
            {
                if (item is DicomSequence sequence)
                {
                    foreach (DicomDataset child in sequence.IsPending ? Enumerable.Empty<DicomDataset>() : sequence.Items)
                    {
                        child.Validate();
                    }
                    continue;
                }
                if (item is not DicomElement element || !element.ValueRepresentation.IsString)
                {
                    continue;
                }
                DicomVR vr = element.ValueRepresentation;
                foreach (string value in DicomValueConverter.SplitStrings(vr, element.Buffer.Data))
                {
                    bool valid = vr.Code switch
                    {
                        "UI" => value.Length <= 64 && value.All(c => char.IsAsciiDigit(c) || c == '.'),
                        "DS" => value.Length <= 16 && double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _),
                        "IS" => value.Length <= 12 && long.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out _),
                        _ => true
                    };
                    if (!valid)
                    {
                        throw new DicomValidationException($"{value} is not a valid {vr} value of {element.Tag}");
                    }
                }
            }
        }

        public IEnumerator<DicomItem> GetEnumerator() => m_Items.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
