using System;
using System.Xml;

namespace WindowStyles
{
  public class RestoreBoard : Restore
  {
    public RestoreBoard()
    {
      // Initialize to chosen defaults
      m_board = null;
      m_wuid = "";
    }

    public RestoreBoard(WindowBoard board)
      : base()
    {
      // Remember which board we should restore
      m_board = board;

      // Remember the name of the board
      m_wuid = board.WUID;
    }

    public RestoreBoard(Restore child, WindowBoard board)
      : base(child)
    {
      // Remember which board we should restore
      m_board = board;

      // Remember the name of the board
      m_wuid = board.WUID;
    }

    public WindowBoard Board
    {
      get { return m_board; }
    }

    /// <summary>
    /// Subclasses create m_board before calling this, because the saved id is written onto it here.
    /// </summary>
    public override void Reconnect(DockingManager dm)
    {
      // Ensure window has the correct ID
      m_board.WUID = m_wuid;

      // Perform other reconections
      base.Reconnect(dm);
    }

    public override void SaveInternalToXml(XmlTextWriter xmlOut)
    {
      // Let our base class go first
      base.SaveInternalToXml(xmlOut);

      xmlOut.WriteStartElement("ID");
      xmlOut.WriteAttributeString("Value", m_wuid);
      xmlOut.WriteEndElement();
    }

    public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
    {
      // Let base class go first
      base.LoadInternalFromXml(xmlIn, formatVersion);

      // Elements must appear in the order they were saved; each subclass reads its own element
      // after the base class.
      if (!xmlIn.Read())
        throw new ArgumentException("Could not read in next expected node");

      // Check this is the correct type of element
      if (xmlIn.Name != "ID")
        throw new ArgumentException("Node 'ID' expected but not found");

      // The value is read by position, so Value must be the first attribute of ID.
      m_wuid = xmlIn.GetAttribute(0);
    }

    protected WindowBoard m_board;
    protected string m_wuid;
  }
}
