// Stands in for ScottGarland.BigInteger (arbitrary-size integer class) plus the game's helpers on it,
// over System.Numerics.BigInteger.
using System;
using System.Globalization;
using N = System.Numerics.BigInteger;

namespace ScottGarland
{
	public class BigInteger
	{
		readonly N v;
		static readonly CultureInfo ci = CultureInfo.InvariantCulture;

		BigInteger(N n) { v = n; }
		public BigInteger(long l) { v = l; }
		public BigInteger(ulong u) { v = u; }
		public BigInteger(string sDigits) { v = N.Parse(sDigits, ci); }

		public static implicit operator BigInteger(int i) { return new BigInteger((long)i); }
		public static implicit operator BigInteger(long l) { return new BigInteger(l); }
		// explicit, so a uint or int argument never has to choose between long and ulong
		public static explicit operator BigInteger(ulong u) { return new BigInteger(u); }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.v + b.v); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.v - b.v); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.v * b.v); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.v / b.v); }
		public static BigInteger operator ++(BigInteger a) { return new BigInteger(a.v + 1); }
		public static bool operator <(BigInteger a, BigInteger b) { return a.v < b.v; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.v <= b.v; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.v > b.v; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.v >= b.v; }
		public static bool operator ==(BigInteger a, BigInteger b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
		public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }

		public bool IsZero { get { return v.IsZero; } }
		public bool IsNegative { get { return v.Sign < 0; } }
		public override bool Equals(object obj) { BigInteger b = obj as BigInteger; return !ReferenceEquals(b, null) && v == b.v; }
		public override int GetHashCode() { return v.GetHashCode(); }
		public override string ToString() { return v.ToString(ci); }

		// a * f truncated toward zero; the factor is taken as the decimal it reads as (7 digits), exact for any a
		public static BigInteger MultiplyFloat(BigInteger a, float f) { return Math.Abs(f) < 1e15f ? Mul(a, (decimal)f) : MultiplyDouble(a, f); }

		// a * d truncated toward zero; d as a decimal ratio (15 digits), a huge d as a whole number
		public static BigInteger MultiplyDouble(BigInteger a, double d) { return Math.Abs(d) < 1e15 ? Mul(a, (decimal)d) : new BigInteger(a.v * new N(d)); }

		static BigInteger Mul(BigInteger a, decimal m)
		{
			N den = N.Pow(10, m.Scale);
			return new BigInteger(a.v * new N(m * (decimal)den) / den);
		}

		// a / b as float; both are shifted down first so that huge values still fit a double
		public static float DivideToFloat(BigInteger a, BigInteger b)
		{
			int iShift = (int)Math.Max(0, Math.Max(a.v.GetBitLength(), b.v.GetBitLength()) - 1000);
			return (float)((double)(a.v >> iShift) / (double)(b.v >> iShift));
		}

		// short form: below a million all digits with commas ("999,999"), then 3 digits + 2 decimals
		// (truncated) and a unit: M, B, T, then aa, ab, ... zz ("1.23M", "45.60aa")
		public string ToStringFormat() { return Short(1000000); }

		// long form for prices: all digits with commas below a billion ("123,456,789"), then as ToStringFormat
		public string ToStringFormatL() { return Short(1000000000); }

		// all digits with thousands commas ("12,345,678")
		public string ToStringFormatComma() { return v.ToString("N0", ci); }

		string Short(long lLimit)
		{
			if (N.Abs(v) < lLimit)
				return ToStringFormatComma();
			string s = N.Abs(v).ToString(ci);
			int iGroup = (s.Length - 1) / 3, iInt = s.Length - iGroup * 3;
			string sUnit = iGroup == 2 ? "M" : iGroup == 3 ? "B" : iGroup == 4 ? "T"
				: iGroup - 5 < 676 ? "" + (char)('a' + (iGroup - 5) / 26) + (char)('a' + (iGroup - 5) % 26)
				: "e" + iGroup * 3;
			return (v.Sign < 0 ? "-" : "") + s.Substring(0, iInt) + "." + s.Substring(iInt, 2) + sUnit;
		}
	}
}
