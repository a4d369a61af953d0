using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using ComCtrlsNet;

namespace WindowStyles
{
    public class WindowTabArea : Window, IDropZoneTarget, IDropZone, IDragWindow
    {
        private System.ComponentModel.Container components = null;

        private WindowBoard m_parentWB = null;
        protected double m_proportion = 1.0;
		protected Restore m_restore = null;
		protected Restore m_defaultrestore = null;
		protected Restore m_standalonerestore = null;
		protected Restore m_floatingrestore = null;

        private TabControlContainer tabControl;
        private AreaCollection m_tabbedAreas = null;
		protected Redocker m_redocker = null;
		private KeyboardHook m_kh = null;

        public WindowTabArea()
        {
            InitializeComponent();

            // Cannot select it directly, only a specify area within it
            this.SetStyle(ControlStyles.Selectable, false);

            // Create the collections
            m_tabbedAreas = new AreaCollection();

            // Hook into events
            TabAreaCollectionSubscribe(true);

			// The keyboard hook is a shared instance, so this handler must be unhooked in Dispose
			// or the hook keeps this tab area alive.
			m_kh = KeyboardHook.Instance;
			m_kh.KeyDown += new KeyEventHandler(m_kh_KeyDown);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				// Collection events are dropped before the areas are torn down, so later changes
				// do not call back into a disposed control.
				TabAreaCollectionSubscribe(false);

				// Unhook from keyboard
				if (m_kh != null)
				{
					m_kh.KeyDown -= new KeyEventHandler(m_kh_KeyDown);
					m_kh = null;
				}

				// Remove the redocker
				if (m_redocker != null)
				{
					m_redocker.Dispose();
					m_redocker = null;
				}

				if (tabControl != null)
				{
					// Unhook from individual events
					tabControl.MouseDown -= new MouseEventHandler(TabControl_MouseDown);
					tabControl.MouseMove -= new MouseEventHandler(TabControl_MouseMove);
					tabControl.MouseUp -= new MouseEventHandler(TabControl_MouseUp);
					tabControl.DoubleClick -= new System.EventHandler(TabControl_DoubleClick);
					tabControl.TabSwapped -= new TabSwappedEventHandler(TabControl_TabSwapped);
					tabControl.TabSwapping -= new TabSwappingEventHandler(TabControl_TabSwapping);
					tabControl.Dispose();
					tabControl = null;
				}
			}
			base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.tabControl = new ComCtrlsNet.TabControlContainer(ComCtrlsNet.TabsPositionType.TOP, true);
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.ActiveBold = false;
			this.tabControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TabControl_MouseDown);
			this.tabControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TabControl_MouseMove);
			this.tabControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TabControl_MouseUp);
			this.tabControl.DoubleClick += new System.EventHandler(this.TabControl_DoubleClick);
			this.tabControl.TabSwapped += new ComCtrlsNet.TabSwappedEventHandler(this.TabControl_TabSwapped);
			this.tabControl.TabSwapping += new ComCtrlsNet.TabSwappingEventHandler(this.TabControl_TabSwapping);
			// 
			// WindowTabArea
			// 
			this.Controls.Add(this.tabControl);
			this.ResumeLayout(false);
        }

        #endregion

		public virtual WindowBoard ParentBoard
		{
			get { return m_parentWB; }

			set
			{
				if (m_parentWB != value)
				{
					WindowBoard oldParent = m_parentWB;
					m_parentWB = value;
					// Set parent enabled for whole tab area
					ParentBoardChanged(oldParent, m_parentWB);
				}
			}
		}

        public AreaCollection Areas 
        {
            get { return m_tabbedAreas; }
        }

        public void HideAreas()
        {
            // Hide all the tabbed areas
            foreach(WindowArea wa in m_tabbedAreas)
                wa.HideArea();
        }

		internal void AddTabControlArea(WindowArea wa)
		{
			// The tab position is the area's index in m_tabbedAreas, so the area must already be
			// in the collection before this is called.
			tabControl.insertTabItem(m_tabbedAreas.IndexOf(wa), wa.AreaIcon, wa.AreaName, wa);
		}

		internal void RemoveTabControlArea(WindowArea wa)
		{
			tabControl.removeTabItem(tabControl.TabPages.IndexOf(wa));
		}

		internal void AreaPartTitleDoubleClick(WindowArea wa)
		{
			// Update the restore values
			ResetRestore();
			// The current layout is recorded before leaving the board; it becomes the restore for
			// the mode being left, and the other mode's restore is applied.
			Restore r = RecordSFRestore(false);
			if (ParentBoard.ManagedDockStyle == ManagedDockStyle.Floating)
			{
				m_defaultrestore = m_standalonerestore;
				m_floatingrestore = r;
			}
			else
			{
				m_defaultrestore = m_floatingrestore;
				m_standalonerestore = r;
			}

			// Remove from existing list
			ParentBoard.TabAreas.Remove(this);

			// Reconnect to the managing windows order
			m_defaultrestore.Reconnect(m_manager);
			// Reconnect runs before PerformRestore so that the restore works against the manager's
			// current window order.
			m_defaultrestore.PerformRestore(m_manager);
		}

		public void ResetRestore()
		{
			// Ensure standalone restore is valid
			if (m_standalonerestore == null)
			{
				// Create restore object appropriate for the being standalone
				m_standalonerestore = new RestoreBoardMDSSiblings();

				// Define the tab area restore aspects
				RestoreTabAreaProportionSiblingsSelected restoreTabArea = new RestoreTabAreaProportionSiblingsSelected("", 
																						new string[0], 
																						new string[0], 
																						m_proportion, 
																						this);
				// Both restores start with no selected area and no sibling areas, so a first
				// toggle uses only the current proportion.
				m_standalonerestore.Child = restoreTabArea;
			}

			// Ensure floating restore is valid
			if (m_floatingrestore == null)
			{
				// Create restore object appropriate for floating
				m_floatingrestore = new RestoreBoardFloating();

				// Define the tab area restore aspects
				RestoreTabAreaProportionSiblingsSelected restoreTabArea = new RestoreTabAreaProportionSiblingsSelected("", 
																						new string[0], 
																						new string[0], 
																						m_proportion, 
																						this);
				m_floatingrestore.Child = restoreTabArea;
			}

			// Ensure default restore is one of the above two
			if (m_defaultrestore == null)
				m_defaultrestore = m_standalonerestore;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double AreaProportion
		{
			get { return m_proportion; }
			set
			{
				// Update the proportion
				m_proportion = value;

				// Change size of area to match the new proportion
				ApplyAreaProportion();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public WindowArea SelectedArea
		{
			get { return (WindowArea)tabControl.SelectedTabItem; }
			set { tabControl.SelectedTabItem = value; }
		}

		public virtual void ApplyAreaProportion()
		{
			// Change size of area to match the new proportion
			if (ParentBoard != null)
			{
				int height = this.Height;
				int width = this.Width;

				switch(this.Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
						// The 3 pixels allow for a splitter. For example, with a board width of
						// 303 and a proportion of 0.5, the width is 150.
						width = (int)((ParentBoard.Width - 3) * m_proportion);
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
					case DockStyle.Fill:
						// Fill is sized along the height, the same as Top and Bottom.
						height = (int)((ParentBoard.Height - 3) * m_proportion);
						break;
				}

				this.Size = new Size(width, height);
			}
		}

		/// <summary>
		/// Update the proportions of the tab area based on current sizings
		/// </summary>
        public virtual void UpdateAreaProportion()
        {
            if (this.ParentBoard != null) 
            {   
				Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, this);
                switch(ParentBoard.Dock)
                {
                    case DockStyle.Left:
                    case DockStyle.Right:
                        // The 3 pixels are subtracted only when a splitter follows this tab area.
                        // For example, a height of 150 on a board of 303 gives 0.5. A zero
                        // denominator gives Infinity or NaN, not an exception.
                        m_proportion = (double)this.Height / (ParentBoard.Height - (sp != null ? 3 : 0));
						break;
                    case DockStyle.Top:
                    case DockStyle.Bottom:
						m_proportion = (double)this.Width / (ParentBoard.Width - (sp != null ? 3 : 0));
						break;
                }
            }
        }

		public virtual void AreaPartChanged(WindowPart wp)
		{
            WindowPartControl wpc = wp as WindowPartControl;

			// Change entry caption
			if (wpc != null)
                tabControl.TabItems[tabControl.TabPages.IndexOf(wpc.ParentArea)].Text = wpc.AreaControl.Name;
		}

		public virtual Restore RecordRestore(Restore child)
		{
			// Initially no restore possible
			m_restore = null;

			// Can only record restore if we have a parent
			if (ParentBoard != null)
			{
				// Only remember when this tab area within the tab areas of the parent board
				m_restore = new RestoreTabAreaProportionSiblingsSelected(SelectedArea.AreaId, 
																		PreviousOuterAreas(),
																		NextOuterAreas(),
																		m_proportion, 
																		this);
				m_restore.Child = child;
			}

			return m_restore;
		}

		/// <summary>
		/// Remember information about how to restore ourself at a later date.
		/// </summary>
		/// <returns>Restore object</returns>
		public virtual Restore RecordRestore()
		{
			// Return restore the list of areas contained within this tab area
			return RecordRestore(new RestoreAreaCollection(this));
		}

		internal void DraggingStarted()
		{
			// Remember the restore information before dragging
			if (ParentBoard != null)
			{
				if (ParentBoard.ManagedDockStyle == ManagedDockStyle.Floating)
					m_floatingrestore = RecordSFRestore(false);
				else
					m_standalonerestore = RecordSFRestore(false);
			}
		}

        protected Restore RecordSFRestore(bool persist)
		{
			Restore restore = null;

            if (ParentBoard != null)
            {
                // Get restore object giving us our details
                restore = ParentBoard.RecordRestore(RecordRestore(null));

                // Remember as the default restore object?
				if (persist)
                    m_defaultrestore = restore;
            }

			return restore;
		}

		private string[] PreviousOuterAreas()
		{
			// Select all the names of the previous outer tab area collections of areas
			ArrayList names = new ArrayList();
			// Walks backwards, so the names are ordered from nearest to farthest, with each tab
			// area's areas also reversed.
			for(int index=ParentBoard.TabAreas.IndexOf(this) - 1; index>=0; index--)
			{
				WindowTabArea tabArea = ParentBoard.TabAreas[index];
				for(int i=(tabArea.Areas.Count - 1); i>=0; i--)
					names.Add(tabArea.Areas[i].AreaId);
			}

			// Return array of the names
			return (string[])names.ToArray(typeof(string));
		}

		private string[] NextOuterAreas()
		{
			// Select all the names of the next outer tab area collections of areas
			ArrayList names = new ArrayList();
			// Walks forwards, so the names are ordered from nearest to farthest.
			for(int index=ParentBoard.TabAreas.IndexOf(this) + 1; index<ParentBoard.TabAreas.Count; index++)
			{
				WindowTabArea tabArea = ParentBoard.TabAreas[index];
				for(int i=0; i<tabArea.Areas.Count; i++)
					names.Add(tabArea.Areas[i].AreaId);
			}

			// Return array of the names
			return (string[])names.ToArray(typeof(string));
		}

        // Property changed on our contents
        protected virtual void ParentBoardChanged(WindowBoard OldParent, WindowBoard NewParent)
        {
			// Move this tab area between boards
			MoveTabArea(OldParent, NewParent);

			// Process each tabbed area within the tab area collection
			foreach(WindowArea wa in Areas)
				wa.ParentBoard = NewParent;
		}

		protected virtual void MoveTabArea(WindowBoard wbFrom, WindowBoard wbTo)
		{
			// Update the collection of windows contained within the parent
			// Do these use to prevent repaints, we don´t want to draw the TabArea with the
			// old parent, and then draw it again with the new one, that just causes flicker.
			if (wbFrom != null)
			{
				wbFrom.SuspendLayout();
				// Layout is suspended on each board around the move, so the tab area is not laid
				// out once in the old board and again in the new one.
				ControlHelper.Remove(wbFrom.Controls, this);
				wbFrom.ResumeLayout(true);
			}
                
			if (wbTo != null) 
			{
				wbTo.SuspendLayout();
				wbTo.Controls.Add(this);
				wbTo.ResumeLayout(true);
			}
		}

		private void TabAreaCollectionSubscribe(bool subscribe)
		{
			if (subscribe)
			{
				m_tabbedAreas.Inserted += new CollectionChange(AreaInserted);
				m_tabbedAreas.Removed += new CollectionChange(AreaRemoved);
				m_tabbedAreas.Clearing += new CollectionClear(AreasClearing);
				m_tabbedAreas.Cleared += new CollectionClear(AreasCleared);
			}
			else
			{
				m_tabbedAreas.Inserted -= new CollectionChange(AreaInserted);
				m_tabbedAreas.Removed -= new CollectionChange(AreaRemoved);
				m_tabbedAreas.Clearing -= new CollectionClear(AreasClearing);
				m_tabbedAreas.Cleared -= new CollectionClear(AreasCleared);
			}
		}

		protected virtual void AreaInserted(int index, object value)
		{
			WindowArea tabbedArea = value as WindowArea;

			if (tabbedArea != null)
			{
                this.SuspendLayout();

                // Update manager
                tabbedArea.Manager = m_manager;

                // Update to same state as we are
                tabbedArea.ParentBoard = ParentBoard;

                // Set new tab page as selected item
                tabbedArea.ParentTabArea = this;
                // The tab selection is set after ParentTabArea, which is expected to add the tab
                // item at this index.
                tabControl.SelectedTabIndex = index;

				// Do we need to hide tab style of control since we now
				// only contain a single tab area?
                UpdateTabControlStyle();

                this.ResumeLayout(false);
			}
		}
        
		protected virtual void AreaRemoved(int index, object value)
		{
			WindowArea tabbedArea = value as WindowArea;

			if (tabbedArea != null)
			{
                this.SuspendLayout();

                // Disconnect from parent
                tabbedArea.ParentTabArea = null;
                // ParentTabArea is cleared before ParentBoard, the reverse of the order used on
                // insert.
                tabbedArea.ParentBoard = null;

				// Do we need to hide tab style of control since we now
				// only contain a single tab area?
                UpdateTabControlStyle();

				// If empty we should tidy ourself up
				if (m_tabbedAreas.Count == 0) 
					AreasCleared();

                this.ResumeLayout(false);
			}
		}

		public void CloseTabArea()
		{
			Areas.Clear();
		}

		protected virtual void AreasClearing()
		{
			// Remove all our areas from view
			for(int index=(m_tabbedAreas.Count - 1); index>=0; index--)
			{
				WindowArea wa = m_tabbedAreas[index];
				// Only areas still on this board are hidden; areas already moved to another board
				// are left as they are.
				if (wa.ParentBoard == ParentBoard)
					wa.HideArea();
			}
		}

		protected virtual void AreasCleared()
		{
			// If we still have a parent board
			if ((ParentBoard != null) && ParentBoard.TabAreas.Contains(this))
			{
                // Remove ourself from the board
                ParentBoard.TabAreas.Remove(this);

                // Dispose the unused resources
                this.Dispose();
            }
		}

		protected override void ManagerChanged()
		{
			base.ManagerChanged();

			// Dispose of old redocker
			if (m_redocker != null)
			{
				m_redocker.DraggingStarted -= new EventHandler(m_redocker_DraggingStarted);
				m_redocker.Dispose();
				m_redocker = null;
			}

			// Create the redocker we will use
			m_redocker = new AreaRedocker(m_manager, null, this);
			// The redocker is rebuilt for each new manager, and the old one is unhooked first so
			// it raises no more events.
			m_redocker.DraggingStarted += new EventHandler(m_redocker_DraggingStarted);

			// Update manager for all the internal areas
			foreach (WindowArea wa in Areas)
				wa.Manager = m_manager;
		}

		private void m_redocker_DraggingStarted(object sender, EventArgs e)
		{
			if (SelectedArea != null)
				SelectedArea.DraggingStarted();
		}

		public void UpdateTabControlStyle()
        {
            // If have more than one tab area then show tabs
            if (m_tabbedAreas.Count > 1)
				tabControl.Hidden = false;
            else
				tabControl.Hidden = true;
        }

		void IDropZone.CreateDropZones(Window originatingWnd)
		{
			if ((m_manager != null) && (m_tabbedAreas.Count > 0))
			{
				// Create drop zone for the tab caption
				DropZone tabZone = new TabAreaDropZone(this, ParentForm, SelectedArea.DropRectangle);

				// Add to the drop zone collection
				m_manager.DropZones.Add(tabZone);

				// Create any required side docking zones
				CreateWidgetDropZone(originatingWnd, tabZone);
			}
		}

        private void CreateWidgetDropZone(Window originatingWnd, DropZone tabZone)
        {
            DropZone left = null;
            DropZone right = null;
            DropZone top = null;
            DropZone bottom = null;
            DropZone center = null;

			int index = ParentBoard.TabAreas.IndexOf(this);
			int maxIndex = ParentBoard.TabAreas.Count - 1;

			// Are we allowed to drop on ourself?
			bool canDropInternal = ((originatingWnd != ParentBoard) &&
									(originatingWnd != this) &&
									!((originatingWnd is WindowArea) && (((WindowArea)originatingWnd).ParentTabArea == this)));

            switch(ParentBoard.Dock)
            {
                case DockStyle.Top:
					// Show the left or right side drop zones if not in top most mode
                    if ((ParentBoard.TabAreas.Count > 1) && (ParentBoard.ManagedDockStyle != ManagedDockStyle.Floating))
                    {
                        // Only include if in multiple tab area mode
                        bottom = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Bottom);
                        // For Top, the bottom side is BackSide; for Bottom, the sides are
                        // mirrored.
                        bottom.TargetZone = TargetZoneInfo.BackSide;
                        top = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Top);
                        top.TargetZone = TargetZoneInfo.FrontSide;
                    }

                    if ((Areas.Count > 1) || canDropInternal)
                    {
						// The first and last tab areas get zones at the board's edge; a tab area
						// in between gets a zone on the splitter next to it, if one exists.
						if (index == 0)
						{
							left = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Right);
							left.TargetZone = TargetZoneInfo.Front;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, ParentBoard.TabAreas[index - 1]);
							if (sp != null)
							{
								left = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidX);
								left.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (index == maxIndex)
						{
							right = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Left);
							right.TargetZone = TargetZoneInfo.Back;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, this);
							if (sp != null)
							{
								right = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidX);
								right.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (canDropInternal)
							center = tabZone;
					}
                    break;
                case DockStyle.Bottom:
					// Show the left or right side drop zones if not in top most mode
                    if ((ParentBoard.TabAreas.Count > 1) && (ParentBoard.ManagedDockStyle != ManagedDockStyle.Floating))
                    {
                        // Only include if in multiple tab area mode
                        bottom = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Bottom);
                        bottom.TargetZone = TargetZoneInfo.FrontSide;
                        top = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Top);
                        top.TargetZone = TargetZoneInfo.BackSide;
                    }

                    if ((Areas.Count > 1) || canDropInternal)
                    {
						if (index == 0)
						{
							left = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Right);
							left.TargetZone = TargetZoneInfo.Front;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, ParentBoard.TabAreas[index - 1]);
							if (sp != null)
							{
								left = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidX);
								left.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (index == maxIndex)
						{
							right = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Left);
							right.TargetZone = TargetZoneInfo.Back;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, this);
							if (sp != null)
							{
								right = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidX);
								right.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (canDropInternal)
							center = tabZone;
                    }
                    break;
                case DockStyle.Right:
					// Show the left or right side drop zones if not in top most mode
                    if ((ParentBoard.TabAreas.Count > 1) && (ParentBoard.ManagedDockStyle != ManagedDockStyle.Floating))
                    {
                        // Only include if in multiple tab area mode
                        left = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Right);
                        left.TargetZone = TargetZoneInfo.FrontSide;
                        right = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Left);
                        right.TargetZone = TargetZoneInfo.BackSide;
                    }

                    if ((Areas.Count > 1) || canDropInternal)
                    {
						if (index == 0)
						{
							bottom = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Bottom);
							bottom.TargetZone = TargetZoneInfo.Front;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, ParentBoard.TabAreas[index - 1]);
							if (sp != null)
							{
								bottom = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidY);
								bottom.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (index == maxIndex)
						{
							top = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Top);
							top.TargetZone = TargetZoneInfo.Back;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, this);
							if (sp != null)
							{
								top = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidY);
								top.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (canDropInternal)
							center = tabZone;
					}
                    break;
                // Fill shares Left's zone layout.
                case DockStyle.Left:
                case DockStyle.Fill:
					// Show the left or right side drop zones if not in top most mode
                    if ((ParentBoard.TabAreas.Count > 1) && (ParentBoard.ManagedDockStyle != ManagedDockStyle.Floating))
                    {
                        // Only include if in multiple tab area mode
                        left = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Right);
                        left.TargetZone = TargetZoneInfo.BackSide;
                        right = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Left);
                        right.TargetZone = TargetZoneInfo.FrontSide;
                    }

                    if ((Areas.Count > 1) || canDropInternal)
                    {
						if (index == 0)
						{
							bottom = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Bottom);
							bottom.TargetZone = TargetZoneInfo.Front;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, ParentBoard.TabAreas[index - 1]);
							if (sp != null)
							{
								bottom = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidY);
								bottom.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (index == maxIndex)
						{
							top = new AreaDropZone(ParentBoard, ParentForm, ParentBoard.ClientRectangle, ViewRectStyle.Top);
							top.TargetZone = TargetZoneInfo.Back;
						}
						else
						{
							Splitter sp = SplitterEx.SplitterFromControl(ParentBoard.Controls, this);
							if (sp != null)
							{
								top = new SplitterDropZone(ParentBoard, ParentForm, sp, ViewRectStyle.MidY);
								top.TargetZone = TargetZoneInfo.Middle;
							}
						}

						if (canDropInternal)
							center = tabZone;
					}
                    break;
            }

            // A widget is added only if at least one zone was created. top and bottom are named
            // after their ViewRectStyle, which draws on the opposite edge, so the top arm takes bottom.
            if ((left != null) || (right != null) || (top != null) || (bottom != null) || (center != null))
                m_manager.DropZones.Add(new WidgetDropZone(this, this, ParentForm, DockStyle.None, this.ClientRectangle, left, right, bottom, top, center));
        }

		void IDropZoneTarget.DropObject(DropZone dz, Window wnd)
		{
			WindowArea droppedArea = wnd as WindowArea;

			if (droppedArea != null)
				Areas.Add(droppedArea);			
			else if (wnd is WindowTabArea)
			{
				foreach(WindowArea newArea in ((WindowTabArea)wnd).Areas)
					Areas.Add(newArea);
			}
			else if (wnd is WindowBoard)
			{
				foreach(WindowTabArea tabArea in ((WindowBoard)wnd).TabAreas)
					foreach(WindowArea area in tabArea.Areas)
						Areas.Add(area);
			}
			else
				// Should never happen
				MessageBox.Show("Unsupported drop object - " + wnd.GetType().Name);
		}

		private MouseEventArgs ConvertMouseEvent(Control ctrlFrom, MouseEventArgs sourceEvent, Control ctrlTo)
		{
			Point destPoint = WindowStyles.RectHelper.ClientToClient(ctrlFrom, new Point(sourceEvent.X, sourceEvent.Y), ctrlTo);

			return new MouseEventArgs(sourceEvent.Button, sourceEvent.Clicks,
										destPoint.X, destPoint.Y, sourceEvent.Delta); 
		}

        private void TabControl_MouseDown(object sender, MouseEventArgs e)
		{
			// The redocker is tied to the selected tab before the press is passed on, so a drag
			// moves that area.
			if ((m_manager != null) && (tabControl.SelectedTabItem != null))
			{
				// Update the redocking related window
				m_redocker.UpdateRelatedWindow((WindowArea)tabControl.SelectedTabItem);

				// Pass onto the redocker
				m_redocker.OnMouseDown(ConvertMouseEvent((Control)sender, e, this));
			}
		}

        private void TabControl_MouseMove(object sender, MouseEventArgs e)
        {
			if (m_redocker != null)
				m_redocker.OnMouseMove(ConvertMouseEvent((Control)sender, e, this));
		}

        private void TabControl_MouseUp(object sender, MouseEventArgs e)
        {
			if (m_redocker != null)
				m_redocker.OnMouseUp(ConvertMouseEvent((Control)sender, e, this));
		}

		private void TabControl_DoubleClick(object sender, System.EventArgs e)
		{
			if (SelectedArea != null)
			{
				// Prevent redocking at this point
				m_redocker.QuitDraggingMode();

				// Pass onto redocker processor
				SelectedArea.TabAreaTabControlDoubleClick();
			}
		}

        private void TabControl_TabSwapping(object sender, TabSwappingEventArgs e)
		{
			// No swapping while the control key is held
			if (Control.ModifierKeys == Keys.Control)
				e.Cancel = true;
		}

        private void TabControl_TabSwapped(int indexFrom, int indexTo)
        {
            // Unhook from collection events since our move will be seen by the collection
            // as a remove and insert, and we use the insert to reconnect tab controls.
            TabAreaCollectionSubscribe(false);

			// Correct order of items in collections
            WindowArea wa = m_tabbedAreas[indexFrom];
            m_tabbedAreas.RemoveAt(indexFrom);
            m_tabbedAreas.Insert(indexTo, wa);

            // Hook back into collection events
            TabAreaCollectionSubscribe(true);
        }
        
        // Specify the rectangle we drag around when performing a drag in 'not-active' mode
		Rectangle IDragWindow.InactiveDragRect
        {
            get
			{
				return new Rectangle(0, 
									 this.ClientRectangle.Bottom - 22,
									 this.ClientRectangle.Width,
									 19);
			}
        }

		private void m_kh_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Ctrl without Alt or Shift, and only while focus is inside this tab area,
			// because the keyboard hook is shared by every tab area.
			if (!e.Alt && e.Control && !e.Shift && this.ContainsFocus)
			{
				if (e.KeyCode == Keys.PageUp)
				{
					tabControl.SelectPreviousTabItem();
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.PageDown)
				{
					tabControl.SelectNextTabItem();
					e.Handled = true;
				}
			}
		}
	}
}
