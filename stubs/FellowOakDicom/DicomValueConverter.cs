// Stands in for fo-dicom (not served): the conversion between .NET values and the encoded bytes of a VR (PS3.5 6.2):
// strings (UTF-8, backslash separated, padded to even length), binary numbers little endian, AT as group/element,
// O* and UN as raw bytes that can be read as any primitive type, DS/IS/DA/TM/DT parsed into numbers and dates.
using FellowOakDicom.IO.Buffer;
using System.Globalization;
using System.Text;

namespace FellowOakDicom
{
    internal static class DicomValueConverter
    {
        private static readonly CultureInfo s_Invariant = CultureInfo.InvariantCulture;

        private static readonly string[] s_DateTimeFormats =
        {
            "yyyyMMddHHmmss.FFFFFF", "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMddHH", "yyyyMMdd", "yyyyMM", "yyyy",
            "HHmmss.FFFFFF", "HHmmss", "HHmm", "HH", "yyyy.MM.dd", "HH:mm:ss.FFFFFF", "HH:mm:ss"
        };

        #region Encoding

        public static IByteBuffer Encode(DicomVR vr, object[] values)
        {
            values ??= Array.Empty<object>();
            var stream = new MemoryStream();
            if (vr.IsString)
            {
                byte[] text = Encoding.UTF8.GetBytes(string.Join("\\", values.Select(v => v == null ? "" : ToText(v, vr))));
                stream.Write(text, 0, text.Length);
            }
            else if (vr == DicomVR.SQ)
            {
                throw new DicomDataException("A sequence holds data sets, not values");
            }
            else
            {
                foreach (object value in values.Where(v => v != null))
                {
                    WriteBinary(stream, vr, value);
                }
            }
            if ((stream.Length & 1) != 0)
            {
                stream.WriteByte(vr.PaddingValue);
            }
            return new MemoryByteBuffer(stream.ToArray());
        }

        private static void WriteBinary(Stream stream, DicomVR vr, object value)
        {
            if (value is byte b)
            {
                // bytes are already encoded values
                stream.WriteByte(b);
                return;
            }
            if (vr == DicomVR.AT)
            {
                uint tag = value is DicomTag t ? (uint)t : value is string s ? Convert.ToUInt32(s.Trim(), 16) : Convert.ToUInt32(value, s_Invariant);
                WritePrimitive(stream, (ushort)(tag >> 16));
                WritePrimitive(stream, (ushort)(tag & 0xFFFF));
                return;
            }
            Type unit = UnitType(vr);
            WritePrimitive(stream, unit == null ? value : ToNumber(value, unit));
        }

        private static void WritePrimitive(Stream stream, object value)
        {
            byte[] bytes = value switch
            {
                sbyte v => new[] { (byte)v },
                short v => BitConverter.GetBytes(v),
                ushort v => BitConverter.GetBytes(v),
                int v => BitConverter.GetBytes(v),
                uint v => BitConverter.GetBytes(v),
                long v => BitConverter.GetBytes(v),
                ulong v => BitConverter.GetBytes(v),
                float v => BitConverter.GetBytes(v),
                double v => BitConverter.GetBytes(v),
                _ => throw new DicomDataException($"A value of type {value.GetType().Name} cannot be stored as binary data")
            };
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string ToText(object value, DicomVR vr)
        {
            switch (value)
            {
                case string s:
                    return s;
                case DateTime d:
                    string fraction = d.Ticks % TimeSpan.TicksPerSecond == 0 ? "" : ".ffffff";
                    return d.ToString(vr == DicomVR.DA ? "yyyyMMdd" : vr == DicomVR.TM ? "HHmmss" + fraction : "yyyyMMddHHmmss" + fraction, s_Invariant);
                case double d when vr == DicomVR.DS:
                    return FitDS(d.ToString("R", s_Invariant), d);
                case float f when vr == DicomVR.DS:
                    return FitDS(f.ToString("R", s_Invariant), f);
                case DicomUID uid:
                    return uid.UID;
                case DicomTag tag:
                    return ((uint)tag).ToString("X8");
                case IFormattable formattable:
                    return formattable.ToString(null, s_Invariant);
                default:
                    return value.ToString();
            }
        }

        /// <summary>A decimal string holds at most 16 characters (PS3.5 6.2).</summary>
        private static string FitDS(string text, double value)
        {
            for (int digits = 15; text.Length > 16 && digits > 0; digits--)
            {
                text = value.ToString("G" + digits, s_Invariant);
            }
            return text;
        }

        #endregion Encoding

        #region Decoding

        public static int Count(DicomVR vr, byte[] data)
        {
            if (vr.IsString)
            {
                return SplitStrings(vr, data).Length;
            }
            return vr == DicomVR.SQ ? 0 : data.Length / Math.Max(1, vr.UnitSize);
        }

        public static string[] SplitStrings(DicomVR vr, byte[] data)
        {
            string text = Encoding.UTF8.GetString(data).TrimEnd('\0', ' ');
            if (text.Length == 0)
            {
                return Array.Empty<string>();
            }
            return vr.IsMultiValue ? text.Split('\\').Select(s => s.Trim(' ', '\0')).ToArray() : new[] { text };
        }

        public static bool TryGet<T>(DicomVR vr, byte[] data, int index, out T value)
        {
            value = default;
            try
            {
                object natural = NaturalValue(vr, data, index, typeof(T));
                if (natural == null)
                {
                    return false;
                }
                value = (T)ConvertTo(natural, typeof(T), vr);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }

        public static T[] GetAll<T>(DicomVR vr, byte[] data)
        {
            if (typeof(T) == typeof(byte))
            {
                return (T[])data.Clone();
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            int count = IsRaw(vr) && IsNumeric(target) ? data.Length / SizeOf(target) : Count(vr, data);
            var values = new T[count];
            for (int i = 0; i < count; i++)
            {
                try
                {
                    values[i] = (T)ConvertTo(NaturalValue(vr, data, i, typeof(T)), typeof(T), vr);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
                {
                    throw new DicomDataException($"Value {i} of a {vr} element cannot be read as {typeof(T).Name}", e);
                }
            }
            return values;
        }

        /// <summary>The value as the VR holds it: string, number or tag; null past the last value.</summary>
        private static object NaturalValue(DicomVR vr, byte[] data, int index, Type wanted)
        {
            if (vr.IsString)
            {
                string[] parts = SplitStrings(vr, data);
                return index < parts.Length ? parts[index] : null;
            }
            if (vr == DicomVR.AT)
            {
                return index * 4 + 4 <= data.Length
                    ? new DicomTag(BitConverter.ToUInt16(data, index * 4), BitConverter.ToUInt16(data, index * 4 + 2))
                    : null;
            }
            Type target = Nullable.GetUnderlyingType(wanted) ?? wanted;
            Type unit = IsRaw(vr) && IsNumeric(target) ? target : UnitType(vr) ?? typeof(byte);
            int size = SizeOf(unit);
            return (index + 1) * size <= data.Length ? ReadPrimitive(unit, data, index * size) : null;
        }

        private static object ConvertTo(object natural, Type wanted, DicomVR vr)
        {
            Type target = Nullable.GetUnderlyingType(wanted) ?? wanted;
            if (target.IsInstanceOfType(natural))
            {
                return natural;
            }
            if (target == typeof(string))
            {
                return natural is DicomTag tag ? ((uint)tag).ToString("X8") : Convert.ToString(natural, s_Invariant);
            }
            if (natural is string s)
            {
                if (target.IsEnum)
                {
                    return Enum.Parse(target, s, true);
                }
                if (target == typeof(DateTime))
                {
                    string withoutOffset = vr == DicomVR.DT && s.Length > 5 && (s[^5] == '+' || s[^5] == '-') ? s[..^5] : s;
                    return DateTime.ParseExact(withoutOffset, s_DateTimeFormats, s_Invariant, DateTimeStyles.None);
                }
                if (target == typeof(DicomTag))
                {
                    return (DicomTag)Convert.ToUInt32(s, 16);
                }
                return ToNumber(s, target);
            }
            if (target.IsEnum)
            {
                return Enum.ToObject(target, natural);
            }
            if (natural is DicomTag t)
            {
                return Convert.ChangeType((uint)t, target, s_Invariant);
            }
            return Convert.ChangeType(natural, target, s_Invariant);
        }

        private static object ToNumber(object value, Type target)
        {
            if (value is string s)
            {
                s = s.Trim();
                if (target == typeof(float) || target == typeof(double) || target == typeof(decimal))
                {
                    return Convert.ChangeType(double.Parse(s, NumberStyles.Float, s_Invariant), target, s_Invariant);
                }
                if (long.TryParse(s, NumberStyles.Integer, s_Invariant, out long integer))
                {
                    return Convert.ChangeType(integer, target, s_Invariant);
                }
                if (target == typeof(ulong))
                {
                    return ulong.Parse(s, s_Invariant);
                }
                return Convert.ChangeType(Math.Round(double.Parse(s, NumberStyles.Float, s_Invariant)), target, s_Invariant);
            }
            return Convert.ChangeType(value, target, s_Invariant);
        }

        #endregion Decoding

        #region Primitive types

        /// <summary>The VRs whose bytes may be read as any primitive type.</summary>
        private static bool IsRaw(DicomVR vr) => vr == DicomVR.OB || vr == DicomVR.UN || vr == DicomVR.OW || vr == DicomVR.OF ||
                                                  vr == DicomVR.OD || vr == DicomVR.OL || vr == DicomVR.OV;

        private static Type UnitType(DicomVR vr)
        {
            switch (vr.Code)
            {
                case "US": case "OW": return typeof(ushort);
                case "SS": return typeof(short);
                case "UL": case "OL": return typeof(uint);
                case "SL": return typeof(int);
                case "FL": case "OF": return typeof(float);
                case "FD": case "OD": return typeof(double);
                case "SV": return typeof(long);
                case "UV": case "OV": return typeof(ulong);
                default: return null;
            }
        }

        private static bool IsNumeric(Type type) => type.IsPrimitive && type != typeof(bool) && type != typeof(char) &&
                                                    type != typeof(IntPtr) && type != typeof(UIntPtr);

        private static int SizeOf(Type type) => System.Runtime.InteropServices.Marshal.SizeOf(type);

        private static object ReadPrimitive(Type type, byte[] data, int offset)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: return data[offset];
                case TypeCode.SByte: return (sbyte)data[offset];
                case TypeCode.Int16: return BitConverter.ToInt16(data, offset);
                case TypeCode.UInt16: return BitConverter.ToUInt16(data, offset);
                case TypeCode.Int32: return BitConverter.ToInt32(data, offset);
                case TypeCode.UInt32: return BitConverter.ToUInt32(data, offset);
                case TypeCode.Int64: return BitConverter.ToInt64(data, offset);
                case TypeCode.UInt64: return BitConverter.ToUInt64(data, offset);
                case TypeCode.Single: return BitConverter.ToSingle(data, offset);
                case TypeCode.Double: return BitConverter.ToDouble(data, offset);
                default: throw new InvalidCastException($"{type.Name} is not a primitive number");
            }
        }

        #endregion Primitive types
    }
}
