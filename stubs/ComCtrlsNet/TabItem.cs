// Stand-in for the third-party ComCtrlsNet tab control, written from the calls that WindowStyles makes.
using System.Drawing;

namespace ComCtrlsNet
{
	/// <summary>
	/// One tab of a TabControlContainer: its icon, its text and the page it shows.
	/// </summary>
	public class TabItem
	{
		#region Fields

		private TabControlContainer m_owner;
		private Bitmap m_icon;
		private string m_text;
		private object m_item;

		#endregion

		internal TabItem(TabControlContainer owner, Bitmap icon, string text, object item)
		{
			m_owner = owner;
			m_icon = icon;
			m_text = text;
			m_item = item;
		}

		#region Properties

		// Text shown on the tab; the strip is repainted on change
		public string Text
		{
			get { return m_text; }
			set
			{
				if (m_text != value)
				{
					m_text = value;
					m_owner.RefreshTabs();
				}
			}
		}

		// 16x16 icon drawn before the text, may be null
		public Bitmap Icon
		{
			get { return m_icon; }
		}

		// The page shown when this tab is selected
		public object Item
		{
			get { return m_item; }
		}

		#endregion
	}
}
