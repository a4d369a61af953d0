using System;
using System.Windows.Forms;

namespace WindowStyles
{
	/// <summary>
	/// Each removal first moves the form's active control to a hidden Button, so the control being
	/// removed is not the active one as it leaves.
	/// </summary>
	public class ControlHelper
	{
		/// <summary>
		/// Clears every child of control; null or childless does nothing. Without a form, the
		/// children are cleared directly.
		/// </summary>
		public static void RemoveAll(Control control)
		{
			if(control!=null && control.Controls.Count>0)
			{
				// Only button is a control that cannot the ActiveControl
				// So create one to switch to before removing all controls
				// When removing even one control at a time
				Button dummy = null;
				Form target = control.FindForm();
				if( target!=null )
				{
					// Create a dummy button that is not visible		
					dummy = new Button();
					dummy.Visible = false;
					
					// Add to the form
					target.Controls.Add(dummy);
					target.ActiveControl = dummy;
				}

				// Now do a fast clear
				control.Controls.Clear();

				// Now correctly remove the dummy
				if( target!=null )
				{
					// Remove dummy object
					dummy.Dispose();
					target.Controls.Remove(dummy);
				}
			}
		}

		/// <summary>
		/// Does nothing if either argument is null. Focus is parked on the form that hosts item.
		/// </summary>
		public static void Remove(Control.ControlCollection coll, Control item)
		{
			// Make sure item is valid
			if (coll!=null && item!=null )
			{				
				// Only button is a control that cannot the ActiveControl
				// So create one to switch to before removing this control
				// Do it this way to get around the inability to remove only
				// one control in a group unless its the active control
				Button dummy = null;
				Form target = item.FindForm();
				if( target!=null )
				{
					// Create a dummy button that is not visible		
					dummy = new Button();
					dummy.Visible = false;
					
					// Add to the form
					target.Controls.Add(dummy);
					target.ActiveControl = dummy;
				}

				// Now remove our target
				coll.Remove(item);

				if( target!=null )
				{
					// Remove dummy object
					dummy.Dispose();
					target.Controls.Remove(dummy);
				}
			}
		}

		/// <summary>
		/// An out-of-range index is ignored.
		/// </summary>
		public static void RemoveAt(Control.ControlCollection coll, int index)
		{
			// Check for collection and valid index
			if (coll != null && (index >= 0 && index < coll.Count) ) 
			{
				// Remove item
				ControlHelper.Remove(coll, coll[index]);
			}
		}

		/// <summary>
		/// Parks focus on source's form, or on source itself when it has no form and is a
		/// ContainerControl, then detaches form by clearing its Parent.
		/// </summary>
		public static void RemoveForm(Control source, Form form)
		{
			// Get the form that hosts the source control
			ContainerControl top = source.FindForm();
			if( top == null )
				top = source as ContainerControl;

			// Create a button to be our active control
			Button dummy = new Button();
			dummy.Visible = false;
			
			// Add dummy to get access, so we can set active control to it
			top.Controls.Add(dummy);
			top.ActiveControl = dummy;

			// Remove form control
			form.Parent = null;

			// Cleanup dummy button now
			dummy.Dispose();
			top.Controls.Remove(dummy);
		}
	}
}
