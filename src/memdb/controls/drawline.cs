// Part of the program's own control library (memdb.controls).
using System.Drawing;
using System.Windows.Forms;

namespace memdb.controls
{
    public class drawline : Control
    {
        public drawline()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int _Y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, _Y, Width, _Y);
        }
    }
}
