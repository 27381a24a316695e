using System;

//! An integer kept in memory scrambled with a random key, so that memory editors can't find the balances.
public struct ObfuscatedInteger
{
    private static readonly Random KeySource = new Random();

    private int key;
    private int scrambled;

    public ObfuscatedInteger(int value)
    {
        lock (KeySource)
        {
            key = KeySource.Next(1, int.MaxValue);
        }
        scrambled = value ^ key;
    }

    public int Value
    {
        get { return scrambled ^ key; }
    }

    public static implicit operator int(ObfuscatedInteger obfuscated)
    {
        return obfuscated.Value;
    }

    public static implicit operator ObfuscatedInteger(int value)
    {
        return new ObfuscatedInteger(value);
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
