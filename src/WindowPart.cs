using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace WindowStyles
{
	/// <summary>
	/// Hostable pane that reports focus entering or leaving it, or any monitored descendant, to its
	/// parent WindowArea and to the DockingManager.
	/// </summary>
	public class WindowPart : UserControl, IDragWindow
	{
		protected WindowBoard m_parentWB;
		protected WindowArea m_parentWA;
		protected DockingManager m_manager; 
		private System.ComponentModel.Container components;

		// monitor focus changes
		protected ArrayList m_monControls; 

		public WindowPart()
		{
			// Double buffering with all painting in WM_PAINT keeps the repaints from resize and
			// manager changes from flickering.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.Name = "WindowPart";
		}

		#region Public Properties

		public virtual DockingManager Manager
		{
			get 
			{
				return m_manager;
			}

			set 
			{
				// Assigning the same manager again skips ManagerChanged and the repaint.
				if (m_manager != value) 
				{
					m_manager = value;
					ManagerChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Manager property has changed.
		/// </summary>
		protected virtual void ManagerChanged()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual WindowBoard ParentBoard
		{
			get { return m_parentWB; }

			set { m_parentWB = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public WindowArea ParentArea
		{
			get { return m_parentWA; }

			// A new area takes this part into its Controls, and null takes it out of the old area.
			// AddedToParent is called even for null; ParentStateChanged is called only when an
			// area is set.
			set 
			{ 
				// Call back before new is set so we have last parent
				RemovedFromParent(m_parentWA);
			
				// Is our last parent being removed
				if (value == null)
				{
					// ControlHelper.Remove parks the form's active control on a hidden button
					// before removing.
					if(m_parentWA != null)
						ControlHelper.Remove(m_parentWA.Controls, this);
				}
				else
				{
					// First remove to prevent ArgumentException if already parented
					if (m_parentWA != null && m_parentWA != value)
						ControlHelper.Remove(m_parentWA.Controls, this);

					// Start parenting process
					value.Controls.Add(this);
				}
			
				// Update parent
				m_parentWA = value;

				// Call back for new parent
				AddedToParent(m_parentWA);

				// Update state to new parent
				if( m_parentWA != null )
					ParentStateChanged(m_parentWA.State);
			}
		}
		#endregion

		#region Public Methods
		public virtual void AreaGotFocus() {}
		public virtual void AreaLostFocus() {}

		public virtual void ParentStateChanged(State newState) {}

		public virtual void RemovedFromParent(WindowArea parent) {}

		public virtual void AddedToParent(WindowArea parent) {}
		#endregion

		#region IDragWindow Implementation
		Rectangle IDragWindow.InactiveDragRect
		{
			get 
			{
				// drag the entire control when active
				return ClientRectangle; 
			}
		}
		#endregion

		#region Event Overrides
		/// <summary>
		/// Focus on the part itself takes the same path as focus on its monitored children.
		/// </summary>
		protected override void OnGotFocus(System.EventArgs e)
		{
			OnPartEnter(this, e);		
			base.OnGotFocus (e);
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			OnPartLeave(this, e);
			base.OnLostFocus (e);
		}

		protected override void OnResize(System.EventArgs e)
		{
			Invalidate();
			base.OnResize (e);
		}
		#endregion

		#region OnFocus Implementation
		/// <summary>
		/// Shared handler for the part and every monitored descendant; sender is not used. The area
		/// is told once per entry: while the manager's last active control is already this area,
		/// focus moves inside it are ignored.
		/// </summary>
		protected virtual void OnPartEnter(object sender, System.EventArgs e)
		{
			// If we are not already the active window area and we are not 
			// the parent of this window part then this must be a generic window part
			// on one of our window areas so we need to call the parents GotFocus().
			if (m_manager != null && m_manager.LastActiveControl != m_parentWA)
			{
				// Dont call windowpart!!!!
				if (m_parentWA != null)
				{
					// Call our parents gotfocus
					m_parentWA.WindowPartGotFocus(this);

					// Mark parent as control that has last gotten focus
					m_manager.SetLastActiveControl(m_parentWA);
				}
			}
		}

		/// <summary>
		/// The area is told only when focus has left the whole area, not when it moves between its
		/// controls. Clearing the last active control lets the next OnPartEnter notify the area
		/// again.
		/// </summary>
		protected virtual void OnPartLeave(object sender, System.EventArgs e)
		{
			if (m_manager != null && m_parentWA != null)
			{
				// If no other control on this area has focus then call the control losing focus
				if (!m_parentWA.ContainsFocus) 
				{
					// Call our parents LostFocus
					m_parentWA.WindowPartLostFocus(this);

					// Remove the reference to mark we are longer saving the last active control
					m_manager.SetLastActiveControl(null);
				}
			}
		}

		/// <summary>
		/// The subtree changed, so handlers come off the old list and go onto a freshly built one.
		/// Unhooking first keeps a control from receiving each handler twice.
		/// </summary>
		protected virtual void OnPartControlAdded(object sender, 
			ControlEventArgs e)
		{
			// Remove
			RecursiveMonitorFocus(this, false);

			// Add user controls
			RecursiveMonitorFocus(this, true);
		}

		protected virtual void OnPartControlRemoved(object sender, 
			ControlEventArgs e)
		{
			// Remove
			RecursiveMonitorFocus(this, false);

			// Add user controls
			RecursiveMonitorFocus(this, true);
		}

		/// <summary>
		/// With monitor true, m_monControls is rebuilt from top, including top itself, and every
		/// control in it is hooked. With false, the last list is unhooked, and nothing happens if
		/// no list was built yet.
		/// </summary>
		protected virtual void RecursiveMonitorFocus(Control top, bool monitor)
		{
			if (monitor)
			{
				// Create a new list of controls to monitor
				m_monControls = new ArrayList();

				// Recursive call to build list of controls
				InitControlCollection(top);

				// Add gotfocus monitor code to all child controls
				foreach(Control c in m_monControls) 
				{
					c.GotFocus += new EventHandler(this.OnPartEnter);
					c.LostFocus += new EventHandler(this.OnPartLeave);
					c.ControlAdded += new ControlEventHandler(this.OnPartControlAdded);
					c.ControlRemoved += new ControlEventHandler(this.OnPartControlRemoved);
				}
			}
			else
			{
				if (m_monControls != null)
				{
					// Remove gotfocus monitor code from all child controls
					foreach(Control c in m_monControls) 
					{
						c.GotFocus -= new EventHandler(this.OnPartEnter);
						c.LostFocus -= new EventHandler(this.OnPartLeave);
						c.ControlAdded -= new ControlEventHandler(this.OnPartControlAdded);
						c.ControlRemoved -= new ControlEventHandler(this.OnPartControlRemoved);
					}
				}
			}	
		}

		/// <summary>
		/// Depth-first, parent before children; appends to the current m_monControls, which must
		/// already exist.
		/// </summary>
		protected void InitControlCollection(Control top)
		{
			// Add our self to list
			m_monControls.Add(top);

			// Add all children
			foreach(Control c in top.Controls) 
			{
				// Recursive call to add the child and process any child controls of the child
				InitControlCollection(c);
			}
		}
		#endregion
	}
}
