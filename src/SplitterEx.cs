/*
 * Splitter that finds its neighbours by position in the parent's control list. ClipControl looks
 * forward for the next control with the same Dock, and SplitterFromControl looks backward from a
 * control for the nearest earlier Splitter with that Dock. With controls [splitter, board], both
 * docked left, the board's splitter is index 0 and the splitter's ClipControl is the board.
 */
namespace WindowStyles
{
    using System;
    using System.Windows.Forms;
    
    public class SplitterEx : Splitter
    {
        public SplitterEx() : base() {}
        public SplitterEx(DockStyle ds)
        {
            Dock = ds;
        }

        public Control ClipControl
        {
            get
            {
                if (Parent != null)
                {
                    for (int n = ControlIndex + 1; n < Parent.Controls.Count; n++)
                    {
                        Control next;
                        if ((next = Parent.Controls[n]).Dock == Dock)
                            return next;
                    }
                }
                return null;
            }
        }

        public Int32 ControlIndex
        {
            get { return Parent.Controls.GetChildIndex(this, false); }
        }


        public static Splitter SplitterFromControl(
            Control.ControlCollection CtrlCol, Control ctrl)
        {
            int i;
            // GetChildIndex with false gives -1 for a non-child instead of throwing.
            if ((i = CtrlCol.GetChildIndex(ctrl, false)) != -1)
            {
                for (--i; i >= 0; --i)
                {
                    Splitter splitter;
                    if ((splitter = (CtrlCol[i] as Splitter)) != null
                        && splitter.Dock == ctrl.Dock)
                        return splitter;
                }
            }
            return null;
        }
    }
}
