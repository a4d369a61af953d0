/*
 * Snapshots a tab area's WUID for a layout: saving writes an ID element after the base data,
 * loading requires the next node to be ID and reads its first attribute, and Reconnect copies the
 * stored WUID back onto the referenced tab area before the base reconnect.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace WindowStyles
{
	// Restore a WindowTabArea
	public class RestoreTabArea : Restore
	{
		protected WindowTabArea m_tabArea;
		protected string m_wuid;

		public RestoreTabArea()
		{
			m_tabArea = null;
			m_wuid = "";
		}

		public RestoreTabArea(WindowTabArea wta)
		{
			m_tabArea = wta;
			m_wuid = wta.WUID;
		}

		public RestoreTabArea(Restore child, WindowTabArea wta) : base(child)
		{
			m_tabArea = wta;
			m_wuid = wta.WUID;
		}

		public override void Reconnect(DockingManager dm)
		{
			// Needs m_tabArea to be set, which the parameterless constructor leaves null.
			m_tabArea.WUID = m_wuid;
			base.Reconnect(dm);
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			// The tab area associated ID
			xmlOut.WriteStartElement("ID");
			xmlOut.WriteAttributeString("Value", m_wuid);
			xmlOut.WriteEndElement();
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			// Get the ID
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "ID")
				throw new ArgumentException("Node 'ID' expected but not found");

			m_wuid = xmlIn.GetAttribute(0);
		}
	}
}
