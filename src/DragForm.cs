using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Borderless top-most window that takes no focus. It shows the outline of a drag, and is the
    /// base of the drop indicators. Rectangle.Empty hides it.
    /// </summary>
    public class DragForm : Form
    {
        public DragForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = SystemColors.Highlight;
            Opacity = 0.5;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void SetForm(Rectangle rect)
        {
            SetForm(rect, false);
        }

        /// <summary>
        /// Screen rectangle to cover; tabbed when it is a tab area with its tab.
        /// </summary>
        public virtual void SetForm(Rectangle rect, bool tabbed)
        {
            if (rect == Rectangle.Empty)
            {
                Hide();
                return;
            }

            Bounds = rect;
            UpdateRegion();

            if (!Visible)
                Show();
        }

        /// <summary>
        /// The outline is a frame, so what lies under it stays in view.
        /// </summary>
        protected virtual void UpdateRegion()
        {
            Rectangle inner = ClientRectangle;
            inner.Inflate(-4, -4);

            Region r = new Region(ClientRectangle);
            r.Exclude(inner);
            Region = r;
        }
    }
}
