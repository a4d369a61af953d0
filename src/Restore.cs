using System;
using System.Xml;

namespace WindowStyles
{
	/// <summary>
	/// Records where a window was and puts it back there. Restores nest: a board restore holds a
	/// tab area restore, which holds an area restore.
	/// </summary>
	public class Restore
	{
		protected Restore _child;

		public Restore()
		{
			_child = null;
		}

		public Restore(Restore child)
		{
			_child = child;
		}

		public Restore Child
		{
			get { return _child; }
			set { _child = value; }
		}

		public virtual void Reconnect(DockingManager dm)
		{
			if (_child != null)
				_child.Reconnect(dm);
		}

		// Hooks for the subclasses, each of which passes the work on itself
		public virtual void PerformRestore(DockingManager dm)
		{
		}

		public virtual void PerformRestore(WindowBoard wb)
		{
		}

		public virtual void PerformRestore(WindowTabArea wta)
		{
		}

		/// <summary>
		/// Writes a Restore element naming the class, with the child first inside it.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("Restore");
			xmlOut.WriteAttributeString("Type", GetType().FullName);
			xmlOut.WriteAttributeString("Child", (_child != null).ToString());
			SaveInternalToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		public virtual void SaveInternalToXml(XmlTextWriter xmlOut)
		{
			if (_child != null)
			{
				xmlOut.WriteStartElement("Child");
				_child.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
			}
		}

		/// <summary>
		/// Called with the reader on the Restore element, so its attributes are still at hand.
		/// </summary>
		public virtual void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			if (xmlIn.GetAttribute("Child") == true.ToString())
				_child = CreateFromXml(xmlIn, true, formatVersion);
		}

		/// <summary>
		/// The restore sits alone inside a wrapping element. With readEndElement false the reader
		/// is on the wrapper's start, otherwise on the node before it. Either way it is left on
		/// the wrapper's end.
		/// </summary>
		public static Restore CreateFromXml(XmlTextReader xmlIn, bool readEndElement, int formatVersion)
		{
			// Move onto the wrapper when it has not been read yet
			if (readEndElement)
				ReadNext(xmlIn);

			ReadNext(xmlIn);
			if (xmlIn.Name != "Restore")
				throw new ArgumentException("Node 'Restore' expected but not found");

			// Only restore classes are made from a layout
			Type type = Type.GetType(xmlIn.GetAttribute("Type"));
			if ((type == null) || !typeof(Restore).IsAssignableFrom(type))
				throw new ArgumentException("Unknown restore type '" + xmlIn.GetAttribute("Type") + "'");

			Restore r = (Restore)Activator.CreateInstance(type);
			r.LoadInternalFromXml(xmlIn, formatVersion);

			// The end of the restore and then of its wrapper
			ReadNext(xmlIn);
			ReadNext(xmlIn);

			return r;
		}

		private static void ReadNext(XmlTextReader xmlIn)
		{
			if (!xmlIn.Read())
				throw new ArgumentException("Could not read in next expected node");
		}
	}
}
