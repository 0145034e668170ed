/*
 * Reinterprets a float's IEEE 754 bit pattern as a uint and back by overlaying both fields at
 * offset 0 of one struct. For example, 1.0f gives 0x3F800000.
 */
using System.Runtime.InteropServices;

public static class FloatUtils
{
    [StructLayout(LayoutKind.Explicit)]
    private struct Union
    {
        [FieldOffset(0)]
        public uint i;
        [FieldOffset(0)]
        public float f;
    }
    
    
    public static uint FloatToBits(float f)
    {
        Union n;
        // Setting the other field first satisfies C#'s definite-assignment rule before the
        // overlapping field is read.
        n.i = 0;
        n.f = f;
        return n.i;
    }
    
    
    public static float BitsToFloat(uint i)
    {
        Union n;
        n.f = 0.0f;
        n.i = i;
        return n.f;
    }
}
