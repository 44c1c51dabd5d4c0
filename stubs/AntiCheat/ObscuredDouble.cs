// Stand-in for Anti-Cheat Toolkit's ObscuredDouble (CodeStage Anti-Cheat Toolkit, not available here): holds a
// double XOR-ed with a per-instance random key, so the plain value is not in memory, and converts both ways with double.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredDouble
    {
        long key;
        long hiddenValue;

        ObscuredDouble(double value)
        {
            key = Random.Shared.NextInt64();
            hiddenValue = BitConverter.DoubleToInt64Bits(value) ^ key;
        }

        public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }

        public static implicit operator double(ObscuredDouble value) { return BitConverter.Int64BitsToDouble(value.hiddenValue ^ value.key); }

        public override string ToString() { return ((double)this).ToString(); }
    }
}
