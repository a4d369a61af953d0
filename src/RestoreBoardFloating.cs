using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
  public class RestoreBoardFloating : RestoreBoard
  {
    public RestoreBoardFloating()
      : base()
    {
      // Initialize to chosen defaults
      m_location = new Point(100, 100);
      m_size = new Size(150, 150);
    }

    public RestoreBoardFloating(WindowBoard board)
      : base(board)
    {
      // Get the details from the provided Board
      m_location = m_board.ParentForm.Location;
      m_size = m_board.ClientSize;
    }

    public RestoreBoardFloating(Restore child, WindowBoard board)
      : base(child, board)
    {
      // Get the details from the provided Board
      m_location = m_board.ParentForm.Location;
      m_size = m_board.ClientSize;
    }

    /// <summary>
    /// A new floating board is always created here; PerformRestore may replace it with an existing
    /// floating board.
    /// </summary>
    public override void Reconnect(DockingManager dm)
    {
      // Create the desired board with a standalone
      m_board = new WindowBoard(ManagedDockStyle.Floating);

      // Let base class perform any reconnecting required
      base.Reconnect(dm);
    }

    public override void PerformRestore(DockingManager dm)
    {
      // Perform defered restoration actions
      base.PerformRestore(dm);

      // Has our child a target board that is also floating? And it 
      // exists in the Manager already then we want to do a merge 
      // instead of new floating window. Its possible the child 
      // refers to a MDI or something else in which case we let
      // it create its own floating window instead.
      if (_child is RestoreTabAreaProportionSiblingsSelected)
      {
        RestoreTabAreaProportionSiblingsSelected childRestore =
          (RestoreTabAreaProportionSiblingsSelected)_child;

        // Is our WUID known to the manager?
        WindowBoard existingBoard = (WindowBoard)dm.GetWindowFromWUID(m_wuid);

        // If we do not know the ID, try a backup search mechanism
        if (existingBoard == null)
          existingBoard = childRestore.FindBoard(dm);

        // Ensure this search was successful and it is floating
        if ((existingBoard != null) && 
            (existingBoard.ManagedDockStyle == ManagedDockStyle.Floating))
        {
          // When an existing floating board is merged into, the new board from Reconnect is
          // dropped and never added to the manager.
          m_board = existingBoard;

          // We are going to change this board so defer processing
          m_board.SuspendRecreateAreaProportion();

          childRestore.PerformRestore(m_board);

          m_board.ResumeRecreateAreaProportion();

          return;
        }
      }

      // Add this Board to the Manager
      dm.Boards.Add(m_board);

      // Let any child restore instance do work 
      if (_child != null)
        _child.PerformRestore(m_board);

      // Should we close the board?
      if (m_board.TabAreas.Count == 0)
      {
        m_board.CloseBoard();
      }
      else
      {
        // Set location and size
        m_board.ParentForm.Location = m_location;
        m_board.ParentForm.ClientSize = m_size;

        // Make sure it is visible
        m_board.ParentForm.Show();
      }
    }

    public override void SaveInternalToXml(XmlTextWriter xmlOut)
    {
      // Let our base class go first
      base.SaveInternalToXml(xmlOut);

      xmlOut.WriteStartElement("Size");
      xmlOut.WriteAttributeString("Width", m_size.Width.ToString());
      xmlOut.WriteAttributeString("Height", m_size.Height.ToString());
      xmlOut.WriteEndElement();

      xmlOut.WriteStartElement("Location");
      xmlOut.WriteAttributeString("X", m_location.X.ToString());
      xmlOut.WriteAttributeString("Y", m_location.Y.ToString());
      xmlOut.WriteEndElement();
    }

    public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
    {
      // Let our base class go first
      base.LoadInternalFromXml(xmlIn, formatVersion);

      if (!xmlIn.Read())
        throw new ArgumentException("Could not read in next expected node");

      // Check this is the correct type of element
      if (xmlIn.Name != "Size")
        throw new ArgumentException("Node 'Size' expected but not found");

      // Attributes are read by position: width then height, and X then Y, matching the save order.
      m_size = new Size(int.Parse(xmlIn.GetAttribute(0)),
                        int.Parse(xmlIn.GetAttribute(1)));

      if (!xmlIn.Read())
        throw new ArgumentException("Could not read in next expected node");

      // Check this is the correct type of element
      if (xmlIn.Name != "Location")
        throw new ArgumentException("Node 'Location' expected but not found");

      m_location = new Point(int.Parse(xmlIn.GetAttribute(0)),
                             int.Parse(xmlIn.GetAttribute(1)));
    }

    protected Point m_location;
    protected Size m_size;
  }
}
