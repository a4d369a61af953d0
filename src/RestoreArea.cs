using System;
using System.Xml;

namespace WindowStyles
{
	// Restore a WindowArea into a tab area
	public class RestoreArea : Restore
	{
		protected WindowArea m_area;
		protected string m_areaId;

		public RestoreArea()
		{
			m_area = null;
			m_areaId = "";
		}

		public RestoreArea(WindowArea wa)
		{
			m_area = wa;
			m_areaId = wa.AreaId;
		}

		public string AreaId
		{
			get { return m_areaId; }
		}

		/// <summary>
		/// The area is found again by its id; an id the manager does not know restores nothing.
		/// </summary>
		public override void Reconnect(DockingManager dm)
		{
			m_area = dm.AllAreas[m_areaId];
			base.Reconnect(dm);
		}

		public override void PerformRestore(WindowTabArea wta)
		{
			if (m_area != null)
				wta.Areas.Add(m_area);
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			xmlOut.WriteStartElement("AreaId");
			xmlOut.WriteAttributeString("Value", m_areaId);
			xmlOut.WriteEndElement();
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "AreaId")
				throw new ArgumentException("Node 'AreaId' expected but not found");

			m_areaId = xmlIn.GetAttribute(0);
		}
	}
}
