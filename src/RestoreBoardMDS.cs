using System;
using System.Xml;
using System.Windows.Forms;

namespace WindowStyles
{
  public class RestoreBoardMDS : RestoreBoardWidth
  {
    public RestoreBoardMDS()
      : base()
    {
      // Initialize to chosen defaults
      m_style = ManagedDockStyle.Left;
    }

    public RestoreBoardMDS(ManagedDockStyle style, WindowBoard board)
      : base(board)
    {
      // Remember style
      m_style = style;
    }

    public RestoreBoardMDS(Restore child, ManagedDockStyle style, WindowBoard board)
      : base(child, board)
    {
      // Remember style
      m_style = style;
    }

    /// <summary>
    /// The board is rebuilt with the saved docking style before the base class writes the id onto
    /// it.
    /// </summary>
    public override void Reconnect(DockingManager dm)
    {
      // Create the desired board with a standalone
      m_board = new WindowBoard(m_style);

      // Let base class perform any reconnecting required
      base.Reconnect(dm);
    }

    public override void PerformRestore(DockingManager dm)
    {
      // Perform defered restoration actions
      base.PerformRestore(dm);
    }

    public override void SaveInternalToXml(XmlTextWriter xmlOut)
    {
      // Let our base class go first
      base.SaveInternalToXml(xmlOut);

      xmlOut.WriteStartElement("Style");
      xmlOut.WriteAttributeString("Value", m_style.ToString());
      xmlOut.WriteEndElement();
    }

    public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
    {
      // Let our base class go first
      base.LoadInternalFromXml(xmlIn, formatVersion);

      if (!xmlIn.Read())
        throw new ArgumentException("Could not read in next expected node");

      // Check this is the correct type of element
      if (xmlIn.Name != "Style")
        throw new ArgumentException("Node 'Style' expected but not found");

      // Matches the enum name written by ToString; an unknown name throws.
      m_style = (ManagedDockStyle)Enum.Parse(typeof(ManagedDockStyle), xmlIn.GetAttribute(0));
    }

    protected ManagedDockStyle m_style;
  }
}
