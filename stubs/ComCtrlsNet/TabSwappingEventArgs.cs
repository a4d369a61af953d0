// Stand-in for the third-party ComCtrlsNet tab control, written from the calls that WindowStyles makes.
using System;

namespace ComCtrlsNet
{
	/// <summary>
	/// Raised before a dragged tab is moved; set Cancel to keep the order.
	/// </summary>
	public class TabSwappingEventArgs : EventArgs
	{
		private bool m_cancel = false;

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}
	}
}
