/*
 * Restores a window board while keeping its place among the docked boards, using the area WUIDs
 * recorded before and after it. PerformRestore first tries to put the child tab-area restore back
 * into a board that already exists with the same dock style. Failing that, it inserts its own
 * board next to the first docked sibling it finds, runs the base restore and closes the board if
 * it ends up with no tab areas. The sibling lists are saved after the base data as Previous and
 * Next elements, and they must be read back in that same order.
 */
namespace WindowStyles
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    public class RestoreBoardMDSSiblings : RestoreBoardMDS
    {
        /// <summary>
        /// Area WUIDs checked in array order; the first one found on a non-floating board decides
        /// where the board goes.
        /// </summary>
        protected String[] m_prev;
        protected String[] m_next;

        public RestoreBoardMDSSiblings()
        {
            // Empty arrays make both sibling searches return null until data is loaded.
            m_prev = new String[0];
            m_next = new String[0];
        }

        public RestoreBoardMDSSiblings(String[] previous, String[] next,
            ManagedDockStyle style, WindowBoard board)
            : base(style, board)
        {
            // The arrays are stored as given; a null array would make the foreach in the find
            // methods throw.
            m_prev = previous;
            m_next = next;
        }

        public RestoreBoardMDSSiblings(Restore child, String[] previous, String[] next,
            ManagedDockStyle style, WindowBoard board)
            : base(child, style, board)
        {
            m_prev = previous;
            m_next = next;
        }

        public override void Reconnect(DockingManager dm)
        {
            base.Reconnect(dm);
        }

        public override void PerformRestore(DockingManager dm)
        {
            // Reusing an existing board is tried only when the child is a tab-area restore of this
            // exact kind.
            if (_child is RestoreTabAreaProportionSiblingsSelected)
            {
                RestoreTabAreaProportionSiblingsSelected childRestore = (RestoreTabAreaProportionSiblingsSelected)_child;

                WindowBoard existingBoard = (WindowBoard)dm.GetWindowFromWUID(m_wuid);
                if (existingBoard == null)
                {
                    // If no window carries the stored WUID, the child restore searches for a
                    // matching board itself.
                    existingBoard = childRestore.FindBoard(dm);
                }

                // A board found with a different dock style is not reused, and the insertion path
                // below runs with the board already held in m_board.
                if (existingBoard != null && m_style == existingBoard.ManagedDockStyle)
                {
                    m_board = existingBoard;
                    
                    // The child restores its areas while proportion recreation is suspended, and
                    // proportions are applied once after resuming.
                    m_board.SuspendRecreateAreaProportion();
                    childRestore.PerformRestore(m_board);
                    m_board.ResumeRecreateAreaProportion();
                    m_board.ApplyAreasProportion();
                    
                    return;
                }
            }
            
            // Both neighbours are looked up, but a previous board wins over a next one; with
            // neither, the board goes at the end of the list.
            WindowBoard before = FindPreviousBoard(dm);
            WindowBoard after = FindNextBoard(dm);
            if (before != null)
            {
                dm.Boards.InsertAfter(before, m_board);
            }
            else if (after != null)
            {
                // Inserting at the next board's index places this board directly before it.
                dm.Boards.Insert(dm.Boards.IndexOf(after), m_board);
            }
            else
            {
                dm.Boards.Add(m_board);
            }
            
            // The base restore runs only after the board has been placed in dm.Boards.
            base.PerformRestore(dm);
            
            // A board that gained no tab areas from the restore is closed rather than left empty.
            if (m_board.TabAreas.Count == 0)
            {
                m_board.CloseBoard();
            }     
        }

        protected virtual WindowBoard FindPreviousBoard(DockingManager dm)
        {
            foreach (String wuid in m_prev)
            {
                WindowArea area = dm.AllAreas[wuid];
                if (area != null)
                {
                    WindowBoard board = area.ParentBoard;
                    // Floating boards are skipped because they have no place in the docked order.
                    if (board != null && board.ManagedDockStyle != ManagedDockStyle.Floating)
                    {
                        return board;
                    }
                }
            }
            return null;
        }

        protected virtual WindowBoard FindNextBoard(DockingManager dm)
        {
            foreach (String wuid in m_next)
            {
                WindowArea area = dm.AllAreas[wuid];
                if (area != null)
                {
                    WindowBoard board = area.ParentBoard;
                    if (board != null && board.ManagedDockStyle != ManagedDockStyle.Floating)
                    {
                        return board;
                    }
                }
            }
            return null;
        }

        public override void SaveInternalToXml(XmlTextWriter xmlOut)
        {
            base.SaveInternalToXml(xmlOut);
            xmlOut.WriteStartElement("Previous");
            // Each list is stored as one '|'-separated attribute, so {"a","b"} is written as
            // "a|b".
            xmlOut.WriteAttributeString("Value", String.Join("|", m_prev));
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Next");
            xmlOut.WriteAttributeString("Value", String.Join("|", m_next));
            xmlOut.WriteEndElement();
        }

        public override void LoadInternalFromXml(XmlTextReader xmlIn, int formatVersion)
        {
            base.LoadInternalFromXml(xmlIn, formatVersion);
            // Previous must be the node read immediately after the base content, and Next the one
            // after that; any other order throws ArgumentException.
            if (!xmlIn.Read())
            {
                throw new ArgumentException("Could not read in next expected node");
            }
            if (xmlIn.Name != "Previous")
            {
                throw new ArgumentException("Node 'Previous' expected but not found");
            }
            // Attribute index 0 is the Value attribute written by SaveInternalToXml, split back on
            // '|'.
            m_prev = xmlIn.GetAttribute(0).Split('|');
            if (!xmlIn.Read())
            {
                throw new ArgumentException("Could not read in next expected node");
            }
            if (xmlIn.Name != "Next")
            {
                throw new ArgumentException("Node 'Next' expected but not found");
            }
            m_next = xmlIn.GetAttribute(0).Split('|');
        }
    }
}
