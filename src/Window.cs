using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
	/// <summary>
	/// Base of areas, tab areas and boards: the manager that owns the window and the id that
	/// layouts find it by.
	/// </summary>
	public class Window : UserControl
	{
		protected DockingManager m_manager;
		protected string m_wuid = "";

		public virtual DockingManager Manager
		{
			get { return m_manager; }
			set
			{
				// Only a real change is passed on
				if (m_manager != value)
				{
					m_manager = value;
					ManagerChanged();
				}
			}
		}

		/// <summary>
		/// Boards and tab areas that have a manager and no id get a new one here, so that
		/// GetWindowFromWUID never takes one window for another. WindowArea does not call this.
		/// </summary>
		protected virtual void ManagerChanged()
		{
			EnsureWUID();
		}

		public string WUID
		{
			get { return m_wuid; }
			set
			{
				m_wuid = value;
				EnsureWUID();
			}
		}

		private void EnsureWUID()
		{
			if ((m_manager != null) && ((m_wuid == null) || (m_wuid == "")))
				m_wuid = m_manager.GenerateUniqueId(GetType().Name);
		}

		/// <summary>
		/// Index among the parent's controls, or -1 without a parent.
		/// </summary>
		public int ControlIndex
		{
			get
			{
				if (Parent != null)
					return Parent.Controls.GetChildIndex(this, false);
				else
					return -1;
			}
		}

		/// <summary>
		/// Smallest size the layout squeezes the window to, room for a caption.
		/// </summary>
		public virtual Size MinSize
		{
			get { return new Size(25, 25); }
		}
	}
}
