using System.Drawing;
using System.Windows.Forms;

namespace Rendering
{
    /// <summary>The background a start-page frame draws behind its content.</summary>
    internal interface IFrameStyle
    {
        /// <summary>Draws the part of the background under <paramref name="bounds" /> of the control.</summary>
        void DrawBackground(Control control, Graphics graphics, Rectangle bounds, Point offset);

        /// <summary>The background color at a relative point (0..1 from top and from left).</summary>
        Color GetBackColor(float top, float left);
    }
}
