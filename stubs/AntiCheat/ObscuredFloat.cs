// Stand-in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage Anti-Cheat Toolkit, not available here): holds a
// float XOR-ed with a per-instance random key, so the plain value is not in memory; converts both ways with
// float and does the arithmetic and comparisons callers use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IFormattable
    {
        int currentCryptoKey;
        int hiddenValue;

        ObscuredFloat(float value)
        {
            currentCryptoKey = Random.Shared.Next(int.MinValue, int.MaxValue);
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        public float GetDecrypted()
        {
            return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.GetDecrypted();
        }

        public static ObscuredFloat operator ++(ObscuredFloat v)
        {
            return new ObscuredFloat(v.GetDecrypted() + 1);
        }

        public static ObscuredFloat operator --(ObscuredFloat v)
        {
            return new ObscuredFloat(v.GetDecrypted() - 1);
        }

        public static ObscuredFloat operator +(ObscuredFloat a, ObscuredFloat b)
        {
            return new ObscuredFloat(a.GetDecrypted() + b.GetDecrypted());
        }

        public static ObscuredFloat operator -(ObscuredFloat a, ObscuredFloat b)
        {
            return new ObscuredFloat(a.GetDecrypted() - b.GetDecrypted());
        }

        public static ObscuredFloat operator *(ObscuredFloat a, ObscuredFloat b)
        {
            return new ObscuredFloat(a.GetDecrypted() * b.GetDecrypted());
        }

        public static ObscuredFloat operator /(ObscuredFloat a, ObscuredFloat b)
        {
            return new ObscuredFloat(a.GetDecrypted() / b.GetDecrypted());
        }

        public static ObscuredFloat operator %(ObscuredFloat a, ObscuredFloat b)
        {
            return new ObscuredFloat(a.GetDecrypted() % b.GetDecrypted());
        }

        public static bool operator ==(ObscuredFloat a, ObscuredFloat b)
        {
            return a.GetDecrypted() == b.GetDecrypted();
        }

        public static bool operator !=(ObscuredFloat a, ObscuredFloat b)
        {
            return a.GetDecrypted() != b.GetDecrypted();
        }

        public static bool operator <(ObscuredFloat a, ObscuredFloat b)
        {
            return a.GetDecrypted() < b.GetDecrypted();
        }

        public static bool operator >(ObscuredFloat a, ObscuredFloat b)
        {
            return a.GetDecrypted() > b.GetDecrypted();
        }

        public static bool operator <=(ObscuredFloat a, ObscuredFloat b)
        {
            return a.GetDecrypted() <= b.GetDecrypted();
        }

        public static bool operator >=(ObscuredFloat a, ObscuredFloat b)
        {
            return a.GetDecrypted() >= b.GetDecrypted();
        }

        public bool Equals(ObscuredFloat other)
        {
            return GetDecrypted().Equals(other.GetDecrypted());
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat other && Equals(other);
        }

        public override int GetHashCode()
        {
            return GetDecrypted().GetHashCode();
        }

        public int CompareTo(ObscuredFloat other)
        {
            return GetDecrypted().CompareTo(other.GetDecrypted());
        }

        public override string ToString()
        {
            return GetDecrypted().ToString();
        }

        public string ToString(string format)
        {
            return GetDecrypted().ToString(format);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return GetDecrypted().ToString(format, provider);
        }
    }
}
