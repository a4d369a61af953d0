using System;
using System.Xml;
using System.Windows.Forms;

namespace WindowStyles
{
	// Restore a WindowTabArea together with its proportion and its position between siblings
	public class RestoreTabAreaProportionSiblings : RestoreTabAreaProportion
	{
		/// <summary>
		/// Ids of the areas that sat before and after this tab area, in search order. The first id
		/// still present wins.
		/// </summary>
		protected string[] m_prev;	
		protected string[] m_next;	

		public RestoreTabAreaProportionSiblings()
		{
			// Empty arrays, so the searches run zero times.
			m_prev = new string[0];
			m_next = new string[0];
		}

		public RestoreTabAreaProportionSiblings(string[] previous, string[] next, double proportion, WindowTabArea tabarea) : base(proportion, tabarea)
		{
			m_prev = previous;
			m_next = next;
		}

		public RestoreTabAreaProportionSiblings(Restore child, string[] previous, string[] next, double proportion, WindowTabArea tabarea) : base(child, proportion, tabarea)
		{
			m_prev = previous;
			m_next = next;
		}

		public override void Reconnect(DockingManager dm)
		{
			// Ensure we have a viable placeholder. This is because we create a brand 
			// new WindowTabArea to pass back to the SuperRestoreContents class for deferred
			// execution. If we had a single RestoreContents per TabArea then we could store
			// a reference to the WindowTabArea during initial execution. However, there are 
			// circumstances when there is sharing of the same RestoreContents between multiple
			// WindowTabAreas, so we cannot create a RestoreContents per TabArea
			if ((m_tabArea == null) || m_tabArea.IsDisposed)
				m_tabArea = new WindowTabArea();

			base.Reconnect(dm);
		}

		public override void PerformRestore(WindowBoard wb)
		{
			// Is the child one of the special RestoreAreaSiblings definitions
			if (_child != null)
			{
				if (_child is RestoreAreaSiblings)
				{
					// Cast to correct type
					RestoreAreaSiblings ras = (RestoreAreaSiblings)_child;

					// Look for a WindowTabArea with the earlier WUID
					WindowTabArea wta = (WindowTabArea)wb.Manager.GetWindowFromWUID(m_wuid);

					// If it is not been re-used then look for a better matching WindowTabArea
					if (wta == null)
						wta = ras.FindTabArea(wb.Manager);

					// An existing tab area is reused only on a board with the same
					// ManagedDockStyle. Otherwise a tab area is inserted below.
					if ((wta != null) && (wb.ManagedDockStyle == wta.ParentBoard.ManagedDockStyle))
					{
						// Setup reference so that we can reconnect
						m_tabArea = wta;

						// Pass onto child
						ras.PerformRestore(m_tabArea);

						// No more to do
						return;
					}
				}
			}

			// If the existing WindowTabArea has the wrong ManagedDockStyle then we need a brand 
			// new one that will be of the correct type. See comment in Reconnect for why we can
			// just create a new WindowTabArea and let it be assigned new restore details.
			if ((m_tabArea.ParentBoard != null) && 
			   (wb.ManagedDockStyle != m_tabArea.ParentBoard.ManagedDockStyle))
			   m_tabArea = new WindowTabArea();
			
			// Prevent proportional screen updates 
			wb.SuspendRecreateAreaProportion();

			// If we can find a previous tab area
			WindowTabArea prev = FindPreviousTabArea(wb.Manager);
			// Placement order: after the tab area of a previous sibling if it is on this board.
			// Failing that, before a next sibling's tab area if it is on this board. Failing that,
			// at the end. Proportion recalculation stays suspended across the insert.
			if ((prev != null) && (wb.TabAreas.Contains(prev)))
				wb.TabAreas.InsertAfter(prev, m_tabArea);
			else
			{
				// If we can find a next tab area
				WindowTabArea next = FindNextTabArea(wb.Manager);
				if ((next != null) && (wb.TabAreas.Contains(next)))
					wb.TabAreas.Insert(wb.TabAreas.IndexOf(next), m_tabArea);
				else
					// Add to the end
					wb.TabAreas.Add(m_tabArea);
			}
			
			// Allow proportional screen updates 
			wb.ResumeRecreateAreaProportion();

			// Restore child details
			if (_child != null)
				_child.PerformRestore(m_tabArea);

			// Restore reference to WindowBoard
			base.PerformRestore(m_tabArea.ParentBoard);
		}

		/// <summary>
		/// Previous siblings take precedence over next ones. Returns null when no listed id still
		/// exists.
		/// </summary>
		public virtual WindowBoard FindBoard(DockingManager dm)
		{
			// First try finding a previous window board to ourself
			WindowBoard wb = FindPreviousBoard(dm);
			if (wb != null)
				return wb;

			// Then try finding a next window board to ourself
			wb = FindNextBoard(dm);
			if (wb != null)
				return wb;
			
			return null;
		}

		protected virtual WindowBoard FindPreviousBoard(DockingManager dm)
		{
			// Search in order our previouses to find a match in the docking manager
			foreach (String id in m_prev)
			{
				// Look for a match
				WindowArea wa = dm.AllAreas[id];
				if (wa != null)
				{
					// Do we have a board
					WindowBoard wb = wa.ParentBoard;
					if (wb != null)
						return wb;
				}
			}

			return null;
		}

		protected virtual WindowBoard FindNextBoard(DockingManager dm)
		{
			// Search in order our nexts to find a match in the docking manager
			foreach (String id in m_next)
			{
				// Look for a match
				WindowArea wa = dm.AllAreas[id];
				if (wa != null)
				{
					// Do we have a board
					WindowBoard wb = wa.ParentBoard;
					if (wb != null)
						return wb;
				}
			}

			return null;
		}

		/// <summary>
		/// Ids whose area is unknown, or that sit in no tab area, are skipped.
		/// </summary>
		protected virtual WindowTabArea FindPreviousTabArea(DockingManager dm)
		{
			// Search in order our previouses to find a match in the docking manager
			foreach (String id in m_prev)
			{
				// Look for a match
				WindowArea wa = dm.AllAreas[id];
				if (wa != null)
				{
					// Do we have a tab area
					WindowTabArea wta = wa.ParentTabArea;
					if (wta != null)
						return wta;
				}
			}

			return null;
		}

		protected virtual WindowTabArea FindNextTabArea(DockingManager dm)
		{
			// Search in order our nexts to find a match in the docking manager
			foreach (String id in m_next)
			{
				// Look for a match
				WindowArea wa = dm.AllAreas[id];
				if (wa != null)
				{
					// Do we have a tab area
					WindowTabArea wta = wa.ParentTabArea;
					if (wta != null)
						return wta;
				}
			}

			return null;
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			// Previous
			xmlOut.WriteStartElement("Previous");
			// Ids are joined with '|', so an id containing '|' reloads as two ids. An empty list
			// is written as an empty value, which Split reads back as one empty id.
			xmlOut.WriteAttributeString("Value", String.Join("|", m_prev));
			xmlOut.WriteEndElement();

			// Next
			xmlOut.WriteStartElement("Next");
			xmlOut.WriteAttributeString("Value", String.Join("|", m_next));
			xmlOut.WriteEndElement();
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			// Get the previous
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "Previous")
				throw new ArgumentException("Node 'Previous' expected but not found");
			
			// Split always returns at least one element.
			m_prev = xmlIn.GetAttribute(0).Split('|');

			// Get the next
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "Next")
				throw new ArgumentException("Node 'Next' expected but not found");
			
			m_next = xmlIn.GetAttribute(0).Split('|');
		}
	}
}
