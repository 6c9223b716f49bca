/*
 * Decodes a packed bitmap font whose four-byte header holds glyph width, glyph height, first
 * character code and last character code, followed by one byte per column for each character in
 * that range. GetCharFont turns a column's bits into a width-by-height 0/1 matrix, with the high
 * bit as the top row.
 */
namespace DistanceMeter
{
    class LCDFont
    {
        const int headerSize = 4;

        static public int GetWidth(byte[] font)
        {
            return font[0];
        }

        static public int GetHeight(byte[] font)
        {
            return font[1];
        }

        static public char GetMinChar(byte[] font)
        {
            return (char)font[2];
        }

        static public char GetMaxChar(byte[] font)
        {
            return (char)font[3];
        }
        
        static public byte[,] GetCharFont(byte[] font, char ascii)
        {
            byte[] buf = new byte[GetWidth(font)];
            byte[,] res = new byte[GetWidth(font), GetHeight(font)];
            // Out-of-range codes are clamped to the first or last glyph rather than failing.
            if (ascii < GetMinChar(font))
                ascii = GetMinChar(font);
            if (ascii > GetMaxChar(font))
                ascii = GetMaxChar(font);
            for (int i = 0; i < GetWidth(font); i++)
            {
                // A glyph of code c starts at 4 + (c - min) * width; with width 5 and min 32, 'A'
                // (65) starts at byte 169.
                buf[i] = font[headerSize + (ascii - GetMinChar(font)) * GetWidth(font) + i];
            }
            for (int i = 0; i < GetWidth(font); i++)
            {
                for (int j = 0; j < GetHeight(font); j++)
                {
                    // Row j tests bit 0x80 >> j, so rows from 8 on always read as empty.
                    if ((buf[i] & (0x80 >> j)) == 0)
                        res[i, j] = 0;
                    else
                        res[i, j] = 1;
                }
            }
            return res;
        }
    }
}
