// Stands in for fo-dicom (not served): DicomJson, reading the DICOM JSON model (PS3.18 F.2) into a data set: values,
// person names, InlineBinary and nested sequences.
using System.Text.Json;

namespace FellowOakDicom.Serialization
{
    public static class DicomJson
    {
        /// <summary>Reads a DICOM JSON object; <paramref name="autoValidate"/> validates the values read.</summary>
        public static DicomDataset ConvertJsonToDicom(string json, bool autoValidate = true)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            DicomDataset dataset = ReadDataset(document.RootElement);
            if (autoValidate)
            {
                dataset.Validate();
            }
            return dataset;
        }

        private static DicomDataset ReadDataset(JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                throw new DicomDataException($"A DICOM JSON data set is an object, not {json.ValueKind}");
            }
            var dataset = new DicomDataset();
            foreach (JsonProperty attribute in json.EnumerateObject())
            {
                var tag = (DicomTag)Convert.ToUInt32(attribute.Name, 16);
                DicomVR vr = DicomVR.Parse(attribute.Value.GetProperty("vr").GetString());
                bool hasValue = attribute.Value.TryGetProperty("Value", out JsonElement values);
                if (vr == DicomVR.SQ)
                {
                    dataset.AddOrUpdate(new DicomSequence(tag, hasValue ? values.EnumerateArray().Select(ReadDataset).ToArray() : Array.Empty<DicomDataset>()));
                }
                else if (attribute.Value.TryGetProperty("InlineBinary", out JsonElement binary))
                {
                    dataset.AddOrUpdate(vr, tag, binary.GetBytesFromBase64());
                }
                else
                {
                    dataset.AddOrUpdate(vr, tag, hasValue ? values.EnumerateArray().Select(ReadValue).ToArray() : Array.Empty<object>());
                }
            }
            return dataset;
        }

        private static object ReadValue(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.Number:
                    return value.TryGetInt64(out long integer) ? integer : value.GetDouble();
                case JsonValueKind.Object:
                    // a person name: its component groups joined by '=' (PS3.18 F.2.2)
                    string[] groups = new[] { "Alphabetic", "Ideographic", "Phonetic" }
                        .Select(name => value.TryGetProperty(name, out JsonElement group) ? group.GetString() : "")
                        .ToArray();
                    return string.Join("=", groups).TrimEnd('=');
                case JsonValueKind.Null:
                    return null;
                default:
                    return value.GetString();
            }
        }
    }
}
