using System;
using System.Xml;

namespace WindowStyles
{
	// Restore a WindowArea between the areas that stood beside it
	public class RestoreAreaSiblings : RestoreArea
	{
		/// <summary>
		/// Ids of the areas before and after this one, nearest first.
		/// </summary>
		protected string[] m_prev;
		protected string[] m_next;

		public RestoreAreaSiblings()
		{
			m_prev = new string[0];
			m_next = new string[0];
		}

		public RestoreAreaSiblings(string[] previous, string[] next, WindowArea wa) : base(wa)
		{
			m_prev = previous;
			m_next = next;
		}

		/// <summary>
		/// The area goes after the nearest previous sibling in the tab area, else before the
		/// nearest next one, else at the end.
		/// </summary>
		public override void PerformRestore(WindowTabArea wta)
		{
			if (m_area == null)
				return;

			foreach (string id in m_prev)
			{
				WindowArea wa = wta.Areas[id];
				if ((wa != null) && (wa != m_area))
				{
					wta.Areas.InsertAfter(wa, m_area);
					return;
				}
			}

			foreach (string id in m_next)
			{
				WindowArea wa = wta.Areas[id];
				if ((wa != null) && (wa != m_area))
				{
					wta.Areas.Insert(wta.Areas.IndexOf(wa), m_area);
					return;
				}
			}

			wta.Areas.Add(m_area);
		}

		/// <summary>
		/// The tab area that holds a sibling, previous ones first, or null.
		/// </summary>
		public WindowTabArea FindTabArea(DockingManager dm)
		{
			foreach (string[] ids in new string[][] { m_prev, m_next })
			{
				foreach (string id in ids)
				{
					WindowArea wa = dm.AllAreas[id];
					if ((wa != null) && (wa.ParentTabArea != null))
						return wa.ParentTabArea;
				}
			}

			return null;
		}

		public override void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			base.SaveInternalToXml(xmlOut);

			xmlOut.WriteStartElement("Previous");
			xmlOut.WriteAttributeString("Value", String.Join("|", m_prev));
			xmlOut.WriteEndElement();

			xmlOut.WriteStartElement("Next");
			xmlOut.WriteAttributeString("Value", String.Join("|", m_next));
			xmlOut.WriteEndElement();
		}

		public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			base.LoadInternalFromXml(xmlIn, formatVersion);

			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "Previous")
				throw new ArgumentException("Node 'Previous' expected but not found");
			m_prev = xmlIn.GetAttribute(0).Split('|');

			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
			if (xmlIn.Name != "Next")
				throw new ArgumentException("Node 'Next' expected but not found");
			m_next = xmlIn.GetAttribute(0).Split('|');
		}
	}
}
