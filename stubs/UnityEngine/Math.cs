// Stand-in for Unity's maths types (not Unity): Vector3, Quaternion (Unity's Euler order: z, then x, then y),
// Color, Mathf and Random.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float iX, float iY, float iZ) { x = iX; y = iY; z = iZ; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 iA, Vector3 iB) => new Vector3(iA.x + iB.x, iA.y + iB.y, iA.z + iB.z);
        public static Vector3 operator -(Vector3 iA, Vector3 iB) => new Vector3(iA.x - iB.x, iA.y - iB.y, iA.z - iB.z);
        public static Vector3 operator -(Vector3 iA) => new Vector3(-iA.x, -iA.y, -iA.z);
        public static Vector3 operator *(Vector3 iA, float iD) => new Vector3(iA.x * iD, iA.y * iD, iA.z * iD);
        public static Vector3 operator *(float iD, Vector3 iA) => iA * iD;
        public static Vector3 operator /(Vector3 iA, float iD) => new Vector3(iA.x / iD, iA.y / iD, iA.z / iD);
        /// <summary>Approximate, as in Unity.</summary>
        public static bool operator ==(Vector3 iA, Vector3 iB) => (iA - iB).magnitude < 1e-5f;
        public static bool operator !=(Vector3 iA, Vector3 iB) => !(iA == iB);
        public override bool Equals(object iOther) => iOther is Vector3 lOther && this == lOther;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static Vector3 Lerp(Vector3 iA, Vector3 iB, float iT) => iA + (iB - iA) * Mathf.Clamp01(iT);
        public static Vector3 Cross(Vector3 iA, Vector3 iB)
            => new Vector3(iA.y * iB.z - iA.z * iB.y, iA.z * iB.x - iA.x * iB.z, iA.x * iB.y - iA.y * iB.x);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float iX, float iY, float iZ, float iW) { x = iX; y = iY; z = iZ; w = iW; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float iAngle, Vector3 iAxis)
        {
            var lAxis = iAxis.normalized;
            float lHalf = iAngle * Mathf.Deg2Rad / 2f, lSin = MathF.Sin(lHalf);
            return new Quaternion(lAxis.x * lSin, lAxis.y * lSin, lAxis.z * lSin, MathF.Cos(lHalf));
        }

        public static Quaternion Euler(float iX, float iY, float iZ)
            => AngleAxis(iY, Vector3.up) * AngleAxis(iX, Vector3.right) * AngleAxis(iZ, Vector3.forward);
        public static Quaternion Euler(Vector3 iEuler) => Euler(iEuler.x, iEuler.y, iEuler.z);
        public static Quaternion Inverse(Quaternion iQ) => new Quaternion(-iQ.x, -iQ.y, -iQ.z, iQ.w);

        public static Quaternion operator *(Quaternion iA, Quaternion iB) => new Quaternion(
            iA.w * iB.x + iA.x * iB.w + iA.y * iB.z - iA.z * iB.y,
            iA.w * iB.y - iA.x * iB.z + iA.y * iB.w + iA.z * iB.x,
            iA.w * iB.z + iA.x * iB.y - iA.y * iB.x + iA.z * iB.w,
            iA.w * iB.w - iA.x * iB.x - iA.y * iB.y - iA.z * iB.z);

        public static Vector3 operator *(Quaternion iQ, Vector3 iV)
        {
            var lU = new Vector3(iQ.x, iQ.y, iQ.z);
            var lT = 2f * Vector3.Cross(lU, iV);
            return iV + iQ.w * lT + Vector3.Cross(lU, lT);
        }

        /// <summary>Angles in [0, 360) that Euler turns back into this rotation; z is 0 at gimbal lock.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 lF = this * Vector3.forward, lR = this * Vector3.right, lU = this * Vector3.up;
                if (MathF.Abs(lF.y) > 0.99999f)
                {
                    return Wrap(-90f * MathF.Sign(lF.y), MathF.Atan2(-lR.z, lR.x) * Mathf.Rad2Deg, 0f);
                }
                return Wrap(MathF.Asin(-lF.y) * Mathf.Rad2Deg, MathF.Atan2(lF.x, lF.z) * Mathf.Rad2Deg,
                    MathF.Atan2(lR.y, lU.y) * Mathf.Rad2Deg);
            }
        }

        private static Vector3 Wrap(float iX, float iY, float iZ)
            => new Vector3((iX % 360f + 360f) % 360f, (iY % 360f + 360f) % 360f, (iZ % 360f + 360f) % 360f);

        public static Quaternion LookRotation(Vector3 iForward, Vector3 iUp)
        {
            var lF = iForward.normalized;
            var lR = Vector3.Cross(iUp, lF).normalized;
            var lU = Vector3.Cross(lF, lR);
            float lTrace = lR.x + lU.y + lF.z, lS;
            if (lTrace > 0)
            {
                lS = MathF.Sqrt(lTrace + 1f) * 2f;
                return new Quaternion((lU.z - lF.y) / lS, (lF.x - lR.z) / lS, (lR.y - lU.x) / lS, lS / 4f);
            }
            if (lR.x > lU.y && lR.x > lF.z)
            {
                lS = MathF.Sqrt(1f + lR.x - lU.y - lF.z) * 2f;
                return new Quaternion(lS / 4f, (lU.x + lR.y) / lS, (lF.x + lR.z) / lS, (lU.z - lF.y) / lS);
            }
            if (lU.y > lF.z)
            {
                lS = MathF.Sqrt(1f + lU.y - lR.x - lF.z) * 2f;
                return new Quaternion((lU.x + lR.y) / lS, lS / 4f, (lF.y + lU.z) / lS, (lF.x - lR.z) / lS);
            }
            lS = MathF.Sqrt(1f + lF.z - lR.x - lU.y) * 2f;
            return new Quaternion((lF.x + lR.z) / lS, (lF.y + lU.z) / lS, lS / 4f, (lR.y - lU.x) / lS);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float iR, float iG, float iB, float iA = 1f) { r = iR; g = iG; b = iB; a = iA; }

        public static Color operator *(Color iC, float iD) => new Color(iC.r * iD, iC.g * iD, iC.b * iD, iC.a * iD);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float iF) => MathF.Abs(iF);
        public static float Sin(float iF) => MathF.Sin(iF);
        public static int Max(int iA, int iB) => Math.Max(iA, iB);
        public static int Min(int iA, int iB) => Math.Min(iA, iB);
        public static int FloorToInt(float iF) => (int)MathF.Floor(iF);
        public static float Clamp01(float iF) => Math.Clamp(iF, 0f, 1f);
        public static float Lerp(float iA, float iB, float iT) => iA + (iB - iA) * Clamp01(iT);
    }

    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        /// <summary>
        /// Seeds System.Random, so a given seed gives a different sequence of Range and value
        /// results than Unity's own generator with that seed.
        /// </summary>
        public static void InitState(int iSeed) => sRandom = new System.Random(iSeed);
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int iMin, int iMax) => iMax > iMin ? iMin + sRandom.Next(iMax - iMin) : iMin;
        /// <summary>The maximum is included.</summary>
        public static float Range(float iMin, float iMax) => iMin + (iMax - iMin) * (float)(sRandom.Next((1 << 24) + 1) / (double)(1 << 24));
        public static float value => Range(0f, 1f);
    }
}
