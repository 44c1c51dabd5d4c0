// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage Anti-Cheat Toolkit, not available here): holds a
// int XOR-ed with a per-instance random key, so the plain value is not in memory, and converts both ways with int.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        int key;
        int hiddenValue;

        ObscuredInt(int value)
        {
            key = Random.Shared.Next();
            hiddenValue = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

        public static implicit operator int(ObscuredInt value) { return value.hiddenValue ^ value.key; }

        public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt((int)value + 1); }

        public override string ToString() { return ((int)this).ToString(); }
    }
}
