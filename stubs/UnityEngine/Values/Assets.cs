// Stand-in for Unity's asset classes: Texture, Texture2D, RenderTexture, Sprite, Material, Font,
// TextAsset and AudioClip, and WWW for loading a local file. Nothing is drawn or played: a
// texture knows its size (a loaded PNG its real one, from its header) and writes a valid PNG; a
// clip knows its length from its WAV header.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum SpriteMeshType
	{
		Tight
	}

	public enum AudioType
	{
		WAV
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private byte[] mPng;

		public Texture2D(int aWidth, int aHeight)
		{
			width = aWidth;
			height = aHeight;
		}

		// Takes a PNG: its size comes from the IHDR chunk that opens it, and its bytes are kept.
		public bool LoadImage(byte[] aData)
		{
			byte[] tSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (aData == null || aData.Length < 24 || Encoding.ASCII.GetString(aData, 12, 4) != "IHDR")
			{
				return false;
			}
			for (int i = 0; i < tSignature.Length; i++)
			{
				if (aData[i] != tSignature[i])
				{
					return false;
				}
			}
			width = ReadBigEndian(aData, 16);
			height = ReadBigEndian(aData, 20);
			mPng = (byte[])aData.Clone();
			return true;
		}

		// The loaded PNG as it was, or else a fully transparent image of this size.
		public byte[] EncodeToPNG()
		{
			if (mPng != null)
			{
				return (byte[])mPng.Clone();
			}
			MemoryStream tFile = new MemoryStream();
			tFile.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

			byte[] tHeader = new byte[13];
			WriteBigEndian(tHeader, 0, (uint)width);
			WriteBigEndian(tHeader, 4, (uint)height);
			tHeader[8] = 8;		// bits per channel
			tHeader[9] = 6;		// RGBA
			WriteChunk(tFile, "IHDR", tHeader);

			// Each row is a filter byte (none) and width RGBA pixels, all zero.
			byte[] tRows = new byte[(1 + 4 * width) * height];
			MemoryStream tZlib = new MemoryStream();
			tZlib.WriteByte(0x78);
			tZlib.WriteByte(0x9C);
			using (DeflateStream tDeflate = new DeflateStream(tZlib, CompressionMode.Compress, true))
			{
				tDeflate.Write(tRows, 0, tRows.Length);
			}
			uint tA = 1, tB = 0;
			foreach (byte tByte in tRows)
			{
				tA = (tA + tByte) % 65521;
				tB = (tB + tA) % 65521;
			}
			byte[] tAdler = new byte[4];
			WriteBigEndian(tAdler, 0, (tB << 16) | tA);
			tZlib.Write(tAdler, 0, 4);
			WriteChunk(tFile, "IDAT", tZlib.ToArray());

			WriteChunk(tFile, "IEND", new byte[0]);
			return tFile.ToArray();
		}

		private static void WriteChunk(Stream aFile, string aType, byte[] aData)
		{
			byte[] tChunk = new byte[12 + aData.Length];
			WriteBigEndian(tChunk, 0, (uint)aData.Length);
			Encoding.ASCII.GetBytes(aType, 0, 4, tChunk, 4);
			Array.Copy(aData, 0, tChunk, 8, aData.Length);
			uint tCrc = 0xFFFFFFFFu;
			for (int i = 4; i < 8 + aData.Length; i++)
			{
				tCrc ^= tChunk[i];
				for (int k = 0; k < 8; k++)
				{
					tCrc = (tCrc & 1) != 0 ? (tCrc >> 1) ^ 0xEDB88320u : tCrc >> 1;
				}
			}
			WriteBigEndian(tChunk, 8 + aData.Length, ~tCrc);
			aFile.Write(tChunk, 0, tChunk.Length);
		}

		private static int ReadBigEndian(byte[] aData, int aAt)
		{
			return (aData[aAt] << 24) | (aData[aAt + 1] << 16) | (aData[aAt + 2] << 8) | aData[aAt + 3];
		}

		private static void WriteBigEndian(byte[] aData, int aAt, uint aValue)
		{
			aData[aAt] = (byte)(aValue >> 24);
			aData[aAt + 1] = (byte)(aValue >> 16);
			aData[aAt + 2] = (byte)(aValue >> 8);
			aData[aAt + 3] = (byte)aValue;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int aWidth, int aHeight, int aDepth)
		{
			width = aWidth;
			height = aHeight;
		}

		// No GPU memory stands behind the stand-in's texture.
		public void Release() { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		private Sprite() { }

		public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot, float aPixelsPerUnit, uint aExtrude, SpriteMeshType aMeshType)
		{
			return new Sprite { rect = aRect };
		}
	}

	public class Material : Object
	{
		// Nothing is drawn, so the texture goes nowhere.
		public void SetTexture(string aName, Texture aTexture) { }
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string aText)
		{
			text = aText;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		internal AudioClip() { }
	}

	// Reads a local file (a path, or a file:// URL) at once, so it is done as soon as it is made.
	public class WWW
	{
		private readonly string mPath;
		private readonly byte[] mData;

		public WWW(string aUrl)
		{
			mPath = aUrl.StartsWith("file://") ? aUrl.Substring(7) : aUrl;
			if (File.Exists(mPath))
			{
				mData = File.ReadAllBytes(mPath);
			}
		}

		public bool isDone { get { return true; } }

		// A RIFF/WAVE file: the length is the data bytes over the bytes a second of sound takes.
		// Anything else gives null.
		public AudioClip GetAudioClip(bool aThreeD, bool aStream, AudioType aType)
		{
			if (mData == null || mData.Length < 12 || Encoding.ASCII.GetString(mData, 0, 4) != "RIFF" || Encoding.ASCII.GetString(mData, 8, 4) != "WAVE")
			{
				return null;
			}
			double tBytesPerSecond = 0;
			for (int tAt = 12; tAt + 8 <= mData.Length; )
			{
				string tId = Encoding.ASCII.GetString(mData, tAt, 4);
				long tSize = BitConverter.ToUInt32(mData, tAt + 4);
				tAt += 8;
				if (tId == "fmt " && tSize >= 16 && tAt + 16 <= mData.Length)
				{
					int tChannels = BitConverter.ToUInt16(mData, tAt + 2);
					int tRate = BitConverter.ToInt32(mData, tAt + 4);
					int tBits = BitConverter.ToUInt16(mData, tAt + 14);
					tBytesPerSecond = tChannels * (tBits / 8.0) * tRate;
				}
				else if (tId == "data" && tBytesPerSecond > 0)
				{
					AudioClip tClip = new AudioClip();
					tClip.name = Path.GetFileNameWithoutExtension(mPath);
					tClip.length = (float)(Math.Min(tSize, mData.Length - tAt) / tBytesPerSecond);
					return tClip;
				}
				tAt += (int)Math.Min(tSize + (tSize & 1), int.MaxValue - tAt);
			}
			return null;
		}
	}
}
