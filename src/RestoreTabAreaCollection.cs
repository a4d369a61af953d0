using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace WindowStyles
{
	// Restore all tabareas in a WindowBoard
	public class RestoreTabAreaCollection : Restore
	{
		protected WindowBoard m_board;
		protected ArrayList m_rescol;
	
		public RestoreTabAreaCollection()
		{
			m_board = null;
			m_rescol = new ArrayList();
		}

		public RestoreTabAreaCollection(WindowBoard board)
		{
			m_board = board;
			m_rescol = new ArrayList();
		}

		public RestoreTabAreaCollection(Restore child, WindowBoard board) : base(child)
		{
			m_board = board;
			m_rescol = new ArrayList();
		}

		/// <summary>
		/// Only the collected items reconnect. This class never passes a child to the base class.
		/// </summary>
		public override void Reconnect(DockingManager dm)
		{
			// Reconnect each restore object
			foreach(Restore res in m_rescol)
				res.Reconnect(dm);

			// No base.Reconnect because we do NOT have a child with this class
		}

		/// <summary>
		/// Runs every collected restore on the board and then closes tab areas left with no areas.
		/// The loop runs from the end so that the remaining indexes stay valid if closing removes a
		/// tab area from the collection.
		/// </summary>
		public override void PerformRestore(WindowBoard board)
		{
			// Set the super class reference
			base.PerformRestore(board);

			// Remember the WindowBoard
			m_board = board;

			// Create each area that was collected
			foreach(Restore res in m_rescol)
				res.PerformRestore(m_board);

			// Loop though each WindowTabArea
			for(int p=(m_board.TabAreas.Count-1); p>=0; p--)
			{
				// Does this area have any content
				WindowTabArea wta = m_board.TabAreas[p];
				if (wta.Areas.Count == 0)
					wta.CloseTabArea();
			}
		}

		/// <summary>
		/// Rebuilds the items from the live board, discarding any items that were loaded.
		/// </summary>
		protected virtual void UpdateRestoreCollection()
		{
			// Forcibly empty the collection
			m_rescol.Clear();

			// Add each area in turn
			foreach(WindowTabArea wta in m_board.TabAreas)
				m_rescol.Add(wta.RecordRestore());
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			// Save the collection count
			xmlOut.WriteStartElement("TabAreaCollection");
			// The count is written before the items and comes from the same TabAreas collection
			// that UpdateRestoreCollection reads, so the two always agree.
			xmlOut.WriteAttributeString("Count", m_board.TabAreas.Count.ToString());
			xmlOut.WriteEndElement();

			UpdateRestoreCollection();

			// Save each element of the collection
			foreach(Restore res in m_rescol)
			{
				xmlOut.WriteStartElement("Item");
				res.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
			}
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			// Get the count
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "TabAreaCollection")
				throw new ArgumentException("Node 'AreaCollection' expected but not found");

			// Exactly this many items are read next. A count that does not match the items leaves
			// the following reads misaligned.
			int count = int.Parse(xmlIn.GetAttribute(0));

			m_rescol.Clear();

			// Recreate each element of the collection
			for(int index=0; index<count; index++)
			{
				// Recreate the restore object
				Restore res = Restore.CreateFromXml(xmlIn, true, formatVersion);

				// Add to the collection
				m_rescol.Add(res);
			}
		}
	}
}
