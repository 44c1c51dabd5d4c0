// Stand-in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage Anti-Cheat Toolkit, not available here): holds a
// float XOR-ed with a per-instance random key, so the plain value is not in memory, and converts both ways with float.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat
    {
        int key;
        int hiddenValue;

        ObscuredFloat(float value)
        {
            key = Random.Shared.Next();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }

        public static implicit operator float(ObscuredFloat value) { return BitConverter.Int32BitsToSingle(value.hiddenValue ^ value.key); }

        public override string ToString() { return ((float)this).ToString(); }
    }
}
