using System;
using System.Xml;
using System.Windows.Forms;

namespace WindowStyles
{
  public class RestoreBoardWidth : RestoreBoard
  {
    public RestoreBoardWidth()
      : base()
    {
      // Initialize to chosen defaults
      m_width = 150;
    }

    public RestoreBoardWidth(WindowBoard board)
      : base(board)
    {
      // Remember size of board on creation
      m_width = m_board.BoardWidth;
    }

    public RestoreBoardWidth(Restore child, WindowBoard board)
      : base(child, board)
    {
      // Remember size of board on creation
      m_width = m_board.BoardWidth;
    }

    /// <summary>
    /// The width is applied before the children restore into the board.
    /// </summary>
    public override void PerformRestore(DockingManager dm)
    {
      // Perform defered restoration actions
      base.PerformRestore(dm);

      // Just update the width of the board
      m_board.BoardWidth = m_width;

      // Let any child restore instance do work 
      if (_child != null)
        _child.PerformRestore(m_board);
    }

    public override void SaveInternalToXml(XmlTextWriter xmlOut)
    {
      // Let our base class go first
      base.SaveInternalToXml(xmlOut);

      xmlOut.WriteStartElement("Width");
      xmlOut.WriteAttributeString("Value", m_width.ToString());
      xmlOut.WriteEndElement();
    }

    public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
    {
      // Let our base class go first
      base.LoadInternalFromXml(xmlIn, formatVersion);

      if (!xmlIn.Read())
        throw new ArgumentException("Could not read in next expected node");

      // Check this is the correct type of element
      if (xmlIn.Name != "Width")
        throw new ArgumentException("Node 'Width' expected but not found");

      // Parsed with the current culture; a missing or non-numeric value throws.
      m_width = int.Parse(xmlIn.GetAttribute(0));
    }

    protected int m_width;
  }
}
