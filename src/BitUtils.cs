/// <summary>
/// Integer bit helpers: LowestZeroBitIndex counts trailing one bits, so 0b0111 gives 3, and
/// BitCount clears the lowest set bit on each pass, so 0b1010 takes two passes.
/// </summary>
public static class BitUtils
{
    public static int LowestZeroBitIndex(int mask)
    {
        int result = 0;
        while ((mask & 1) != 0)
        {
            ++result;
            mask >>= 1;
        }

        return result;
    }


    public static int BitCount(int mask)
    {
        // see Bit Twiddling Hacks - http://graphics.stanford.edu/~seander/bithacks.html
        int result = 0;
        while (mask != 0)
        {
            ++result;
            mask = mask & (mask - 1);
        }

        return result;
    }
}
