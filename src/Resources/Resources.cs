// The dock indicator images are flat-colour placeholders, embedded as .png files
// (LogicalName WindowStyles.Resources.<Name>.png, see WindowStyles.csproj) with an alpha
// channel: Mono's double-buffered PictureBox draws no 24-bit image of its own size.
using System.Drawing;

namespace WindowStyles.Resources
{
	/// <summary>
	/// Dock indicator bitmaps used by DropImage. Every access loads a new Bitmap from the
	/// assembly, so callers that keep one should store it (DropImage does, in static fields).
	/// </summary>
	internal class Resources
	{
		private static Bitmap Load(string name)
		{
			return ResourceHelper.LoadBitmap(typeof(Resources), "WindowStyles.Resources." + name + ".png");
		}

		internal static Bitmap DockIndicator_PaneDiamond				{ get { return Load("DockIndicator_PaneDiamond"); } }
		internal static Bitmap DockIndicator_PaneDiamond_Left			{ get { return Load("DockIndicator_PaneDiamond_Left"); } }
		internal static Bitmap DockIndicator_PaneDiamond_Right			{ get { return Load("DockIndicator_PaneDiamond_Right"); } }
		internal static Bitmap DockIndicator_PaneDiamond_Top			{ get { return Load("DockIndicator_PaneDiamond_Top"); } }
		internal static Bitmap DockIndicator_PaneDiamond_Bottom			{ get { return Load("DockIndicator_PaneDiamond_Bottom"); } }
		internal static Bitmap DockIndicator_PaneDiamond_Fill			{ get { return Load("DockIndicator_PaneDiamond_Fill"); } }
		internal static Bitmap DockIndicator_PaneDiamond_HotSpot		{ get { return Load("DockIndicator_PaneDiamond_HotSpot"); } }
		internal static Bitmap DockIndicator_PaneDiamond_HotSpotIndex	{ get { return Load("DockIndicator_PaneDiamond_HotSpotIndex"); } }
		internal static Bitmap DockIndicator_PanelLeft					{ get { return Load("DockIndicator_PanelLeft"); } }
		internal static Bitmap DockIndicator_PanelLeft_Active			{ get { return Load("DockIndicator_PanelLeft_Active"); } }
		internal static Bitmap DockIndicator_PanelRight					{ get { return Load("DockIndicator_PanelRight"); } }
		internal static Bitmap DockIndicator_PanelRight_Active			{ get { return Load("DockIndicator_PanelRight_Active"); } }
		internal static Bitmap DockIndicator_PanelTop					{ get { return Load("DockIndicator_PanelTop"); } }
		internal static Bitmap DockIndicator_PanelTop_Active			{ get { return Load("DockIndicator_PanelTop_Active"); } }
		internal static Bitmap DockIndicator_PanelBottom				{ get { return Load("DockIndicator_PanelBottom"); } }
		internal static Bitmap DockIndicator_PanelBottom_Active			{ get { return Load("DockIndicator_PanelBottom_Active"); } }
		internal static Bitmap DockIndicator_PanelFill					{ get { return Load("DockIndicator_PanelFill"); } }
		internal static Bitmap DockIndicator_PanelFill_Active			{ get { return Load("DockIndicator_PanelFill_Active"); } }
	}
}
