// Stand-in for Unity's Color, Color32 and ColorUtility: colours as plain values, and the
// parsing of "#RGB", "#RGBA", "#RRGGBB" and "#RRGGBBAA" strings.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float aR, float aG, float aB, float aA)
		{
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}

		public Color(float aR, float aG, float aB) : this(aR, aG, aB, 1f) { }

		public static Color white	{ get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black	{ get { return new Color(0f, 0f, 0f, 1f); } }

		public static bool operator ==(Color aA, Color aB)
		{
			float tR = aA.r - aB.r, tG = aA.g - aB.g, tB = aA.b - aB.b, tA = aA.a - aB.a;
			return tR * tR + tG * tG + tB * tB + tA * tA < 1e-10f;
		}
		public static bool operator !=(Color aA, Color aB)	{ return !(aA == aB); }

		public static implicit operator Color(Color32 aC)
		{
			return new Color(aC.r / 255f, aC.g / 255f, aC.b / 255f, aC.a / 255f);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte aR, byte aG, byte aB, byte aA)
		{
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}
	}

	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string aText, out Color aColor)
		{
			aColor = new Color(0f, 0f, 0f, 1f);
			// This stub gives false for any text without a leading "#", while Unity also parses a
			// colour name such as "red" written without one.
			if (aText == null || !aText.StartsWith("#"))
			{
				return false;
			}
			string tHex = aText.Substring(1);
			uint tValue;
			if (!uint.TryParse(tHex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out tValue))
			{
				return false;
			}
			// Each digit of the short forms stands for two equal digits ("#F80" is "#FF8800").
			int tDigits = tHex.Length;
			if (tDigits == 3 || tDigits == 4)
			{
				uint tLong = 0;
				for (int i = 0; i < tDigits; i++)
				{
					tLong = (tLong << 8) | (((tValue >> (4 * (tDigits - 1 - i))) & 0xF) * 0x11);
				}
				tValue = tLong;
				tDigits *= 2;
			}
			if (tDigits == 6)
			{
				tValue = (tValue << 8) | 0xFF;
			}
			else if (tDigits != 8)
			{
				return false;
			}
			aColor = new Color32((byte)(tValue >> 24), (byte)(tValue >> 16), (byte)(tValue >> 8), (byte)tValue);
			return true;
		}
	}
}
