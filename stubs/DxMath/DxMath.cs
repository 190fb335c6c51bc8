// DxMath の代用品: ホストのベクトル・クォータニオン計算のうち、UgoBone が呼ぶものだけを実装する。
using System;

namespace DxMath {
    public struct Vector3 {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) {
            X = x; Y = y; Z = z;
        }

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public static readonly Vector3 UnitX = new Vector3(1, 0, 0);
        public static readonly Vector3 UnitY = new Vector3(0, 1, 0);
        public static readonly Vector3 UnitZ = new Vector3(0, 0, 1);

        // 長さ 1 に正規化
        public void Normalize() {
            float l = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
            X /= l; Y /= l; Z /= l;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a) {
            return new Vector3(-a.X, -a.Y, -a.Z);
        }
    }

    public struct Vector4 {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) {
            X = x; Y = y; Z = z; W = w;
        }
    }

    public struct Quaternion {
        public float X, Y, Z, W;

        public Quaternion(Vector3 v, float w) {
            X = v.X; Y = v.Y; Z = v.Z; W = w;
        }

        // 単位ベクトル axis 周りに angle ラジアン回す回転
        public static Quaternion RotationAxis(Vector3 axis, float angle) {
            float s = (float)Math.Sin(angle / 2);
            return new Quaternion(new Vector3(axis.X * s, axis.Y * s, axis.Z * s), (float)Math.Cos(angle / 2));
        }

        public Vector3 Axis {
            get { return new Vector3(X, Y, Z); }
        }

        public void Conjugate() {
            X = -X; Y = -Y; Z = -Z;
        }

        // ハミルトン積: a * b は b を適用してから a を適用する
        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(new Vector3(
                a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
                a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
                a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W),
                a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);
        }
    }
}
