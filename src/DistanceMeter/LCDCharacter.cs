/*
 * Draws one character of a packed bitmap font as a grid of square dots at (Left, Top), with lit
 * dots in UsedPointColor and unlit dots in EmptyPointColor. The font bytes are read only through
 * LCDFont, which supplies the grid size, the valid character range and each glyph's 0/1 matrix.
 * Dot size and gap set both the drawn pitch and the reported CharacterWidth and CharacterHeight,
 * so callers can lay several characters side by side.
 */
using System.Drawing;

namespace DistanceMeter
{
    class LCDCharacter
    {
        int left = 0;
        int top = 0;
        char value = '\0';
        Color emptyPointColor = Color.FromArgb(255, 192, 192, 192);   //Пустая точка цвета серый
        Color usedPointColor = Color.FromArgb(255, 0, 0, 255);  //Непустая точка цвета синий
        int pointSize = 2;
        int distanceBetweenPoints = 1;
        /// <summary>
        /// Arrays are reference types, so this shares the Font1.Font array rather than holding its
        /// own copy, and writes through Font would be seen by every character using it.
        /// </summary>
        byte[] font = Font1.Font;

        public System.Drawing.Color EmptyPointColor
        {
            get
            {
                return emptyPointColor;
            }
            set
            {
                emptyPointColor = value;
            }
        }

        public System.Drawing.Color UsedPointColor
        {
            get
            {
                return usedPointColor;
            }
            set
            {
                usedPointColor = value;
            }
        }

        public int PointSize
        {
            get
            {
                return pointSize;
            }
            set
            {
                pointSize = value;
            }
        }

        public int DistanceBetweenPoints
        {
            get
            {
                return distanceBetweenPoints;
            }
            set
            {
                distanceBetweenPoints = value;
            }
        }

        public int CharacterWidth
        {
            // The last column has no trailing gap, so one gap is subtracted; a 5-column font with
            // PointSize 2 and gap 1 gives 3*5-1 = 14 pixels.
            get { return (PointSize + DistanceBetweenPoints) * LCDFont.GetWidth(Font) - DistanceBetweenPoints; }
        }

        public int CharacterHeight
        {
            get { return (PointSize + DistanceBetweenPoints) * LCDFont.GetHeight(Font) - DistanceBetweenPoints; }
        }

        public byte[] Font
        {
            get { return font; }
            set { font = value; }
        }

        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public char Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        public LCDCharacter()
        {
            // Starting on the font's first character keeps Value inside the glyph range; codes
            // outside the range are clamped by LCDFont in any case.
            Value = LCDFont.GetMinChar(Font);
        }

        public void Draw (Graphics g)
        {
            for (int i = 0; i < LCDFont.GetWidth(Font); i++)
            {
                for (int j = 0; j < LCDFont.GetHeight(Font); j++)
                {
                    Brush brush;
                    // The glyph matrix is indexed [column, row], matching the i/j loops, and any
                    // nonzero cell counts as lit.
                    if (LCDFont.GetCharFont(Font, Value)[i, j] == 0)
                    {
                        brush = new SolidBrush(EmptyPointColor);
                    }
                    else
                    {
                        brush = new SolidBrush(UsedPointColor);
                    }
                    // Each dot is placed one pitch (PointSize plus gap) further on; with size 2
                    // and gap 1, column 3 starts at Left+9.
                    g.FillRectangle(
                        brush,
                        Left + i * (PointSize + DistanceBetweenPoints),
                        Top + j * (PointSize + DistanceBetweenPoints),
                        PointSize,
                        PointSize
                        );
                    // A new brush is created for every dot and released here so its GDI handle is
                    // freed.
                    brush.Dispose();
                }
            }
        }
    }
}
