/*
 * A panel that paints through an off-screen buffer to cut flicker.
 */
using System.Windows.Forms;

namespace MelreLix {
    internal class DoubleBufferedPanel : Panel {
        public DoubleBufferedPanel() {
            DoubleBuffered = true;
        }
    }
}
