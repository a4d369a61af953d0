// Stand-in for the third-party ComCtrlsNet tab control, written from the calls that WindowStyles makes.

namespace ComCtrlsNet
{
	/// <summary>
	/// Where the tab strip is placed. Only the top is supported.
	/// </summary>
	public enum TabsPositionType
	{
		TOP
	}
}
