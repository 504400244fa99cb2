/*
 * Paints a captioned frame: the caption is measured, a border is drawn below its midline, the
 * strip behind the caption is cleared, and then the text is drawn.
 */
using System.Windows.Forms;
using System.Drawing;

namespace System.Windows.Forms
{
    public class GroupBox : Control
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            SizeF sizeStr = g.MeasureString(Text, Font);
            // Frame top is half this height, e.g. 13.4 becomes 14, so y=7.
            int nHeightStr = (int)sizeStr.Height + 1;
            int nWidthStr = (int)sizeStr.Width;

            Galvefen.DrawClass.PushRectangle2(g, 0, nHeightStr/2, this.ClientRectangle.Width-1, this.ClientRectangle.Height-1);
            // Alpha is dropped so the fill is opaque and hides the border line before the text is
            // drawn.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(BackColor.R, BackColor.G, BackColor.B)))
                e.Graphics.FillRectangle(brush, 8, 0, nWidthStr, nHeightStr);
            e.Graphics.DrawString(Text, Font, Galvefen.Drawing.Brushes.Black, 8, 0);
        }
    }
}
