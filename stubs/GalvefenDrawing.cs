// Stand-in for the maker's drawing library (Galvefen): the two members that GroupBox calls.
using System.Drawing;

namespace Galvefen
{
    public class DrawClass
    {
        /// <summary>
        /// Sunken frame: a dark gray line, and a white line one pixel in.
        /// </summary>
        public static void PushRectangle2(Graphics g, int x1, int y1, int x2, int y2)
        {
            g.DrawRectangle(Pens.DarkGray, x1, y1, x2 - x1 - 1, y2 - y1 - 1);
            g.DrawRectangle(Pens.White, x1 + 1, y1 + 1, x2 - x1 - 1, y2 - y1 - 1);
        }
    }
}

namespace Galvefen.Drawing
{
    public class Brushes
    {
        public static Brush Black = System.Drawing.Brushes.Black;
    }
}
