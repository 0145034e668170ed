/*
 * Holds a generic swap and helpers that build four-character codes as byte arrays.
 */
using UnityEngine;

public static class CoreUtils
{
    public static void Swap<T>(ref T _lhs, ref T _rhs)
    {
        T temp = _lhs;
        _lhs = _rhs;
        _rhs = temp;
    }


    public static byte[] MakeFourCC(char _c0, char _c1, char _c2, char _c3)
    {
        // Each char is cast to byte, so only its low 8 bits are kept.
        return new byte[]
        { 
            (byte)_c0, (byte)_c1, (byte)_c2, (byte)_c3
        };
    }
    public static byte[] MakeFourCC(string _code)
    {
        // Any string that is not exactly four characters long yields four zero bytes instead of
        // throwing.
        if (_code.Length != 4)
        {
            return new byte[]
            {
                0, 0, 0, 0
            };
        }

        return MakeFourCC(_code[0], _code[1], _code[2], _code[3]);
    }
}
