// Stand-in for Anti-Cheat Toolkit's ObscuredDouble (CodeStage Anti-Cheat Toolkit, not available here): holds a
// double XOR-ed with a per-instance random key, so the plain value is not in memory; converts both ways with
// double and does the arithmetic and comparisons callers use.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IFormattable
    {
        long currentCryptoKey;
        long hiddenValue;

        ObscuredDouble(double value)
        {
            currentCryptoKey = Random.Shared.NextInt64(long.MinValue, long.MaxValue);
            hiddenValue = BitConverter.DoubleToInt64Bits(value) ^ currentCryptoKey;
        }

        public double GetDecrypted()
        {
            return BitConverter.Int64BitsToDouble(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble value)
        {
            return value.GetDecrypted();
        }

        public static ObscuredDouble operator ++(ObscuredDouble v)
        {
            return new ObscuredDouble(v.GetDecrypted() + 1);
        }

        public static ObscuredDouble operator --(ObscuredDouble v)
        {
            return new ObscuredDouble(v.GetDecrypted() - 1);
        }

        public static ObscuredDouble operator +(ObscuredDouble a, ObscuredDouble b)
        {
            return new ObscuredDouble(a.GetDecrypted() + b.GetDecrypted());
        }

        public static ObscuredDouble operator -(ObscuredDouble a, ObscuredDouble b)
        {
            return new ObscuredDouble(a.GetDecrypted() - b.GetDecrypted());
        }

        public static ObscuredDouble operator *(ObscuredDouble a, ObscuredDouble b)
        {
            return new ObscuredDouble(a.GetDecrypted() * b.GetDecrypted());
        }

        public static ObscuredDouble operator /(ObscuredDouble a, ObscuredDouble b)
        {
            return new ObscuredDouble(a.GetDecrypted() / b.GetDecrypted());
        }

        public static ObscuredDouble operator %(ObscuredDouble a, ObscuredDouble b)
        {
            return new ObscuredDouble(a.GetDecrypted() % b.GetDecrypted());
        }

        public static bool operator ==(ObscuredDouble a, ObscuredDouble b)
        {
            return a.GetDecrypted() == b.GetDecrypted();
        }

        public static bool operator !=(ObscuredDouble a, ObscuredDouble b)
        {
            return a.GetDecrypted() != b.GetDecrypted();
        }

        public static bool operator <(ObscuredDouble a, ObscuredDouble b)
        {
            return a.GetDecrypted() < b.GetDecrypted();
        }

        public static bool operator >(ObscuredDouble a, ObscuredDouble b)
        {
            return a.GetDecrypted() > b.GetDecrypted();
        }

        public static bool operator <=(ObscuredDouble a, ObscuredDouble b)
        {
            return a.GetDecrypted() <= b.GetDecrypted();
        }

        public static bool operator >=(ObscuredDouble a, ObscuredDouble b)
        {
            return a.GetDecrypted() >= b.GetDecrypted();
        }

        public bool Equals(ObscuredDouble other)
        {
            return GetDecrypted().Equals(other.GetDecrypted());
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredDouble other && Equals(other);
        }

        public override int GetHashCode()
        {
            return GetDecrypted().GetHashCode();
        }

        public int CompareTo(ObscuredDouble other)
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
