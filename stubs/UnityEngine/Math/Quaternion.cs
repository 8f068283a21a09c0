// Engine stand-in (UnityEngine): rotations as unit quaternions.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A rotation, with Unity's conventions: left-handed space, Euler angles in degrees applied
    /// Z first, then X, then Y (q = qY * qX * qZ), q * v rotates v, a * b applies b then a.
    /// == is approximate (dot product above 1 - 1e-6), Equals is exact.
    /// </summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public const float kEpsilon = 0.000001F;

        public float x;
        public float y;
        public float z;
        public float w;

        private static readonly Quaternion identityQuaternion = new Quaternion(0F, 0F, 0F, 1F);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return identityQuaternion; }
        }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    case 3: return w;
                    default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    case 3: w = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
        }

        /// <summary>
        /// The rotation as Euler angles in degrees, each in [0, 360) (values within about
        /// -0.0057 of zero stay slightly negative rather than wrapping to 360, as in Unity).
        /// x is in [0, 90] or [270, 360). Setting it is the same as assigning Euler(value).
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
            set { this = Euler(value); }
        }

        public Quaternion normalized
        {
            get { return Normalize(this); }
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        /// <summary>Rotation by z degrees about z, then x about x, then y about y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * (Math.PI / 180.0) * 0.5;
            double hy = y * (Math.PI / 180.0) * 0.5;
            double hz = z * (Math.PI / 180.0) * 0.5;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            // qY * qX * qZ expanded.
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>Rotation of angle degrees about axis (clockwise looking along the axis, left-handed).</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double mag = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (mag < 1e-6)
            {
                return identity;
            }
            double half = angle * (Math.PI / 180.0) * 0.5;
            double s = Math.Sin(half) / mag;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        /// <summary>
        /// Rotation whose forward (z) axis points along forward and whose up (y) axis is as close
        /// to upwards as possible. A zero forward gives identity; an upwards that is parallel to
        /// forward falls back to FromToRotation(Vector3.forward, forward).
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fMag = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fMag < Vector3.kEpsilon)
            {
                // A zero forward returns identity here without any message; Unity also returns
                // identity in this case, but it also writes a log message saying that the look
                // rotation viewing vector is zero.
                return identity;
            }
            fx /= fMag;
            fy /= fMag;
            fz /= fMag;
            // right = Cross(upwards, forward)
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rMag = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rMag < Vector3.kEpsilon)
            {
                return FromToRotation(Vector3.forward, forward);
            }
            rx /= rMag;
            ry /= rMag;
            rz /= rMag;
            // up = Cross(forward, right)
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;
            return FromBasis(rx, ry, rz, ux, uy, uz, fx, fy, fz);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public void SetLookRotation(Vector3 view)
        {
            this = LookRotation(view, Vector3.up);
        }

        public void SetLookRotation(Vector3 view, Vector3 up)
        {
            this = LookRotation(view, up);
        }

        /// <summary>The shortest rotation that turns fromDirection onto toDirection.</summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            double ax = fromDirection.x, ay = fromDirection.y, az = fromDirection.z;
            double bx = toDirection.x, by = toDirection.y, bz = toDirection.z;
            double aMag = Math.Sqrt(ax * ax + ay * ay + az * az);
            double bMag = Math.Sqrt(bx * bx + by * by + bz * bz);
            if (aMag < Vector3.kEpsilon || bMag < Vector3.kEpsilon)
            {
                return identity;
            }
            ax /= aMag; ay /= aMag; az /= aMag;
            bx /= bMag; by /= bMag; bz /= bMag;
            double d = ax * bx + ay * by + az * bz;
            if (d < -0.999999)
            {
                // Opposite directions: half turn about any axis perpendicular to from.
                double px = 0, py = -az, pz = ay; // Cross(right, a)
                if (py * py + pz * pz < 1e-6)
                {
                    px = az; py = 0; pz = -ax; // Cross(up, a)
                }
                double pMag = Math.Sqrt(px * px + py * py + pz * pz);
                return new Quaternion((float)(px / pMag), (float)(py / pMag), (float)(pz / pMag), 0F);
            }
            double cx = ay * bz - az * by;
            double cy = az * bx - ax * bz;
            double cz = ax * by - ay * bx;
            double qw = 1.0 + d;
            double n = Math.Sqrt(cx * cx + cy * cy + cz * cz + qw * qw);
            return new Quaternion((float)(cx / n), (float)(cy / n), (float)(cz / n), (float)(qw / n));
        }

        public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            this = FromToRotation(fromDirection, toDirection);
        }

        /// <summary>The inverse of a unit quaternion (its conjugate, as in Unity).</summary>
        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        /// <summary>Angle in degrees (0..180) between two rotations.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1.0F);
            return IsEqualUsingDot(dot) ? 0.0f : (float)Math.Acos(dot) * 2.0F * Mathf.Rad2Deg;
        }

        /// <summary>Spherical interpolation along the shorter arc, t clamped to [0, 1].</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
            double bx = b.x, by = b.y, bz = b.z, bw = b.w;
            if (dot < 0.0)
            {
                dot = -dot;
                bx = -bx; by = -by; bz = -bz; bw = -bw;
            }
            if (dot < 0.95)
            {
                double angle = Math.Acos(dot);
                double sinInv = 1.0 / Math.Sin(angle);
                double s0 = Math.Sin(angle * (1.0 - t)) * sinInv;
                double s1 = Math.Sin(angle * t) * sinInv;
                return new Quaternion(
                    (float)(a.x * s0 + bx * s1),
                    (float)(a.y * s0 + by * s1),
                    (float)(a.z * s0 + bz * s1),
                    (float)(a.w * s0 + bw * s1));
            }
            // Nearly the same rotation: normalized linear interpolation is accurate enough.
            return NormalizedLerp(a, bx, by, bz, bw, t);
        }

        /// <summary>Normalized linear interpolation along the shorter arc, t clamped to [0, 1].</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0.0F)
            {
                return NormalizedLerp(a, -b.x, -b.y, -b.z, -b.w, t);
            }
            return NormalizedLerp(a, b.x, b.y, b.z, b.w, t);
        }

        /// <summary>Turns from toward to by at most maxDegreesDelta degrees.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0.0f)
            {
                return to;
            }
            return SlerpUnclamped(from, to, Math.Min(1.0f, maxDegreesDelta / angle));
        }

        /// <summary>Composition: the result applies rhs first, then lhs.</summary>
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        /// <summary>Rotates point by rotation.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2F;
            float y = rotation.y * 2F;
            float z = rotation.z * 2F;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;

            Vector3 res;
            res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
            return res;
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return IsEqualUsingDot(Dot(lhs, rhs));
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion))
            {
                return false;
            }
            return Equals((Quaternion)other);
        }

        public bool Equals(Quaternion other)
        {
            return x == other.x && y == other.y && z == other.z && w == other.w;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return ToString("F1");
        }

        public string ToString(string format)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})",
                x.ToString(format, CultureInfo.InvariantCulture),
                y.ToString(format, CultureInfo.InvariantCulture),
                z.ToString(format, CultureInfo.InvariantCulture),
                w.ToString(format, CultureInfo.InvariantCulture));
        }

        private static bool IsEqualUsingDot(float dot)
        {
            return dot > 1.0f - kEpsilon;
        }

        private static Quaternion NormalizedLerp(Quaternion a, double bx, double by, double bz, double bw, float t)
        {
            double x = a.x + t * (bx - a.x);
            double y = a.y + t * (by - a.y);
            double z = a.z + t * (bz - a.z);
            double w = a.w + t * (bw - a.w);
            double n = Math.Sqrt(x * x + y * y + z * z + w * w);
            if (n < 1e-12)
            {
                return identity;
            }
            return new Quaternion((float)(x / n), (float)(y / n), (float)(z / n), (float)(w / n));
        }

        /// <summary>Quaternion of the rotation matrix whose columns are the axes r, u and f.</summary>
        private static Quaternion FromBasis(double m00, double m10, double m20, double m01, double m11, double m21, double m02, double m12, double m22)
        {
            double trace = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                qw = 0.25 * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                qw = (m21 - m12) / s;
                qx = 0.25 * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25 * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25 * s;
            }
            double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
        }

        /// <summary>Euler angles in radians (Z, X, Y order), x in [-pi/2, pi/2].</summary>
        private static Vector3 ToEulerRad(Quaternion q)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double n = Math.Sqrt(x * x + y * y + z * z + w * w);
            if (n < 1e-12)
            {
                return Vector3.zero;
            }
            x /= n; y /= n; z /= n; w /= n;

            // Matrix entries of R = Ry * Rx * Rz; m12 = -sin(ex).
            double m12 = 2.0 * (y * z - w * x);
            double ex, ey, ez;
            if (m12 < -0.999999 || m12 > 0.999999)
            {
                // Gimbal lock (ex = +-90): y and z turn about the same axis, so put it all in y.
                ex = m12 < 0 ? Math.PI * 0.5 : -Math.PI * 0.5;
                double m20 = 2.0 * (x * z - w * y);
                double m00 = 1.0 - 2.0 * (y * y + z * z);
                ey = Math.Atan2(-m20, m00);
                ez = 0.0;
            }
            else
            {
                ex = Math.Asin(-m12);
                double m02 = 2.0 * (x * z + w * y);
                double m22 = 1.0 - 2.0 * (x * x + y * y);
                double m10 = 2.0 * (x * y + w * z);
                double m11 = 1.0 - 2.0 * (x * x + z * z);
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            return new Vector3((float)ex, (float)ey, (float)ez);
        }

        private static Vector3 MakePositive(Vector3 euler)
        {
            float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            float positiveFlip = 360.0f + negativeFlip;
            for (int i = 0; i < 3; i++)
            {
                if (euler[i] < negativeFlip)
                {
                    euler[i] += 360.0f;
                }
                else if (euler[i] > positiveFlip)
                {
                    euler[i] -= 360.0f;
                }
                if (euler[i] == 0.0f)
                {
                    euler[i] = 0.0f; // no "-0.0"
                }
            }
            return euler;
        }
    }
}
