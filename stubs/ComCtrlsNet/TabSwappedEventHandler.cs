// Stand-in for the third-party ComCtrlsNet tab control, written from the calls that WindowStyles makes.

namespace ComCtrlsNet
{
	/// <summary>
	/// Raised after the tab at indexFrom was moved to indexTo (a single remove and insert).
	/// </summary>
	public delegate void TabSwappedEventHandler(int indexFrom, int indexTo);
}
