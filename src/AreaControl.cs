using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace WindowStyles
{
	/// <summary>
	/// Pairs an id, name, caption and icon with a hosted control, and can move that control's
	/// children into another container.
	/// </summary>
	public class AreaControl
	{
		protected Control m_control;
		protected String m_id;
		protected String m_name;
		protected String m_caption;
		protected Bitmap m_bitmap;
		/// <summary>
		/// Container the content was last moved into. Later moves take the content from here.
		/// </summary>
		protected Control m_ownerCtrl;

		/// <summary>
		/// Without a bitmap, a blank 16x16 icon is created.
		/// </summary>
		public AreaControl(String id, Control ctrl)
		{
			m_id = id;
			m_name = id;		// Name defaults to ID
			m_caption = id;		// Caption also defaults to ID
			m_control = ctrl;
			m_bitmap = new Bitmap(16, 16);
			m_ownerCtrl = null;
		}

		public AreaControl(String id, Bitmap bmp, Control ctrl)
		{
			m_id = id;
			m_name = id;		// Name defaults to ID
			m_caption = id;		// Caption also defaults to ID
			m_control = ctrl;
			m_bitmap = bmp;
			m_ownerCtrl = null;
		}

		public AreaControl(String id, String name, Control ctrl)
		{
			m_id = id;
			m_name = name;
			m_caption = name;	// Caption defaults to name
			m_control = ctrl;
			m_bitmap = new Bitmap(16, 16);
			m_ownerCtrl = null;
		}

		public AreaControl(String id, String name, Bitmap bmp, Control ctrl)
		{
			m_id = id;
			m_name = name;
			m_caption = name;	// Caption defaults to name
			m_control = ctrl;
			m_bitmap = bmp;
			m_ownerCtrl = null;
		}

		public Control Control
		{
			get {return m_control;}
		}

		public String Id
		{
			get {return m_id;}
		}

		public String Name
		{
			get {return m_name;}
			set	{m_name = value;}
		}

		public String Caption
		{
			get {return m_caption;}
			set	{m_caption = value;}
		}

		public Bitmap Icon
		{
			get {return m_bitmap;}
			set	{m_bitmap = value;}
		}

		/// <summary>
		/// The first move takes the children of m_control. Later moves take them from the previous
		/// target, so the content follows each move. Does nothing when there is no control.
		/// </summary>
		public void MoveControlContent(Control ctrlTo)
		{
			if (m_control != null)
			{
				if (m_ownerCtrl == null)
					MoveCtrlContent(m_control, ctrlTo);
				else
					MoveCtrlContent(m_ownerCtrl, ctrlTo);
			}
		}

		/// <summary>
		/// The target is emptied first. Controls removed by Clear are not disposed.
		/// </summary>
		protected virtual void MoveCtrlContent(Control ctrlFrom, Control ctrlTo)
		{
			if (ctrlTo != null)
			{
				// Do not layout either controls while doing this
				ctrlTo.SuspendLayout();

				// Remove the controls from the target control
				ctrlTo.Controls.Clear();

				if (ctrlFrom != null)
				{
					// Do not layout either controls while doing this
					ctrlFrom.SuspendLayout();

					// Create temporary array to copy the controls in the content control
					Control[] ctrls = new Control[ctrlFrom.Controls.Count];

					// Copy all the controls into the target control
					ctrlFrom.Controls.CopyTo(ctrls, 0);
					// Copied to an array first because adding a control to ctrlTo removes it from
					// ctrlFrom.Controls, which would change the collection while it is walked.
					ctrlTo.Controls.AddRange(ctrls);

					// Remember the control the content was moved into for next time
					m_ownerCtrl = ctrlTo;

					// Start control operating
					ctrlFrom.ResumeLayout(true);
				}
			
				// The target's layout is resumed even when there was nothing to move.
				ctrlTo.ResumeLayout(true);
			}
		}
	}
}
