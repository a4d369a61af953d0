using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// The drop zones of one drag, in the order they were made.
    /// </summary>
    public class DropZoneCollection : CollectionBase
    {
        public DropZone this[int index]
        {
            get { return (DropZone)List[index]; }
        }

        public int Add(DropZone dz)
        {
            return List.Add(dz);
        }

        /// <summary>
        /// Takes a screen point. The first indicator of each kind whose rectangle holds the point
        /// is shown, the others are hidden, and a side under the point wins. Failing that, the
        /// first zone whose rectangle holds the point.
        /// </summary>
        public DropZone HitTest(Point pt)
        {
            DropZone hit = null;
            List<DockStyle> shown = new List<DockStyle>();

            foreach (DropZone dz in List)
            {
                WidgetDropZone wdz = dz as WidgetDropZone;
                if ((wdz != null) && !shown.Contains(wdz.DockStyle) && wdz.ScreenRect.Contains(pt))
                {
                    shown.Add(wdz.DockStyle);
                    DropZone side = wdz.HitTest(pt, HitTestParams.Widget);
                    if (hit == null)
                        hit = side;
                }
            }

            HideDropTools(shown);

            if (hit != null)
                return hit;

            foreach (DropZone dz in List)
            {
                if (dz.HitTest(pt, HitTestParams.Drop) != null)
                    return dz;
            }

            return null;
        }

        /// <summary>
        /// Hides every indicator that is not in the list.
        /// </summary>
        public static void HideDropTools(List<DockStyle> shown)
        {
            DockStyle[] styles = new DockStyle[] { DockStyle.None, DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom };
            foreach (DockStyle ds in styles)
            {
                if (!shown.Contains(ds))
                    DrawHelper.Instance.DrawDropTool(null, Rectangle.Empty, ds);
            }
        }
    }
}
