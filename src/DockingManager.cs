using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text;

namespace WindowStyles
{
    /// <summary>
    /// Lays out docking boards as children of the parent form, using z-order between the front and
    /// back controls, builds the drop zones for drags, and saves and loads the layout as XML.
    /// </summary>
    public class DockingManager : Component, IDropZoneTarget, IDropZone
    {
        #region Public Constructors
        public DockingManager()
        {
            // Create tooltip strip
            m_toolTip = new ToolTip();

            // Create collections
            m_boards = new BoardCollection();
            m_boards.Inserted += new CollectionChange(this.DockingManager_InsertedBoard);
            m_boards.Removed += new CollectionChange(this.DockingManager_RemovedBoard);
            m_boards.Clearing += new CollectionClear(this.DockingManager_ClearingBoards);

            m_dropzones = new DropZoneCollection();

            m_allAreas = new AreaCollection();
            // Removing an area from the manager's list also unlinks it from its tab and disposes
            // it, so that list owns every area.
            m_allAreas.Removed += new CollectionChange(this.DockingManager_RemovedArea);
            m_allAreas.Clearing += new CollectionClear(this.DockingManager_ClearingAreas);

            // Decide what color we will initially use
            m_captionFont = SystemInformation.MenuFont;
            ResetColors();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Areas are cleared before boards because clearing the areas also removes and
                // disposes every board. The handlers that do that are unhooked after.
                m_allAreas.Clear();
                m_boards.Clear();
                m_dropzones.Clear();

                m_boards.Inserted -= new CollectionChange(this.DockingManager_InsertedBoard);
                m_boards.Removed -= new CollectionChange(this.DockingManager_RemovedBoard);
                m_boards.Clearing -= new CollectionClear(this.DockingManager_ClearingBoards);

                m_allAreas.Removed -= new CollectionChange(this.DockingManager_RemovedArea);
                m_allAreas.Clearing -= new CollectionClear(this.DockingManager_ClearingAreas);

                m_toolTip.Dispose();

                // The keyboard hook is a shared singleton, so it is disposed only once no other
                // manager's windows still use it.
                if (!KeyboardHook.Instance.InUse)
                    KeyboardHook.Instance.Dispose();
            }
            base.Dispose(disposing);
        }

        public void ResetColors()
        {
            m_inactiveTextColor = SystemColors.ControlText;
            m_activeColor = ActiveBackgroundColor;
            m_activeTextColor = SystemColors.ActiveCaptionText;
        }
        #endregion

        #region Public Properties

        [Browsable(false)]
        public Font CaptionFont
        {
            get => m_captionFont;
        }

        [Browsable(false)]
        public Color ActiveColor
        {
            get => m_activeColor;
        }

        [Browsable(false)]
        public Color ActiveTextColor
        {
            get => m_activeTextColor;
        }

        [Browsable(false)]
        public Color InactiveTextColor
        {
            get => m_inactiveTextColor;
        }

        [Browsable(false)]
        public BoardCollection Boards
        {
            get => m_boards;
        }

        [Browsable(false)]
        public AreaCollection AllAreas
        {
            get => m_allAreas;
        }

        [Browsable(false)]
        public DropZoneCollection DropZones
        {
            get => m_dropzones;
        }

        [Browsable(false)]
        public Control LastActiveControl
        {
            get => m_lastFocused;
        }
        #endregion

        #region Internal Methods

        internal ToolTip TooltipControl
        {
            get => m_toolTip;
        }

        /// <summary>
        /// Both the old and the new control are refreshed so the old one loses its active look and
        /// the new one gains it.
        /// </summary>
        internal void SetLastActiveControl(Control wnd)
        {
            if (m_lastFocused != null)
                m_lastFocused.Refresh();
            
            m_lastFocused = wnd;
            
            if (m_lastFocused != null)
                m_lastFocused.Refresh();
        }

        internal MdiClient MDIClient
        {
            get => m_mdiClient;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets and sets the associated Form instance.
        /// </summary>
        public Form ParentForm
        {
            get => m_parent;
            set
            {
                // Handlers move only on a real change, so assigning the same form twice does not
                // attach its events twice.
                if (m_parent != value)
                {
                    Form old = m_parent;
                    m_parent = value;
                    ParentFormChanged(old, m_parent);
                }
            }
        }
        protected virtual void ParentFormChanged(Form old, Form current)
        {
            // Validate layout if we get Resized
            if (current != null)
            {
                // The new form is hooked before the old one is unhooked, and the two are always
                // different forms because the setter checks for that.
                current.Resize += new EventHandler(ParentFormResize);
                current.Disposed += new EventHandler(ParentDisposed);
                current.Load += new EventHandler(ParentFormLoad);
            }

            // Remove events from existing Form
            if (old != null)
            {
                old.Resize -= new EventHandler(ParentFormResize);
                old.Disposed -= new EventHandler(ParentDisposed);
                old.Load -= new EventHandler(ParentFormLoad);
            }
        }

        /// <summary>
        /// The id is built from DateTime.Now.Ticks, so two calls inside one clock tick would clash.
        /// On a clash the method sleeps one millisecond and tries again until the id is free.
        /// </summary>
        public string GenerateUniqueId(string prefix)
        {
            // Make up a unique identifier
            string wuid = "{" + prefix + "-" + System.DateTime.Now.Ticks.ToString() + "}";

            // Make sure it does not already existing
            if (GetWindowFromWUID(wuid) != null)
            {
                // Wait for time to advance
                System.Threading.Thread.Sleep(1);

                // Try again
                return GenerateUniqueId(prefix);
            }

            // Let caller know our new id
            return wuid;
        }

        /// <summary>
        /// Only boards and their tab areas are searched, which are the only objects
        /// GenerateUniqueId has to avoid.
        /// </summary>
        public Window GetWindowFromWUID(string wuid)
        {
            // Scan all tab windows
            foreach (WindowBoard board in Boards)
            {
                if (board.WUID == wuid)
                    return board;

                // Compare all children
                foreach (WindowTabArea tab in board.TabAreas)
                {
                    if (tab.WUID == wuid)
                        return tab;
                }
            }

            // Not found!
            return null;
        }

        public Control FrontControl
        {
            get => m_frontCtrl;
            set => m_frontCtrl = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FrontControlIndex
        {
            get
            {
                // GetChildIndex with false returns -1 instead of throwing when the front control
                // is not a child. m_parent must already be set.
                if (m_parent.Controls.Count > 0)
                    return m_parent.Controls.GetChildIndex(m_frontCtrl, false);
                else
                    return -1;
            }
        }

        public Control BackControl
        {
            get => m_backCtrl;
            set => m_backCtrl = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BackControlIndex
        {
            get
            {
                // Without a back control the result is -1, and callers then use the end of the
                // child list.
                if ((m_parent.Controls.Count > 0) && (m_backCtrl != null))
                    return m_parent.Controls.GetChildIndex(m_backCtrl, false);
                else
                    return -1;
            }
        }

        public WindowArea AddArea(string name, Control ctrl)
        {
            return AddArea(name, name, ctrl);
        }

        public WindowArea AddArea(string id, string name, Control ctrl)
        {
            return AddArea(id, name, new Bitmap(16, 16), ctrl);
        }
        public WindowArea AddArea(string id, string name, Bitmap bmp, Control ctrl)
        {
            WindowArea wa = CreateArea(id, name, bmp, ctrl);
            wa.Manager = this;

            // Return new window tab content
            return wa;
        }

        protected virtual WindowArea CreateArea(string id, string name, Bitmap bmp, Control ctrl)
        {
            // Subclasses can override this to supply their own WindowArea type. By default it
            // wraps the control in a WindowAreaControl.
            return new WindowAreaControl(new AreaControl(id, name, bmp, ctrl));
        }

        private void DockingManager_RemovedArea(int index, object value)
        {
            WindowArea wa = value as WindowArea;
            if (wa != null)
            {
                // Should the window be unlinked?
                if (wa.ParentTabArea != null)
                    wa.ParentTabArea.Areas.Remove(wa);

                wa.Dispose();
            }
        }

        private void DockingManager_ClearingAreas()
        {
            // Clearing the boards first removes and disposes every board before the areas they
            // hold are disposed.
            DockingManager_ClearingBoards();
            DisposeAllAreas();
        }

        private void DisposeAllAreas()
        {
            // Areas already disposed, for example by a board being disposed, are skipped so
            // nothing is disposed twice.
            foreach (WindowArea wa in m_allAreas)
            {
                if (!wa.IsDisposed)
                    wa.Dispose();
            }
        }

        private void DockingManager_InsertedBoard(int index, object value)
        {
            WindowBoard wb = value as WindowBoard;
            if (wb != null)
            {
                // Boards are treated seperately
                if (wb.ManagedDockStyle == ManagedDockStyle.Floating)
                {
                    // Create a floating window when first created
                    CreateFloatingBoard(wb);
                }
                else
                {
                    // A board added in the middle of the list goes right after the splitter of the
                    // board before it, or at the back position if it is first. A board added at
                    // the end takes its place from its dock style.
                    int insert = 0;

                    // Find current location to insert based on last index
                    if (index != (m_boards.Count - 1))
                    {
                        // Get the splitter after the previous item
                        if (index > 0)
                            insert = ((SplitterEx)SplitterEx.SplitterFromControl(m_parent.Controls, Boards[index - 1])).ControlIndex;
                        else
                        {
                            // With no back control the board goes at the end of the child list.
                            insert = BackControlIndex;
                            insert = insert != -1 ? insert : m_parent.Controls.Count;
                        }
                    }
                    else
                    {
                        // Find correct index for insert
                        insert = AddBoardIndex(wb.ManagedDockStyle);
                    }

                    // Actually insert the board into the list
                    InsertBoard(wb, insert);
                }
                
                // Keep the Boards() array correctly sorted
                Boards.Sort();

                // We steal the management of this window
                wb.Manager = this;
            }
        }

        private void DockingManager_RemovedBoard(int index, object value)
        {
            WindowBoard wb = value as WindowBoard;
            if (wb != null)
            {
                // Locate the owning form 
                Form f = wb.ParentForm;
                if (f != null)
                {
                    // Get reference to splitter we are about to remove
                    Splitter split = SplitterEx.SplitterFromControl(f.Controls, wb);

                    // Prevent use of this control until all changes have been processed
                    f.SuspendLayout();

                    // Remove from the parent form itself
                    ControlHelper.Remove(f.Controls, split);
                    ControlHelper.Remove(f.Controls, wb);

                    // Remove any old suspension
                    f.ResumeLayout(true);
                }

                // A board the form has already disposed is not disposed twice
                if (!wb.IsDisposed)
                    wb.Dispose();
            }
        }

        private void DockingManager_ClearingBoards()
        {
            // Remove in reverse order for efficiency
            for (int i = m_boards.Count - 1; i >= 0; i--)
            {
                // Remove the board from the collection
                m_boards.Remove(m_boards[i]);
            }
        }

        /// <summary>
        /// The floating board is placed 100 pixels right of and below the parent form, with a 150
        /// by 150 client area.
        /// </summary>
        public void CreateFloatingBoard(WindowBoard wb)
        {
            // Give the floating board a default size and position
            FloatingBoard fb = new FloatingBoard(this, wb);

            // Position nicely over top the original form
            fb.Location = new System.Drawing.Point(m_parent.Location.X + 100, m_parent.Location.Y + 100);

            // Set a sensible default size for a new floating window
            fb.ClientSize = new System.Drawing.Size(150, 150);
        }

        protected int AddBoardIndex(ManagedDockStyle mds)
        {
            int index = 0;

            switch (mds)
            {
                case ManagedDockStyle.Top:
                case ManagedDockStyle.Left:
                case ManagedDockStyle.Right:
                case ManagedDockStyle.Bottom:
                    // Normal edge styles go right after the front control. The -Most styles go at
                    // the back control, or at the end of the child list if there is none.
                    index = FrontControlIndex + 1;
                    break;
                case ManagedDockStyle.TopMost:
                case ManagedDockStyle.LeftMost:
                case ManagedDockStyle.RightMost:
                case ManagedDockStyle.BottomMost:
                    index = BackControlIndex;
                    index = index != -1 ? index : m_parent.Controls.Count;
                    break;
            }

            return index;
        }

        protected void InsertBoard(WindowBoard wb, int index)
        {
            DockStyle ds = ConvertHelper.ConvertMDS2DS(wb.ManagedDockStyle);

            // Create a new visible splitter for the docking board
            SplitterEx split = new SplitterEx(ds);

            // Set docking style for the board
            wb.Dock = ds;

            // Add into the correct positon
            AddControlsFromIndex(index, split, wb);
        }

        protected virtual ManagedDockStyle ConvertState2DockStyle(State st)
        {
            switch (st)
            {
                case State.DockLeft:
                    return ManagedDockStyle.Left;
                case State.DockRight:
                    return ManagedDockStyle.Right;
                case State.DockTop:
                    return ManagedDockStyle.Top;
                case State.DockBottom:
                    return ManagedDockStyle.Bottom;
                case State.Floating:
                    // A floating state maps to Fill, not to Floating.
                    return ManagedDockStyle.Fill;
                default:
                    return ManagedDockStyle.None;
            }
        }

        protected void AddControlsFromIndex(int index, params Control[] ctrls)
        {
            m_parent.SuspendLayout();

            foreach (Control c in ctrls)
            {
                // Always add at the end to ensure Parent property is set
                m_parent.Controls.Add(c);

                // Then move into the correct position
                m_parent.Controls.SetChildIndex(c, index);

                index++;
            }

            // Remove any old suspension
            m_parent.ResumeLayout(true);
        }

        public void HideAllAreas()
        {
            // Boards are closed from the end because closing one can remove it from Boards.
            for (int i = Boards.Count - 1; i >= 0; i--)
                Boards[i].CloseBoard();
        }

        public void ResetAllAreasRestore()
        {
            foreach (WindowArea wa in AllAreas)
                wa.ResetRestore();
        }

        public void ShowDropZones(bool show)
        {
            // The show argument is not used. Every zone rectangle is drawn in screen coordinates.
            for (int i = m_dropzones.Count - 1; i >= 0; i--)
                DrawHelper.Instance.DrawRect(ParentForm.RectangleToScreen(m_dropzones[i].Rect));
        }
        #endregion

        #region Interface IDropZone

        void IDropZone.CreateDropZones(Window originatingWnd)
        {
            // Remove old zones
            m_dropzones.Clear();

            // Create in correct z-order
            CreateBoardDropZones(originatingWnd);
            CreateFrontDropZones();
            CreateDockMostDropZones();
        }

        protected ViewRectStyle ViewRectStyleFromDockStyle(DockStyle dock)
        {
            switch (dock)
            {
                case DockStyle.Left:
                    // The indicator goes on the side facing the centre, so a left-docked target
                    // shows on its right.
                    return ViewRectStyle.Right;
                case DockStyle.Right:
                    return ViewRectStyle.Left;
                case DockStyle.Fill:
                    return ViewRectStyle.MidX;
                case DockStyle.Top:
                    return ViewRectStyle.Bottom;
                case DockStyle.Bottom:
                    return ViewRectStyle.Top;
                default:
                    return ViewRectStyle.MidX;
            }
        }

        protected virtual void CreateBoardDropZones(Window originatingWnd)
        {
            // Give boards a chance to create their zones
            foreach (WindowBoard wb in m_boards)
            {
                ((IDropZone)wb).CreateDropZones(originatingWnd);
            }
        }

        protected virtual void CreateFrontDropZones()
        {
            // Create the coordinates around front board area
            Coordinate top = Coordinate.Empty;
            Coordinate left = Coordinate.Empty;
            Coordinate bottom = Coordinate.Empty;
            Coordinate right = Coordinate.Empty;

            int frontIndex = FrontControlIndex;
            // The free area is measured from the controls after the front control through the last
            // child, giving the rectangle inside the docked boards.
            Coordinate[] coords = RectHelper.FullNonControlCoordinates(m_parent, frontIndex + 1, m_parent.Controls.Count - 1);
            top = coords[0];
            left = coords[1];
            bottom = coords[2];
            right = coords[3];

            // Extract a rectangle from the coordinates
            Rectangle frontRect = RectHelper.CoordinatesToRectangle(coords);

            // Decide what sides are available
            DockMostValidSides(out top.Valid, out left.Valid, out bottom.Valid, out right.Valid);

            // Find the four edge drop zones
            DropZone dzTop = new BoardDropZone(this, ManagedDockStyle.Top, m_parent,
                RectHelper.DropZoneRect(frontRect, DockStyle.Top, top.Valid ? 3 : 0, 3),
                (top.Valid) ? ViewRectStyle.MidXBottom : ViewRectStyle.Bottom);

            // Add into the collection
            m_dropzones.Add(dzTop);

            DropZone dzLeft = new BoardDropZone(this, ManagedDockStyle.Left, m_parent,
                RectHelper.DropZoneRect(frontRect, DockStyle.Left, left.Valid ? 3 : 0, 3),
                (left.Valid) ? ViewRectStyle.MidYRight : ViewRectStyle.Right);

            // Add into the collection
            m_dropzones.Add(dzLeft);

            DropZone dzBottom = new BoardDropZone(this, ManagedDockStyle.Bottom, m_parent,
                RectHelper.DropZoneRect(frontRect, DockStyle.Bottom, bottom.Valid ? 3 : 0, 3),
                (bottom.Valid) ? ViewRectStyle.MidXTop : ViewRectStyle.Top);

            // Add into the collection
            m_dropzones.Add(dzBottom);

            DropZone dzRight = new BoardDropZone(this, ManagedDockStyle.Right, m_parent,
                RectHelper.DropZoneRect(frontRect, DockStyle.Right, right.Valid ? 3 : 0, 3),
                (right.Valid) ? ViewRectStyle.MidYLeft : ViewRectStyle.Left);

            // Add into the collection
            m_dropzones.Add(dzRight);

            // Define the widget drop zones also
            m_dropzones.Add(new WidgetDropZone(this, m_parent, m_parent, DockStyle.None, frontRect,
                dzLeft, dzRight, dzTop, dzBottom, null));
        }

        protected virtual void CreateDockMostDropZones()
        {
            int backIndex = BackControlIndex;
            // With no back control, the count as the start index means no controls are excluded,
            // so the whole client area is used.
            backIndex = (backIndex == -1) ? m_parent.Controls.Count : backIndex;
            Coordinate[] coords = RectHelper.FullNonControlCoordinates(m_parent, backIndex,
                m_parent.Controls.Count - 1);

            // Extract a rectangle from the coordinates
            Rectangle mostRect = RectHelper.CoordinatesToRectangle(coords);

            DropZone dzTop = new BoardDropZone(this, ManagedDockStyle.Top, m_parent,
                RectHelper.DropZoneRect(mostRect, DockStyle.Top, 3), ViewRectStyle.Bottom);
            // Marking the zone Back makes a drop insert the new board at the start of Boards.
            dzTop.TargetZone = TargetZoneInfo.Back;

            // Add into the collection
            m_dropzones.Add(dzTop);

            // Add the widget zone over the top
            m_dropzones.Add(new WidgetDropZone(this, m_parent, m_parent, DockStyle.Top, mostRect,
                null, null, dzTop, null, null));

            DropZone dzLeft = new BoardDropZone(this, ManagedDockStyle.Left, m_parent,
                RectHelper.DropZoneRect(mostRect, DockStyle.Left, 3), ViewRectStyle.Right);
            dzLeft.TargetZone = TargetZoneInfo.Back;

            // Add into the collection
            m_dropzones.Add(dzLeft);

            // Add the widget zone over the top
            m_dropzones.Add(new WidgetDropZone(this, m_parent, m_parent, DockStyle.Left, mostRect,
                dzLeft, null, null, null, null));

            DropZone dzBottom = new BoardDropZone(this, ManagedDockStyle.Bottom, m_parent,
                RectHelper.DropZoneRect(mostRect, DockStyle.Bottom, 3), ViewRectStyle.Top);
            dzBottom.TargetZone = TargetZoneInfo.Back;

            // Add into the collection
            m_dropzones.Add(dzBottom);

            // Add the widget zone over the top
            m_dropzones.Add(new WidgetDropZone(this, m_parent, m_parent, DockStyle.Bottom, mostRect,
                null, null, null, dzBottom, null));

            DropZone dzRight = new BoardDropZone(this, ManagedDockStyle.Right, m_parent,
                RectHelper.DropZoneRect(mostRect, DockStyle.Right, 3), ViewRectStyle.Left);
            dzRight.TargetZone = TargetZoneInfo.Back;

            // Add into the collection
            m_dropzones.Add(dzRight);

            // Add the widget zone over the top
            m_dropzones.Add(new WidgetDropZone(this, m_parent, m_parent, DockStyle.Right, mostRect,
                null, dzRight, null, null, null));
        }

        protected virtual void DockMostValidSides(out bool top, out bool left, out bool bottom, out bool right)
        {
            int frontIndex = FrontControlIndex;
            int backIndex = BackControlIndex;
            // An edge offers an outermost zone only when no board between the front and back
            // controls is docked on that edge.
            backIndex = (backIndex == -1) ? m_parent.Controls.Count : backIndex;
            Coordinate[] coords = RectHelper.NonControlCoordinates(m_parent.Controls,
                frontIndex + 1, backIndex - 1);

            top = !coords[0].Valid;
            left = !coords[1].Valid;
            bottom = !coords[2].Valid;
            right = !coords[3].Valid;
        }
        #endregion
        #region Interface IDropZoneTarget

        void IDropZoneTarget.DropObject(DropZone dz, Window window)
        {
            // What concrete type as we being asked to dock?
            if (window is WindowArea)
            {
                // Add a new board and new tab for the window
                WindowBoard wb = AddBoard(dz.Style, dz.TargetZone);

                // Add a new tab to hold the area
                WindowTabArea wta = new WindowTabArea();
                wb.TabAreas.Add(wta);

                // Add the new window to the new tab
                wta.Areas.Add(window as WindowArea);
            }
            else if (window is WindowTabArea)
            {
                // Add a new board
                WindowBoard wb = AddBoard(dz.Style, dz.TargetZone);

                // Move the tab from one board to another
                wb.TabAreas.Add(window as WindowTabArea);
            }
            else if (window is WindowBoard)
            {
                // Add a new board
                WindowBoard wb = AddBoard(dz.Style, dz.TargetZone);

                // Move the tabs from one board to another
                foreach (WindowTabArea wta in (window as WindowBoard).TabAreas)
                    wb.TabAreas.Add(wta);
            }
            else
            { MessageBox.Show("Unsupported drop object - " + window.GetType().Name); }
        }

        protected WindowBoard AddBoard(ManagedDockStyle mds, TargetZoneInfo tzi)
        {
            // Create a new board for the tab
            WindowBoard wb = new WindowBoard(mds);

            // Locate to appropriate side
            if (tzi == TargetZoneInfo.Back)
                Boards.Insert(0, wb);
            else
                Boards.Add(wb);

            return wb;
        }
        #endregion

        #region Public Methods

        public void SaveLayoutToFile(string filename, Encoding encoding)
        {
            // Open a file to write output too
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create);

            // Save to the opened stream
            SaveLayoutToStream(fs, encoding);

            // Must remember to close the file
            fs.Close();
        }

        public void SaveLayoutToStream(System.IO.Stream stream, Encoding encoding)
        {
            // This overload closes the stream when writing ends.
            SaveLayoutToStream(stream, encoding, true);
        }

        public void SaveLayoutToStream(System.IO.Stream stream, Encoding encoding, bool closeStream)
        {
            // Create an XPath navigator
            System.Xml.XmlTextWriter xmlOut = new System.Xml.XmlTextWriter(stream, encoding);
            xmlOut.Formatting = System.Xml.Formatting.Indented;

            // Start output of the xml document
            xmlOut.WriteStartDocument();

            // Include a comment to say what code generated the document
            xmlOut.WriteComment(" WindowStyles docking library, The User Interface library for .NET ");

            // Write start element and write associated element attributes
            xmlOut.WriteStartElement("DockingLayout");

            // Record the format version of the layout
            xmlOut.WriteAttributeString("FormatVersion", "2");

            // Keep a sorted list
            Boards.Sort();

            // Ask all visible boards to save themselves
            foreach (WindowBoard wb in Boards)
            {
                // Each board records its current state as a Restore before writing, so the XML
                // holds that state.
                wb.RecordRestore();
                wb.SaveLayoutToXml(xmlOut);
            }

            // Save hidden areas too
            SaveHiddenAreasRestore(xmlOut);

            xmlOut.WriteEndElement();

            //first write the XML to the stream
            xmlOut.WriteEndDocument();
            xmlOut.Flush();

            // Call that may want to leave the stream open after method
            if (closeStream)
                xmlOut.Close();
        }

        public void SaveHiddenAreasRestore(System.Xml.XmlTextWriter xmlOut)
        {
            foreach (WindowArea wa in AllAreas)
            {
                if (!wa.IsVisible)
                {
                    xmlOut.WriteStartElement("HiddenArea");
                    wa.DefaultRestore.SaveToXml(xmlOut);
                    xmlOut.WriteEndElement();
                }
            }
        }

        public System.Xml.XmlNode SaveLayoutToXmlNode()
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

            // Save the current container data to XML Stream
            System.IO.MemoryStream memoryOut = new System.IO.MemoryStream();
            // ASCII keeps the bytes easy to reload. ToArray gives the data alone, without the
            // zero bytes that pad the stream's buffer.
            SaveLayoutToStream(memoryOut, Encoding.ASCII);

            // Need a seperate stream to read back from
            System.IO.MemoryStream memoryIn = new System.IO.MemoryStream(memoryOut.ToArray());

            // Give the XML data back
            xmlDoc.Load(memoryIn);

            // Close the in memory stream
            memoryIn.Close();

            // Return generated node
            return xmlDoc.DocumentElement;
        }

        public void LoadLayoutFromFile(string filename)
        {
            // Open a file to read input from
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open);

            try
            {
                // Load from the opened stream
                LoadLayoutFromStream(fs);
            }
            finally
            {
                // Must remember to close the file, even when the layout is refused
                fs.Close();
            }
        }

        public void LoadLayoutFromStream(System.IO.Stream stream)
        {
            System.Xml.XmlTextReader xmlIn = new System.Xml.XmlTextReader(stream);
            xmlIn.XmlResolver = null;
            xmlIn.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            xmlIn.MoveToContent();

            if (xmlIn.Name != "DockingLayout")
                throw new ArgumentException("Root element must be 'DockingLayout'");

            // Extract the format version number
            string vers = xmlIn.GetAttribute(0);
            int formatVersion = (int)Convert.ToDouble(vers);
            if (formatVersion < 2)
                throw new ArgumentException("Can only load Version 2 and upwards Docking Configuration files");

            System.Collections.ArrayList boardRestore = new System.Collections.ArrayList();
            System.Collections.ArrayList otherRestore = new System.Collections.ArrayList();

            do
            {
                // Load next element
                if (!xmlIn.Read())
                    break;

                // Break once we know we reached the end
                if ((xmlIn.NodeType == System.Xml.XmlNodeType.EndElement) &&
                    (xmlIn.Name == "DockingLayout"))
                {
                    break;
                }

                // Restore.CreateFromXml is given every element read. Only Board and HiddenArea
                // results are kept, judged by the reader's name after the parse.
                Restore r = Restore.CreateFromXml(xmlIn, false, formatVersion);

                // When is a window not visible...
                switch(xmlIn.Name)
                {
                    case "Board":
                        boardRestore.Add(r);
                        break;
                    case "HiddenArea":
                        otherRestore.Add(r);
                        break;
                }

            } while (!xmlIn.EOF);

            // Close parsing of input
            xmlIn.Close();

            // Prevent only partial loaded layouts from being display
            m_parent.SuspendLayout();

            // Ensure a correct starting position to recreate into
            HideAllAreas();
            ResetAllAreasRestore();

            // Locate areas that have an associated restore operation
            foreach (Restore r in otherRestore)
            {
                RestoreArea ra = r.Child.Child as RestoreArea;
                if (ra != null)
                {
                    // Hidden-area entries whose id matches no current area are ignored.
                    WindowArea wa = AllAreas[ra.AreaId];
                    if (wa != null)
                        wa.DefaultRestore = r;
                }
            }

            // Reconnect and restore for all boards in turn
            foreach (Restore r in boardRestore)
            {
                // Switch from restore children to actual instances
                r.Reconnect(this);

                // Perform the restore now
                r.PerformRestore(this);
            }

            // Remove any old suspension
            m_parent.ResumeLayout(true);

            // Must check we are not hidden off the display
            ValidateLayout();
        }

        public void LoadLayoutFromXmlNode(System.Xml.XmlNode node)
        {
            // The node SaveLayoutToXmlNode gives is loaded itself, and any other node holds it
            // inside. An empty node leaves the current layout as it is.
            string xml = (node.Name == "DockingLayout") ? node.OuterXml : node.InnerXml;
            if (xml != "")
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xml);

                // Save to memory
                System.IO.MemoryStream memoryOut = new System.IO.MemoryStream();
                // Closing a MemoryStream still leaves ToArray usable, and the data it gives is
                // read back here.
                xmlDoc.Save(memoryOut);
                memoryOut.Close();

                // Reopened for reading
                System.IO.MemoryStream memoryIn = new System.IO.MemoryStream(memoryOut.ToArray());

                // Load from memory
                LoadLayoutFromStream(memoryIn);

                // Close memory
                memoryIn.Close();
            }
        }

        public void ValidateLayout()
        {
            // Only operate when visible for consistenct operation
            if ((ParentForm != null) && ParentForm.Visible &&
                (ParentForm.WindowState != FormWindowState.Minimized))
            {
                foreach (WindowBoard wb in Boards)
                {
                    // Ignore boards that have no position yet
                    if ((wb.Location.X < 0) && (wb.Location.Y < 0))
                        continue;

                    // Find the list of available coordinates
                    Coordinate[] coords = RectHelper.FullNonControlCoordinates(ParentForm, 0, ParentForm.Controls.Count - 1);
                    Rectangle r = RectHelper.CoordinatesToRectangle(coords);

                    // The full rectangle is too big, shrink it in slightly
                    r.Inflate(-28, -28);

                    // Size of board depends on the board type
                    switch (wb.Dock)
                    {
                        case DockStyle.Left:
                            // For top and bottom boards, BoardWidth holds the height.
                            if ((wb.BoardWidth + wb.Location.X) > r.Right)
                                wb.BoardWidth = r.Right - wb.Location.X;
                            break;
                        case DockStyle.Right:
                            if (wb.Location.X < r.Left)
                                wb.BoardWidth = wb.Right - r.Left;
                            break;
                        case DockStyle.Fill:
                            // See if full display window is off display
                            Form form = wb.ParentForm;
                            if (form != null)
                            {
                                Point pt = new Point(form.DesktopBounds.Left, form.DesktopBounds.Top);
                                Screen scn = Screen.FromPoint(pt);

                                // A floating board whose top-left corner is off its screen's
                                // working area is moved to that area's top-left corner.
                                if (!scn.WorkingArea.Contains(pt))
                                {
                                    form.Left = scn.WorkingArea.Left;
                                    form.Top = scn.WorkingArea.Top;
                                }
                            }
                            break;
                        case DockStyle.Top:
                            if ((wb.BoardWidth + wb.Location.Y) > r.Bottom)
                                wb.BoardWidth = r.Bottom - wb.Location.Y;
                            break;
                        case DockStyle.Bottom:
                            if (wb.Location.Y < r.Top)
                                wb.BoardWidth = wb.Bottom - r.Top;
                            break;
                    }
                }
            }
        }

        protected virtual void ParentFormResize(object sender, EventArgs e)
        {
            ValidateLayout();
        }

        protected virtual void ParentDisposed(object sender, EventArgs e)
        {
            DisposeAllAreas();
			// Unhook the form's events before disposing, so nothing calls back into a disposed
			// manager.
			ParentFormChanged(m_parent, null);
			Dispose();
        }

        protected virtual void ParentFormLoad(object sender, EventArgs e)
        {
            ParentIsMdiContainer();
        }

        protected virtual void ParentIsMdiContainer()
        {
            if (ParentForm != null)
            {
                foreach (Control c in ParentForm.Controls)
                {
                    // The MdiClient is looked up on form load, because the form only adds it when
                    // IsMdiContainer is set.
                    if (c is MdiClient)
                    {
                        m_mdiClient = (MdiClient)c;
                        return;
                    }
                }
            }

            m_mdiClient = null;
        }
        #endregion

        #region Public Constants
        public static readonly System.Drawing.Color ActiveBackgroundColor = Color.FromArgb(0x28, 0x00, 0x41, 0xFF);
        public static readonly System.Drawing.Color DropZoneHintColor = Color.FromArgb(0x50, 0x00, 0x41, 0xFF);
        #endregion

        #region Instance Fields
        protected Form m_parent;
        protected Control m_backCtrl;
        protected Control m_frontCtrl;
        protected Font m_captionFont;
        protected Color m_activeColor;
        protected Color m_activeTextColor;
        protected Color m_inactiveTextColor;
        protected DropZoneCollection m_dropzones;
        protected BoardCollection m_boards;
        protected AreaCollection m_allAreas;
        protected bool m_showdropzones = false;
        protected MdiClient m_mdiClient;
        protected Control m_lastFocused;
        protected ToolTip m_toolTip;
        #endregion
    }
}
