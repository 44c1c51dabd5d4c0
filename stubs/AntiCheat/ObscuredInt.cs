// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage Anti-Cheat Toolkit, not available here): holds a
// int XOR-ed with a per-instance random key, so the plain value is not in memory; converts both ways with
// int and does the arithmetic and comparisons callers use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IFormattable
    {
        int currentCryptoKey;
        int hiddenValue;

        ObscuredInt(int value)
        {
            currentCryptoKey = Random.Shared.Next(int.MinValue, int.MaxValue);
            hiddenValue = value ^ currentCryptoKey;
        }

        public int GetDecrypted()
        {
            return (hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.GetDecrypted();
        }

        public static ObscuredInt operator ++(ObscuredInt v)
        {
            return new ObscuredInt(v.GetDecrypted() + 1);
        }

        public static ObscuredInt operator --(ObscuredInt v)
        {
            return new ObscuredInt(v.GetDecrypted() - 1);
        }

        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.GetDecrypted() + b.GetDecrypted());
        }

        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.GetDecrypted() - b.GetDecrypted());
        }

        public static ObscuredInt operator *(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.GetDecrypted() * b.GetDecrypted());
        }

        public static ObscuredInt operator /(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.GetDecrypted() / b.GetDecrypted());
        }

        public static ObscuredInt operator %(ObscuredInt a, ObscuredInt b)
        {
            return new ObscuredInt(a.GetDecrypted() % b.GetDecrypted());
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a.GetDecrypted() == b.GetDecrypted();
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return a.GetDecrypted() != b.GetDecrypted();
        }

        public static bool operator <(ObscuredInt a, ObscuredInt b)
        {
            return a.GetDecrypted() < b.GetDecrypted();
        }

        public static bool operator >(ObscuredInt a, ObscuredInt b)
        {
            return a.GetDecrypted() > b.GetDecrypted();
        }

        public static bool operator <=(ObscuredInt a, ObscuredInt b)
        {
            return a.GetDecrypted() <= b.GetDecrypted();
        }

        public static bool operator >=(ObscuredInt a, ObscuredInt b)
        {
            return a.GetDecrypted() >= b.GetDecrypted();
        }

        public bool Equals(ObscuredInt other)
        {
            return GetDecrypted().Equals(other.GetDecrypted());
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt other && Equals(other);
        }

        public override int GetHashCode()
        {
            return GetDecrypted().GetHashCode();
        }

        public int CompareTo(ObscuredInt other)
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
