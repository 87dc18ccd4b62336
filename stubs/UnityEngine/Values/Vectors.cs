// Stand-in for Unity's Vector2, Vector3, Quaternion, Rect and Bounds: plain value types with the
// members and operators the game uses.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float aX, float aY)
		{
			x = aX;
			y = aY;
		}

		public static Vector2 zero	{ get { return new Vector2(0f, 0f); } }
		public static Vector2 one	{ get { return new Vector2(1f, 1f); } }
		public static Vector2 up	{ get { return new Vector2(0f, 1f); } }
		public static Vector2 down	{ get { return new Vector2(0f, -1f); } }
		public static Vector2 right	{ get { return new Vector2(1f, 0f); } }

		public float this[int aIndex]
		{
			// Unity throws for an index other than 0 or 1. In this stub any index but 0 gives y,
			// and the indexer can't be written.
			get { return aIndex == 0 ? x : y; }
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get
			{
				float tLength = magnitude;
				return tLength > 1e-5f ? this / tLength : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Dot(Vector2 aA, Vector2 aB)				{ return aA.x * aB.x + aA.y * aB.y; }
		public static float Distance(Vector2 aA, Vector2 aB)		{ return (aA - aB).magnitude; }

		public static Vector2 operator +(Vector2 aA, Vector2 aB)	{ return new Vector2(aA.x + aB.x, aA.y + aB.y); }
		public static Vector2 operator -(Vector2 aA, Vector2 aB)	{ return new Vector2(aA.x - aB.x, aA.y - aB.y); }
		public static Vector2 operator -(Vector2 aA)				{ return new Vector2(-aA.x, -aA.y); }
		public static Vector2 operator *(Vector2 aA, float aF)		{ return new Vector2(aA.x * aF, aA.y * aF); }
		public static Vector2 operator /(Vector2 aA, float aF)		{ return new Vector2(aA.x / aF, aA.y / aF); }

		public static implicit operator Vector2(Vector3 aV)			{ return new Vector2(aV.x, aV.y); }
		public static implicit operator Vector3(Vector2 aV)			{ return new Vector3(aV.x, aV.y, 0f); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float aX, float aY, float aZ)
		{
			x = aX;
			y = aY;
			z = aZ;
		}

		public static Vector3 zero		{ get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one		{ get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up		{ get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down		{ get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right		{ get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left		{ get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 forward	{ get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float tLength = magnitude;
				return tLength > 1e-5f ? this / tLength : zero;
			}
		}

		public static float Distance(Vector3 aA, Vector3 aB)		{ return (aA - aB).magnitude; }

		internal static Vector3 Cross(Vector3 aA, Vector3 aB)
		{
			return new Vector3(aA.y * aB.z - aA.z * aB.y, aA.z * aB.x - aA.x * aB.z, aA.x * aB.y - aA.y * aB.x);
		}

		public static Vector3 operator +(Vector3 aA, Vector3 aB)	{ return new Vector3(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z); }
		public static Vector3 operator -(Vector3 aA, Vector3 aB)	{ return new Vector3(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z); }
		public static Vector3 operator -(Vector3 aA)				{ return new Vector3(-aA.x, -aA.y, -aA.z); }
		public static Vector3 operator *(Vector3 aA, float aF)		{ return new Vector3(aA.x * aF, aA.y * aF, aA.z * aF); }
		public static Vector3 operator /(Vector3 aA, float aF)		{ return new Vector3(aA.x / aF, aA.y / aF, aA.z / aF); }
		public static bool operator ==(Vector3 aA, Vector3 aB)		{ return (aA - aB).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 aA, Vector3 aB)		{ return !(aA == aB); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float aX, float aY, float aZ, float aW)
		{
			x = aX;
			y = aY;
			z = aZ;
			w = aW;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Degrees; turns about z first, then x, then y.
		public static Quaternion Euler(float aX, float aY, float aZ)
		{
			return Axis(aY, 0f, 1f, 0f) * Axis(aX, 1f, 0f, 0f) * Axis(aZ, 0f, 0f, 1f);
		}

		private static Quaternion Axis(float aDegrees, float aX, float aY, float aZ)
		{
			double tHalf = aDegrees * Math.PI / 360.0;
			float tSin = (float)Math.Sin(tHalf);
			return new Quaternion(aX * tSin, aY * tSin, aZ * tSin, (float)Math.Cos(tHalf));
		}

		// The rotation whose z axis points along aForward and whose y axis leans towards aUp.
		public void SetLookRotation(Vector3 aForward, Vector3 aUp)
		{
			Vector3 tZ = aForward.normalized;
			Vector3 tX = Vector3.Cross(aUp, tZ).normalized;
			if (tZ == Vector3.zero || tX == Vector3.zero)
			{
				return;
			}
			Vector3 tY = Vector3.Cross(tZ, tX);
			float tTrace = tX.x + tY.y + tZ.z;
			if (tTrace > 0f)
			{
				float tS = (float)Math.Sqrt(tTrace + 1f) * 2f;
				this = new Quaternion((tY.z - tZ.y) / tS, (tZ.x - tX.z) / tS, (tX.y - tY.x) / tS, 0.25f * tS);
			}
			else if (tX.x > tY.y && tX.x > tZ.z)
			{
				float tS = (float)Math.Sqrt(1f + tX.x - tY.y - tZ.z) * 2f;
				this = new Quaternion(0.25f * tS, (tY.x + tX.y) / tS, (tZ.x + tX.z) / tS, (tY.z - tZ.y) / tS);
			}
			else if (tY.y > tZ.z)
			{
				float tS = (float)Math.Sqrt(1f + tY.y - tX.x - tZ.z) * 2f;
				this = new Quaternion((tY.x + tX.y) / tS, 0.25f * tS, (tZ.y + tY.z) / tS, (tZ.x - tX.z) / tS);
			}
			else
			{
				float tS = (float)Math.Sqrt(1f + tZ.z - tX.x - tY.y) * 2f;
				this = new Quaternion((tZ.x + tX.z) / tS, (tZ.y + tY.z) / tS, 0.25f * tS, (tX.y - tY.x) / tS);
			}
		}

		public static Quaternion operator *(Quaternion aA, Quaternion aB)
		{
			return new Quaternion(
				aA.w * aB.x + aA.x * aB.w + aA.y * aB.z - aA.z * aB.y,
				aA.w * aB.y - aA.x * aB.z + aA.y * aB.w + aA.z * aB.x,
				aA.w * aB.z + aA.x * aB.y - aA.y * aB.x + aA.z * aB.w,
				aA.w * aB.w - aA.x * aB.x - aA.y * aB.y - aA.z * aB.z);
		}

		public static Vector3 operator *(Quaternion aQ, Vector3 aV)
		{
			Vector3 tAxis = new Vector3(aQ.x, aQ.y, aQ.z);
			Vector3 tT = Vector3.Cross(tAxis, aV) * 2f;
			return aV + tT * aQ.w + Vector3.Cross(tAxis, tT);
		}
	}

	public struct Rect
	{
		public float width;
		public float height;

		/// <summary>
		/// aX and aY are ignored in this stub, so the rectangle keeps only its size, while Unity's
		/// Rect keeps its position as well.
		/// </summary>
		public Rect(float aX, float aY, float aWidth, float aHeight)
		{
			width = aWidth;
			height = aHeight;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 aCenter, Vector3 aSize)
		{
			center = aCenter;
			size = aSize;
		}

		public bool Contains(Vector3 aPoint)
		{
			Vector3 tD = aPoint - center;
			return Math.Abs(tD.x) <= size.x * 0.5f && Math.Abs(tD.y) <= size.y * 0.5f && Math.Abs(tD.z) <= size.z * 0.5f;
		}
	}
}
