/*
 * Adds a tab area proportion to the tab area restore. The value is held as a double and written to
 * a Proportion element, after the base data, as a truncated whole percent. On load it is read back
 * as that percent divided by 100.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace WindowStyles
{
	// Restore a WindowTabArea together with its proportion
	public class RestoreTabAreaProportion : RestoreTabArea
	{
		protected double m_proportion;

		public RestoreTabAreaProportion()
		{
			m_proportion = 1.0;
		}

		public RestoreTabAreaProportion(double proportion, WindowTabArea tabarea) : base(tabarea)
		{
			m_proportion = proportion;
		}

		public RestoreTabAreaProportion(Restore child, double proportion, WindowTabArea tabarea) : base(child, tabarea)
		{
			m_proportion = proportion;
		}

		protected double PercentToDouble(int percent)
		{
			return percent/100.0;
		}

		protected int DoubleToPercent(double num)
		{
			// The cast truncates, so 0.456 becomes 45 and loads back as 0.45. A save and load
			// round trip can lose up to one percent.
			return (int)(num*100.0);
		}

		/// <summary>
		/// Runs the base restore first, then applies the proportion only when a tab area is
		/// referenced.
		/// </summary>
		public override void PerformRestore(WindowBoard board)
		{
			// Do everything we need first
			base.PerformRestore (board);

			// Update porportion value
			if (m_tabArea != null)
				m_tabArea.AreaProportion = m_proportion;
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			// Restore tab area proportion
			xmlOut.WriteStartElement("Proportion");
			xmlOut.WriteAttributeString("Value", DoubleToPercent(m_proportion).ToString());
			xmlOut.WriteEndElement();
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			// Get the proportion
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "Proportion")
				throw new ArgumentException("Node 'Proportion' expected but not found");
			
			m_proportion = PercentToDouble(int.Parse(xmlIn.GetAttribute(0)));
		}
	}
}
