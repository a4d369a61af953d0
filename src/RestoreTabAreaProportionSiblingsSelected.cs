using System;
using System.Xml;
using System.Windows.Forms;

namespace WindowStyles
{
	// Restore a WindowTabArea together with its proportion, siblings and selected area
	public class RestoreTabAreaProportionSiblingsSelected : RestoreTabAreaProportionSiblings
	{
		/// <summary>
		/// Id of the area that was selected in this tab area.
		/// </summary>
		protected string m_AreaSelected;

		public RestoreTabAreaProportionSiblingsSelected()
		{
			m_AreaSelected = "";
		}

		public RestoreTabAreaProportionSiblingsSelected(string selectedArea, string[] previous, string[] next, double proportion, WindowTabArea tabarea) : base(previous, next, proportion, tabarea)
		{
			m_AreaSelected = selectedArea;
		}

		public RestoreTabAreaProportionSiblingsSelected(Restore child, string selectedArea, string[] previous, string[] next, double proportion, WindowTabArea tabarea) : base(child, previous, next, proportion, tabarea)
		{
			m_AreaSelected = selectedArea;
		}

		/// <summary>
		/// Runs after the base restore so that m_tabArea is the tab area actually placed. An id
		/// that no longer exists leaves the selection unchanged.
		/// </summary>
		public override void PerformRestore(WindowBoard wb)
		{
			// Pass up to base to restore the tabarea
			base.PerformRestore (wb);

			// If we can find an area with the same id
			WindowArea wa = wb.Manager.AllAreas[m_AreaSelected];
			if ((wa != null) && (m_tabArea != null))
				m_tabArea.SelectedArea = wa;
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			// Selected area
			xmlOut.WriteStartElement("selArea");
			xmlOut.WriteAttributeString("Value", m_AreaSelected);
			xmlOut.WriteEndElement();
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			// Get the selected area
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "selArea")
				throw new ArgumentException("Node 'selArea' expected but not found");
			
			// Read last, matching the save order.
			m_AreaSelected = xmlIn.GetAttribute(0);
		}
	}
}
