using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace WindowStyles
{
	/// <summary>
	/// WindowPartControl class.
	/// </summary>
	public class WindowPartControl : WindowPart
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WindowPartControl"/> class.
		/// </summary>
		public WindowPartControl()
		{
			// Turn on double buffering to prevent flicker when drawing
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// By default no external control for this content
			this.AreaControl = new AreaControl("<unassigned>", null);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			    // Stop watching focus on the child controls before the base class tears them down,
			    // so no focus event reaches a control that is being disposed.
			    RecursiveMonitorFocus(this, false);
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.DockPadding.All = 2;
			this.Name = "WindowPartControl";
			this.Paint += new PaintEventHandler(this.WindowPartControl_Paint);
		}
		#endregion
        #region Public Overrides

        /// <summary>
        /// Notication that a child now has focus.
        /// </summary>
        public override void AreaGotFocus()
        {
            Invalidate();
        }

        /// <summary>
        /// Notication that no child has focus.
        /// </summary>
        public override void AreaLostFocus()
        {
            Invalidate();
        }
        #endregion
		#region Public Properties

		/// <summary>
		/// Gets and sets the associated AreaControl instance.
		/// </summary>
        public AreaControl AreaControl
        {
            get { return m_control; }
            set
            {
                AreaControl old = m_control;
                m_control = value;
                AreaControlChanged(old, m_control);
            }
        }

		/// <summary>
		/// AreaControl property changed.
		/// </summary>
		/// <param name="previous">Previous value.</param>
        /// <param name="current">Next value.</param>
        protected virtual void AreaControlChanged(AreaControl previous, 
                                                  AreaControl current)
		{
            // Unhook focus monitoring from the current children first, so the control added next
            // is hooked exactly once when monitoring is turned back on.
            RecursiveMonitorFocus(this, false);

            // Take out the control that the previous AreaControl hosted
            if ((previous != null) && (previous.Control != null))
                Controls.Remove(previous.Control);

            // Add new control to this panel
            if (current.Control != null)
			{
                // The hosted control is added and docked to fill, and the two pixel DockPadding
                // leaves room for the focus frame painted around it.
                Controls.Add(current.Control);
                current.Control.Dock = DockStyle.Fill;
			}

            // Re-hook focus monitoring after the new control is in place, so its focus changes
            // also repaint the frame.
            RecursiveMonitorFocus(this, true);

            // Let everyone know we have changed
            if (ParentArea != null)
				ParentArea.WindowPartChanged(this);
		}

        /// <summary>
        /// Notification that window part is being added to parent.
        /// </summary>
        /// <param name="parent">Parent WindowArea instance.</param>
        public override void AddedToParent(WindowArea parent)
        {
            // Tell the new parent about this part before the base class records it, so the parent
            // sees the current AreaControl on attach.
            if (parent != null)
                parent.WindowPartChanged(this);
            
            base.AddedToParent(parent);
        }

        private void WindowPartControl_Paint(object sender, PaintEventArgs e)
        {
            bool hasFocus = false;

            if (ParentArea != null)
                hasFocus = ParentArea.ContainsFocus;

            // The frame is painted only while the parent area holds focus, and AreaGotFocus and
            // AreaLostFocus invalidate so it is redrawn or erased.
            if (hasFocus)
            {
                // With no manager the colour stays Color.Empty, which draws an invisible frame
                // rather than failing.
                Color c = Color.Empty;
                if (m_manager != null)
                    c = m_manager.ActiveColor;

                using(Pen p = new Pen(c, 2))
                {
                    // A two pixel pen centred one pixel in from each edge keeps the whole frame
                    // inside the client area, and the last point closes the loop.
                    e.Graphics.DrawLines(p, new Point[]
                    {
                        new Point(1, 1), 
                        new Point(ClientRectangle.Right-1, 1),
                        new Point(ClientRectangle.Right-1, ClientRectangle.Bottom-1),
                        new Point(1, ClientRectangle.Bottom-1), 
                        new Point(1, 1)});
                }
            }
        }
        #endregion

        #region Instance Fields
        private AreaControl m_control;
		/// <summary>
		/// Container for components
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
    }
}
