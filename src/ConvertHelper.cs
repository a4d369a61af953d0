/*
 * Translates between the library's ManagedDockStyle values and WinForms DockStyle in both
 * directions, keeping no state; each direction is a single switch that falls back to None for
 * anything it does not map.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace WindowStyles
{
  public class ConvertHelper
  {
    public static System.Windows.Forms.DockStyle ConvertMDS2DS(ManagedDockStyle mds)
    {
      // Convert direct to equivalent dock style
      switch(mds)
      {
          // Each edge and its Most variant collapse to one DockStyle, so BottomMost becomes Bottom
          // and a round trip back through ConvertDS2MDS yields plain Bottom.
          case ManagedDockStyle.Bottom:
          case ManagedDockStyle.BottomMost:
            return DockStyle.Bottom;
          case ManagedDockStyle.Top:
          case ManagedDockStyle.TopMost:
            return DockStyle.Top;
          case ManagedDockStyle.Left:
          case ManagedDockStyle.LeftMost:
            return DockStyle.Left;
          case ManagedDockStyle.Right:
          case ManagedDockStyle.RightMost:
            return DockStyle.Right;
          case ManagedDockStyle.Fill:
          case ManagedDockStyle.FillMost:
            return DockStyle.Fill;
          // Any other value, including Floating, gives DockStyle.None.
          default:
            return DockStyle.None;
      }
    }

    public static ManagedDockStyle ConvertDS2MDS(System.Windows.Forms.DockStyle ds)
    {
      // Only the four edges and Fill map across, always to the plain rather than the Most variant.
      switch(ds)
      {
          case DockStyle.Bottom:
            return ManagedDockStyle.Bottom;
          case DockStyle.Top:
            return ManagedDockStyle.Top;
          case DockStyle.Left:
            return ManagedDockStyle.Left;
          case DockStyle.Right:
            return ManagedDockStyle.Right;
          case DockStyle.Fill:
            return ManagedDockStyle.Fill;
          // DockStyle.None and any unlisted value give ManagedDockStyle.None.
          default:
            return ManagedDockStyle.None;
      }
    }
  }
}
