// Stand-in for the third-party ComCtrlsNet tab control, written from the calls that WindowStyles makes.

namespace ComCtrlsNet
{
	/// <summary>
	/// Raised before a dragged tab is moved to another position.
	/// </summary>
	public delegate void TabSwappingEventHandler(object sender, TabSwappingEventArgs e);
}
