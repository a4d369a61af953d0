/*
 * Records the areas of one WindowTabArea as a list of child Restore records and puts them back in
 * that order. Saving rebuilds the list from the live tab area, then writes a count followed by one
 * Item element per record; loading reads the count and creates that many records. After loading,
 * Reconnect must run before PerformRestore, since a RestoreArea child finds its area only there
 * and restores nothing without it.
 */
using System;
using System.Xml;
using System.Collections;

namespace WindowStyles
{
	// Restore all areas in a WindowTabArea
	public class RestoreAreaCollection : Restore
	{
		/// <summary>
		/// Read by SaveInternalToXml, so it must be set by the constructor or an earlier
		/// PerformRestore before any save.
		/// </summary>
		protected WindowTabArea m_tabArea;
		protected ArrayList m_rescol;

		public RestoreAreaCollection()
		{
			m_tabArea = null;
			m_rescol = new ArrayList();
		}

		public RestoreAreaCollection(WindowTabArea wta)
		{
			m_tabArea = wta;
			m_rescol = new ArrayList();
		}

		public override void Reconnect(DockingManager dm)
		{
			// Only the collected items reconnect; this class has no child
			foreach (Restore res in m_rescol)
				res.Reconnect(dm);
		}

		public override void PerformRestore(WindowTabArea wta)
		{
			m_tabArea = wta;

			// Areas go back in their saved order
			foreach (Restore res in m_rescol)
				res.PerformRestore(m_tabArea);
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			// Rebuild the items from the live tab area
			m_rescol.Clear();
			foreach (WindowArea wa in m_tabArea.Areas)
				m_rescol.Add(wa.RecordRestore());

			xmlOut.WriteStartElement("AreaCollection");
			xmlOut.WriteAttributeString("Count", m_rescol.Count.ToString());
			xmlOut.WriteEndElement();

			foreach (Restore res in m_rescol)
			{
				xmlOut.WriteStartElement("Item");
				res.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
			}
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "AreaCollection")
				throw new ArgumentException("Node 'AreaCollection' expected but not found");

			// A count of zero leaves the list empty.
			int count = int.Parse(xmlIn.GetAttribute(0));

			m_rescol.Clear();
			for (int index = 0; index < count; index++)
				m_rescol.Add(Restore.CreateFromXml(xmlIn, true, formatVersion));
		}
	}
}
