/*
 * A tool window that hosts one WindowBoard filling its client area and lets the user drag it by
 * the caption to redock it. WndProc catches a left press on the caption and takes mouse capture.
 * It feeds that press, the moves that follow and the release to a BoardRedocker, which uses this
 * form as its drag control, and _intercept marks that drag. A double-click on the frame sends each
 * tab area back to its docked place. Escape, received through the keyboard hook, abandons the
 * drag, and the form closes itself when its board is removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowStyles.Win32;

namespace WindowStyles
{
    public class FloatingBoard : Form, IDragWindow
    {
        protected DockingManager m_manager;
        #region private
        protected bool _intercept;
        #endregion

        private const int HITTEST_CAPTION = 2;

        private const int WM_NCRBUTTONDOWN = 0xA4;
        private const int WM_NCRBUTTONUP = 0xA5;
        private const int WM_RBUTTONDOWN = 0x204;
        private const int WM_RBUTTONUP = 0x205;
        private const int WM_MBUTTONDOWN = 0x207;


        protected Redocker m_redocker;

        protected WindowBoard m_windowBoard;

        public FloatingBoard(DockingManager dm, WindowBoard wb)
        {
            _intercept = false;
            m_manager = dm;
            m_windowBoard = wb;
            // Owner is set before the layout and the board are added. The form subscribes to the
            // shared keyboard hook instance, which Dispose undoes.
            Owner = m_manager.ParentForm;
            InitializeComponent();
            m_windowBoard.Dock = DockStyle.Fill;
            m_windowBoard.Removed += new EventHandler(m_windowBoard_Removed);
            Controls.Add(m_windowBoard);

            m_redocker = new BoardRedocker(m_manager, m_windowBoard, this);

            m_kh = KeyboardHook.Instance;
            m_kh.KeyDown += new KeyEventHandler(m_kh_KeyDown);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The shared hook holds this handler, so it is removed here; otherwise key presses
                // would keep reaching a disposed form.
                m_kh.KeyDown -= new KeyEventHandler(m_kh_KeyDown);
                m_kh = null;
            }
            base.Dispose(disposing);
        }

        public WindowBoard InnerBoard
        {
            get { return m_windowBoard; }
        }

        #region m_windowBoard_Removed
        /// <summary>
        /// While the Closing handler runs CloseBoard, a Removed event raised from it does not call
        /// Close a second time.
        /// </summary>
        private bool m_closing = false;
        private void m_windowBoard_Removed(object sender, EventArgs e)
        {
            // The owner form is activated before this window closes.
            Owner.Activate();
            if (!m_closing)
                Close();
        }
        #endregion

        private void FloatingBoard_Closing(object sender, CancelEventArgs e)
        {
            m_closing = true;
            try
            {
                m_windowBoard.CloseBoard();
            }
            finally
            {
                m_closing = false;
            }
        }


        #region Restore
        /// <summary>
        /// Each tab area goes back where it was docked, as a double click on its title does.
        /// </summary>
        protected void Restore()
        {
            // The tab areas are copied into an array first, because each double-click can move a
            // tab area off this board and change the collection during the loop.
            WindowTabArea[] tabAreas = new WindowTabArea[m_windowBoard.TabAreas.Count];
            ((System.Collections.ICollection)m_windowBoard.TabAreas).CopyTo(tabAreas, 0);

            foreach (WindowTabArea wta in tabAreas)
            {
                // With several areas the selected area's title double-click is used; with one
                // area, that area's tab control double-click is used.
                if (wta.Areas.Count > 1)
                    wta.AreaPartTitleDoubleClick(wta.SelectedArea);
                else
                    wta.Areas[0].TabAreaTabControlDoubleClick();
            }
        }
        #endregion

        #region OnContext
        protected void OnContext(Point p)
        {
        }
        #endregion

        #region IDragWindow
        Rectangle IDragWindow.InactiveDragRect
        {
            get
            {
                return Rectangle.Empty;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }
        #region derived from WndProc Source Code Interception Technique
        protected override void WndProc(ref Message m)
        {
            #region window minxmax
            // A double-click anywhere in the non-client area restores the tab areas, and the
            // message never reaches the base form.
            if (m.Msg == Win32.User32.WM_NCLBUTTONDBLCLK)	//Doubleclicked on Caption
            {
                Restore();
                return;
            }
            #endregion
            #region redocking
            #region WM_NCLBUTTONDOWN
            if (m.Msg == Win32.User32.WM_NCLBUTTONDOWN)
            {
                if (!_intercept)
                {
                    // Asks the window which part lies under the press. Only the caption (hit-test
                    // value 2) starts a drag, so presses on the borders still resize through the
                    // base handler.
                    uint returnValue = Win32.User32.SendMessage(
                        this.Handle,
                        Win32.User32.WM_NCHITTEST,
                        0,
                        unchecked((uint)(int)m.LParam));
                    if (returnValue == HITTEST_CAPTION)
                    {
                        _intercept = true;
                        Capture = true;

                        Activate();

                        Win32.POINT p;
                        // The cast to short keeps coordinates signed, so a low word of 0xFFF6
                        // gives -10 on a monitor left of the primary one.
                        p.x = (short)((uint)m.LParam & 0xFFFF);
                        p.y = (short)(((uint)m.LParam & 0xFFFF0000) >> 16);
                        // The press comes in screen coordinates and the moves in client ones,
                        // so the press is passed on in client coordinates too.
                        Point client = this.PointToClient(new Point(p.x, p.y));

                        m_redocker.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 0, client.X, client.Y, 0));
                        return;
                    }
                }
            }
            #endregion
            else if (m.Msg == Win32.User32.WM_MOUSEMOVE)
            {
                if (_intercept)
                {
                    Win32.POINT p;
                    p.x = (short)((uint)m.LParam & 0xFFFF);
                    p.y = (short)(((uint)m.LParam & 0xFFFF0000) >> 16);
                    m_redocker.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.x, p.y, 0));
                    return;
                }
            }
            else if (m.Msg == Win32.User32.WM_LBUTTONUP)
            {
                if (_intercept)
                {
                    Win32.POINT p;
                    p.x = (short)((uint)m.LParam & 0xFFFF);
                    p.y = (short)(((uint)m.LParam & 0xFFFF0000) >> 16);
                    m_redocker.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 0, p.x, p.y, 0));
                    // After the release is forwarded, capture and the flag are cleared so later
                    // moves get normal handling.
                    Capture = false;
                    _intercept = false;
                    return;
                }
            }
            else if ((m.Msg == WM_NCRBUTTONUP) || (m.Msg == Win32.User32.WM_NCMBUTTONDOWN) || (m.Msg == Win32.User32.WM_NCMBUTTONUP) || (m.Msg == WM_RBUTTONDOWN) ||
                (m.Msg == WM_RBUTTONUP) || (m.Msg == WM_MBUTTONDOWN) || (m.Msg == Win32.User32.WM_MBUTTONUP))
            {
                // Right and middle button messages in the client and non-client areas are
                // swallowed, so the base form does no default handling for them.
                return;
            }
            else if ((m.Msg == WM_NCRBUTTONDOWN) && (!_intercept))
            {
                // A right press on the frame outside a drag goes to OnContext in screen
                // coordinates and is not passed on.
                Win32.POINT p;
                p.x = (short)((uint)m.LParam & 0xFFFF);
                p.y = (short)(((uint)m.LParam & 0xFFFF0000) >> 16);
                OnContext(new Point(p.x, p.y));
                return;
            }
            #endregion
            base.WndProc(ref m);
        }
        #endregion
        #endregion

        #region Escape Key = End Dragging
        private KeyboardHook m_kh;
        private void m_kh_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape only matters during a caption drag: it releases capture, clears the flag and
            // marks the key handled.
            if ((e.KeyCode == Keys.Escape) && (_intercept))
            {
                Capture = false;
                _intercept = false;
                e.Handled = true;
            }
        }
        #endregion

        #region InitializeComponent
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Manual start position lets a Location set by the caller take effect.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FloatingBoard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(216, 200);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "FloatingBoard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Tool window";
            Closing += new CancelEventHandler(FloatingBoard_Closing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
