/*
 * Holds a float that has already been rounded through the logger's 21-bit packed form, so two
 * values that pack to the same code hold the same float and compare equal. Text from the logger
 * enters through FromHex or FromASCII, which check the length and hand the packed data to
 * DeltaFile. ToString with a Float21DataType writes it back in the chosen form, and every other
 * conversion goes through the stored float.
 */
using System;
using System.Linq;
using Valmebex.Logger.DeltaSeries.Additions;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// A number in the logger's packed 21-bit form, read from and written as six hex characters or
    /// three 7-bit characters.
    /// </summary>
    public struct Float21 : IConvertible
    {
        /// <summary>
        /// This is always the result of the round trip in the constructor, never the raw float that
        /// was passed in.
        /// </summary>
        private readonly float m_Value;

        public Float21(float value)
        {
            // Packs the value and unpacks it again, so the precision lost in packing is lost here,
            // when the value is built, rather than later when it is sent.
            m_Value = DeltaFile.CompressedTo32bitFloat(DeltaFile.EncodeToFloat21(value));
        }

        public float Value { get { return m_Value; } }

        public static Float21 FromHex(string hex)
        {
            // The length is checked first. Convert.ToUInt32 with base 16 then throws a
            // FormatException for any non-hex character, so bad text never reaches DeltaFile. Six
            // hex characters fit easily in a uint.
            if (hex.Length != 6)
                throw new FormatException("A 21-bit hex value has six characters: " + hex);
            // The text is high byte first, as EncodeToFloat21Hex writes it.
            return new Float21(DeltaFile.CompressedTo32bitFloat(Convert.ToUInt32(hex, 16)));
        }

        public static Float21 FromASCII(string text)
        {
            if (text.Length != 3)
                throw new FormatException("A 21-bit character value has three characters: " + text);
            // Each character is cast to a byte, which keeps only its low 8 bits. The three bytes
            // are then decoded from offset 0.
            return new Float21(DeltaFile.DecodeFloat(text.Select(c => (byte)c).ToList(), 0));
        }

        public string ToString(Float21DataType dataType)
        {
            // Any data type other than HexCharacters gives the three-character form.
            return dataType == Float21DataType.HexCharacters ? DeltaFile.EncodeToFloat21Hex(m_Value) : DeltaFile.EncodeToFloat21ASCII(m_Value);
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }

        /// <summary>
        /// Compares the rounded floats. GetHashCode hashes the same float, so values that are equal
        /// share a hash.
        /// </summary>
        public static bool operator ==(Float21 a, Float21 b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(Float21 a, Float21 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Float21 && (Float21)obj == this; }
        public override int GetHashCode() { return m_Value.GetHashCode(); }

        #region IConvertible, through the float value

        /// <summary>
        /// Boxes the float on each access, so the conversions below follow float's own IConvertible
        /// rules. That includes rounding and OverflowException for the integer types, and
        /// InvalidCastException for ToChar and ToDateTime.
        /// </summary>
        IConvertible Number { get { return m_Value; } }
        public TypeCode GetTypeCode() { return TypeCode.Single; }
        public bool ToBoolean(IFormatProvider provider) { return Number.ToBoolean(provider); }
        public byte ToByte(IFormatProvider provider) { return Number.ToByte(provider); }
        public char ToChar(IFormatProvider provider) { return Number.ToChar(provider); }
        public DateTime ToDateTime(IFormatProvider provider) { return Number.ToDateTime(provider); }
        public decimal ToDecimal(IFormatProvider provider) { return Number.ToDecimal(provider); }
        public double ToDouble(IFormatProvider provider) { return Number.ToDouble(provider); }
        public short ToInt16(IFormatProvider provider) { return Number.ToInt16(provider); }
        public int ToInt32(IFormatProvider provider) { return Number.ToInt32(provider); }
        public long ToInt64(IFormatProvider provider) { return Number.ToInt64(provider); }
        public sbyte ToSByte(IFormatProvider provider) { return Number.ToSByte(provider); }
        /// <summary>
        /// Returns the float directly, since it is already a Single.
        /// </summary>
        public float ToSingle(IFormatProvider provider) { return m_Value; }
        public string ToString(IFormatProvider provider) { return m_Value.ToString(provider); }
        public object ToType(Type conversionType, IFormatProvider provider) { return Number.ToType(conversionType, provider); }
        public ushort ToUInt16(IFormatProvider provider) { return Number.ToUInt16(provider); }
        public uint ToUInt32(IFormatProvider provider) { return Number.ToUInt32(provider); }
        public ulong ToUInt64(IFormatProvider provider) { return Number.ToUInt64(provider); }

        #endregion
    }
}
