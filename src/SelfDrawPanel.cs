using System;
using System.Windows.Forms;

namespace WordTree
{
    /// <summary>
    /// The panel Form1 draws the tree on. It paints double-buffered, so the animation frames
    /// (one Invalidate per frame) do not flicker.
    /// </summary>
    public class SelfDrawPanel : Panel
    {
        public SelfDrawPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
