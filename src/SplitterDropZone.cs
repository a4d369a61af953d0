using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Zone over the splitter between two tab areas; a drop there goes between them.
    /// </summary>
    public class SplitterDropZone : DropZone
    {
        public SplitterDropZone(Window owner, Form form, Splitter splitter, ViewRectStyle vrs)
            : base((IDropZoneTarget)owner, splitter, splitter, splitter.ClientRectangle, vrs)
        {
        }
    }
}
