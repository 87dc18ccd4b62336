// Stand-in for UNet's message serialization: NetworkWriter and NetworkReader really encode and
// decode (little-endian fixed widths, 7-bit varints for packed values, strings as a packed byte
// count and UTF-8), plus the message, id and attribute types that travel with them.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
	public class NetworkWriter
	{
		private readonly List<byte> mBytes = new List<byte>();

		public void Write(short aValue)		{ Write((int)aValue, 2); }
		public void Write(int aValue)		{ Write(aValue, 4); }
		public void Write(bool aValue)		{ mBytes.Add(aValue ? (byte)1 : (byte)0); }

		/// <summary>
		/// A null string is written as empty, as in Unity, but its byte count goes first as a
		/// packed varint, where Unity writes a two-byte count, so the bytes differ from Unity's.
		/// </summary>
		public void Write(string aValue)
		{
			byte[] tBytes = Encoding.UTF8.GetBytes(aValue ?? string.Empty);
			WritePackedUInt32((uint)tBytes.Length);
			mBytes.AddRange(tBytes);
		}

		public void Write(NetworkInstanceId aValue)	{ WritePackedUInt32(aValue.Value); }

		/// <summary>
		/// Seven bits per byte, lowest group first, with the top bit set while more bytes follow:
		/// 300 gives 0xAC then 0x02. Unity packs values up to 240 in one byte and larger ones after
		/// a marker byte instead.
		/// </summary>
		public void WritePackedUInt32(uint aValue)
		{
			while (aValue >= 0x80)
			{
				mBytes.Add((byte)(aValue | 0x80));
				aValue >>= 7;
			}
			mBytes.Add((byte)aValue);
		}

		private void Write(int aValue, int aCount)
		{
			for (int i = 0; i < aCount; i++)
			{
				mBytes.Add((byte)(aValue >> (8 * i)));
			}
		}

		internal byte[] ToArray() { return mBytes.ToArray(); }
	}

	public class NetworkReader
	{
		private readonly byte[] mBytes;
		private int mPosition;

		public NetworkReader(byte[] aBytes)
		{
			mBytes = aBytes;
		}

		private byte ReadByte()
		{
			return mBytes[mPosition++];
		}

		private int Read(int aCount)
		{
			int tValue = 0;
			for (int i = 0; i < aCount; i++)
			{
				tValue |= ReadByte() << (8 * i);
			}
			return tValue;
		}

		internal short ReadInt16()	{ return (short)Read(2); }
		public int ReadInt32()		{ return Read(4); }
		public bool ReadBoolean()	{ return ReadByte() != 0; }

		public uint ReadPackedUInt32()
		{
			uint tValue = 0;
			for (int tShift = 0; tShift < 35; tShift += 7)
			{
				byte tByte = ReadByte();
				tValue |= (uint)(tByte & 0x7F) << tShift;
				if (tByte < 0x80)
				{
					return tValue;
				}
			}
			throw new FormatException("NetworkReader: packed value longer than 5 bytes");
		}

		public string ReadString()
		{
			int tCount = (int)ReadPackedUInt32();
			string tValue = Encoding.UTF8.GetString(mBytes, mPosition, tCount);
			mPosition += tCount;
			return tValue;
		}

		internal NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }
	}

	public struct NetworkInstanceId
	{
		public readonly uint Value;

		internal NetworkInstanceId(uint aValue)
		{
			Value = aValue;
		}

		public override string ToString() { return Value.ToString(); }
	}

	public class MsgType
	{
		public const short Rpc		= 2;
		public const short Command	= 5;
	}

	public abstract class MessageBase
	{
		public virtual void Serialize(NetworkWriter writer) { }
		public virtual void Deserialize(NetworkReader reader) { }
	}

	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	public class NetworkMessage
	{
		public NetworkConnection conn;
		internal NetworkReader reader;

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg tMessage = new TMsg();
			tMessage.Deserialize(reader);
			return tMessage;
		}
	}

	/// <summary>
	/// A remote peer would compare the behaviours' names and channel counts when it connects, but
	/// every peer here is this one process, so nothing is recorded.
	/// </summary>
	public class NetworkCRC
	{
		public static void RegisterBehaviour(string name, int channel) { }
	}

	public class ConnectionConfig
	{
		public byte NetworkDropThreshold;
		public byte OverflowDropThreshold;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute { }
}
