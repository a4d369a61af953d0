/*
 * A docking board that holds a stack of tab areas with splitters between them, laid out across the
 * direction of its own dock side. Changes to the TabAreas collection raise events, and handlers
 * here turn them into child-control changes: they set dock styles, add or remove splitters and
 * reset proportions. During a drag, the board creates drop zones for its edges, sides and
 * splitters, then applies a drop by moving windows into its own areas or into a new board beside
 * it. It also records a restore object from its sibling boards, saves or loads that object as XML,
 * and uses Ctrl+Shift+PageUp/PageDown to move focus between tab areas and boards.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace WindowStyles
{
	public class WindowBoard : Window, IDropZoneTarget, IDropZone, IComparable
	{
		/// <summary>
		/// Raised once, when the board leaves the manager's board list because its last tab area
		/// has gone.
		/// </summary>
		public event EventHandler Removed;

		/// <summary>
		/// Set by RecordRestore or LoadLayoutFromXml. ReconnectRestore and SaveLayoutToXml use it
		/// without a null check, so one of those two must run first.
		/// </summary>
		protected Restore m_restore = null;
		/// <summary>
		/// While true, inserting tab areas keeps their existing proportions instead of splitting
		/// the board evenly.
		/// </summary>
		protected bool m_suspendproportion;
		protected ManagedDockStyle m_docksty;
		protected DropZone m_targetZone;
		protected TabAreaCollection m_tabareas;
		/// <summary>
		/// Floor applied by OnResize unless the parent form is minimized.
		/// </summary>
		private System.Drawing.Size m_minSize = new Size(25,25);
		/// <summary>
		/// Shared key source. Every board subscribes to it, and m_kh_KeyDown acts only on the board
		/// that holds focus.
		/// </summary>
		private KeyboardHook m_kh;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WindowBoard(ManagedDockStyle mds)
		{
			// The handlers are attached before anything else, so every later change to the
			// collection is mirrored in Controls.
			m_tabareas = new TabAreaCollection();
			m_tabareas.Added += new CollectionChange(AreaAdded);
			m_tabareas.Inserted += new CollectionChange(AreaInserted);
			m_tabareas.Removed += new CollectionChange(AreaRemoved);
			m_tabareas.Clearing += new CollectionClear(AreasClearing);
			m_tabareas.Cleared +=new CollectionClear(AreasCleared);


			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Stop layout being able to get focus
			this.SetStyle(ControlStyles.Selectable, false);

			m_docksty = mds;
			m_suspendproportion = false;

			// Detached again in Dispose. Without that, the hook would keep calling this board
			// after it was disposed, for as long as the hook lives.
			m_kh = KeyboardHook.Instance;
			m_kh.KeyDown += new KeyEventHandler(m_kh_KeyDown);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}

				// Unhook events
				m_tabareas.Added -= new CollectionChange(AreaAdded);
				m_tabareas.Inserted -= new CollectionChange(AreaInserted);
				m_tabareas.Removed -= new CollectionChange(AreaRemoved);
				m_tabareas.Clearing -= new CollectionClear(AreasClearing);
				m_tabareas.Cleared -=new CollectionClear(AreasCleared);
				m_kh.KeyDown -= new KeyEventHandler(m_kh_KeyDown);
				m_kh = null;
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// WindowBoard
			// 
			this.Name = "WindowBoard";
		}
		#endregion

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabAreaCollection TabAreas
		{
			get 
			{ 
				return m_tabareas; 
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ManagedDockStyle ManagedDockStyle
		{
			get 
			{ 
				return m_docksty; 
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Restore DockingRestore
		{
			get 
			{ 
				return m_restore; 
			}
		}

		/// <summary>
		/// The board's depth measured away from the side it docks to: width for Left, Right and
		/// Fill, height for Top and Bottom. Other dock values read 0 and ignore writes.
		/// </summary>
		public virtual int BoardWidth
		{
			get
			{
				switch(Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
					case DockStyle.Fill:
						return Width;
					case DockStyle.Top:
					case DockStyle.Bottom:
						return Height;
					default:
						return 0;
				}
			}
			set
			{
				switch(Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
					case DockStyle.Fill:
						Width = value;
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						Height = value;
						break;
					default:
						break;
				}
			}
		}

		public override Size MinSize
		{
			get { return m_minSize; }
		}

		/// <summary>
		/// The board nearest the form's edge on its side: docking runs from the last child to the
		/// first, so no board on the same side has a higher index.
		/// </summary>
		public bool IsBackMost
		{
			get
			{
				// A board with no parent is not treated as back-most.
				if (Parent == null)
					return false;

				for (int i = ControlIndex + 1; i < Parent.Controls.Count; i++)
				{
					if ((Parent.Controls[i] is WindowBoard) && (Parent.Controls[i].Dock == Dock))
						return false;
				}

				return true;
			}
		}

		#region IComparable
		/// <summary>
		/// Boards order by descending ControlIndex. Equal indexes, and anything that is not a
		/// board, compare as 0.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			WindowBoard wndboard = obj as WindowBoard;

			if (wndboard != null)
			{
				int objindex = wndboard.ControlIndex;
				int thisindex = this.ControlIndex;

				if (objindex > thisindex) 
					return 1;
				else if (objindex < thisindex)
					return -1;
				else
					return 0;
			}
			else 
				return 0;
		}
		#endregion

		/// <summary>
		/// Does nothing; layout work for a tab area happens in AreaInserted.
		/// </summary>
		protected virtual void AreaAdded(int index, object value)
		{
		}

		/// <summary>
		/// Controls[0] is always the Fill area and every other area docks by AreaDockStyle. Dock
		/// layout runs from the last child to the first, so a higher child index puts an area
		/// nearer the board's top or left.
		/// </summary>
		protected virtual void AreaInserted(int index, object value)
		{
			WindowTabArea tabarea = value as WindowTabArea;

			if (tabarea != null)
			{
				this.SuspendLayout();

				int insertpos = 0;
				int offset = 1;

				// Appending, with index equal to Count-1, leaves insertpos at 0, so the new area
				// becomes the Fill child. Inserting at 0 uses an index past the end, which
				// WinForms treats as the last position, so the area ends up nearest the top or
				// left. Any other index takes the child position of the previous area.
				if (index != m_tabareas.Count - 1)
				{
					if (index > 0)
						insertpos = this.Controls.GetChildIndex(TabAreas[index-1], false);
					else
						insertpos = this.Controls.Count;
				}
				else
				{
					// Change docking style for area that had fill
					if (this.Controls.Count > 0)
					{
						// The old Fill area has to dock normally once the new one takes over at
						// Controls[0]. The cast relies on a splitter never sitting at index 0.
						WindowTabArea area = (WindowTabArea)this.Controls[0];
						area.Dock = this.AreaDockStyle;
					}
				}

				// Area we are creating
				tabarea.Dock = this.AreaDockStyle;
				// The area must already be one of this board's children before SetChildIndex,
				// because SetChildIndex only reorders existing children.
				tabarea.Manager = m_manager; 
				tabarea.ParentBoard = this;

				// The order to add is important
				this.Controls.SetChildIndex(tabarea, insertpos);

				// Add splitter between this and next/prev tab area
				if (m_tabareas.Count > 1)
				{
					// Inserting at the front uses the same position as the area, which puts the
					// splitter on the far side of it.
					if (index == 0) 
						offset = 0;
					SplitterEx splitter = new SplitterEx(AreaDockStyle);
					splitter.SplitterMoved +=new SplitterEventHandler(SplitterMoved);

					this.Controls.Add(splitter);
					this.Controls.SetChildIndex(splitter, insertpos+offset);
				}

				// Ensure the first control is set correctly
				if (this.Controls.Count > 0)
				{
					WindowTabArea area = (WindowTabArea)this.Controls[0];
					area.Dock = DockStyle.Fill;
				}

				// Every insert resets all areas to equal shares unless suspended. For example,
				// adding a third area gives each area about 0.333.
				RecreateAreasProportion();

				this.ResumeLayout(true);
			}
		}

		protected virtual void AreaRemoved(int index, object value)
		{
			WindowTabArea tabarea = value as WindowTabArea;

			if (tabarea != null)
			{
				this.SuspendLayout();

				// For the TabArea being removed, also remove 
				// the splitter between that and the next/prev one
				int deleteIndex = tabarea.ControlIndex;

				if (this.Controls.Count > 1)
				{
					// The splitter to remove is the one after the area when the area is
					// Controls[0], and the one before it otherwise.
					if (deleteIndex == 0) 
						ControlHelper.RemoveAt(Controls, 1);
					else
						ControlHelper.RemoveAt(Controls, deleteIndex-1);
				}

				// Remove parent pointer
				tabarea.ParentBoard = null;

				// Ensure the first control is set correctly
				if (this.Controls.Count > 0)
					this.Controls[0].Dock = DockStyle.Fill;

				this.ResumeLayout(true);
			}

			// Remove board if all tabareas have gone
			if (m_tabareas.Count == 0)
				AreasCleared();
		}

		public void CloseBoard()
		{
			// Raises Clearing and then Cleared, and the Cleared handler removes this board from
			// the manager.
			TabAreas.Clear();
		}

		protected virtual void AreasCleared()
		{
			// The Contains check makes repeated calls harmless, from AreaRemoved and from the
			// Cleared event, so Removed is raised only once.
			if (m_manager.Boards.Contains(this))
			{
				// Remove from parent object collection
				m_manager.Boards.Remove(this);

				// Notify any listeners that this board is gone
				OnRemoved(EventArgs.Empty);
			}
		}

		protected virtual void AreasClearing()
		{
			// Runs before the collection empties. Areas whose ParentBoard is no longer this board
			// are left alone.
			for(int index=m_tabareas.Count-1; index>=0; index--)
			{
				WindowTabArea tabarea = m_tabareas[index];
				if (tabarea.ParentBoard == this)
					tabarea.Areas.Clear();
			}
		}

		protected virtual void OnRemoved(EventArgs e)
		{
			if(Removed != null)
				Removed( this, e);
		}

		protected virtual void SplitterMoved(object sender, SplitterEventArgs e)
		{
			Splitter splitter = sender as Splitter;

			if (splitter != null)
			{
				// This relies on a splitter always sitting between two tab areas in child order.
				// Each of those two areas then recomputes its proportion from its new size.
				int pos = this.Controls.GetChildIndex(splitter, false);
				if (pos > 0)
				{
					WindowTabArea before = (WindowTabArea)Controls[pos-1];
					WindowTabArea after = (WindowTabArea)Controls[pos+1];

					before.UpdateAreaProportion();
					after.UpdateAreaProportion();
				}
			}
		}

		public void SuspendRecreateAreaProportion()
		{
			// Use around a batch of inserts to keep the proportions already in place. Resuming
			// does not recompute anything; the next insert does.
			m_suspendproportion = true;
		}

		protected virtual void RecreateAreasProportion()
		{
			if (!m_suspendproportion)
			{
				this.SuspendLayout();

				int countTotal = m_tabareas.Count;

				// Only reached from AreaInserted, so countTotal is at least 1 here.
				foreach (WindowTabArea tabArea in m_tabareas)
				{
					tabArea.AreaProportion = 1.0/countTotal;
				}

				this.ResumeLayout(true);
			}
		}

		public void ResumeRecreateAreaProportion()
		{
			m_suspendproportion = false;
		}

		/// <summary>
		/// Does nothing unless the area belongs to this board. For other dock values, such as None,
		/// no case matches.
		/// </summary>
		public void EnsureAreaVisible(WindowTabArea tabArea)
		{
			if (m_tabareas.Contains(tabArea))
			{
				switch(this.Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
					case DockStyle.Fill:
					{
						// Adjust height to squeeze window into view
						int delta = (tabArea.Top + tabArea.MinSize.Height) - this.Height;

						// Does window fit into view?
						if (delta > 0)
						{
							// Find another window that is 
							// big enough to give us space
							WindowTabArea wide = GetWidestArea();

							// Space is taken only from an area at least three times the needed
							// minimum. For example, with a minimum height of 25, a 90-pixel area
							// qualifies and both areas are set to 45.
							if (wide.Height >= tabArea.MinSize.Height * 3)
							{
								// Share out height space 
								// between the two windows
								wide.Height = tabArea.Height = wide.Height/2;

								// Update other visible attributes
								wide.UpdateAreaProportion();
								tabArea.UpdateAreaProportion();
							}
						}
					}
					break;

					case DockStyle.Top:
					case DockStyle.Bottom:
					{
						// Adjust height to squeeze window into view
						int delta = (tabArea.Left + tabArea.MinSize.Width) - this.Width;

						// Does window fit into view?
						if (delta > 0)
						{
							// Find another window that is 
							// big enough to give us space
							WindowTabArea wide = GetWidestArea();
							
							if (wide.Width >= tabArea.MinSize.Width * 3)
							{
								// Share out height space 
								// between the two windows
								wide.Width = tabArea.Width = wide.Width/2;
								
								// Update other visible attributes
								wide.UpdateAreaProportion();
								tabArea.UpdateAreaProportion();
							}
						}
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Areas size themselves from their stored proportions first, and then any overflow is
		/// trimmed. Layout is suspended so the board lays out only once.
		/// </summary>
		public virtual void ApplyAreasProportion()
		{
			this.SuspendLayout();

			foreach(WindowTabArea tabArea in m_tabareas)
			{
				tabArea.ApplyAreaProportion();
			}

			CorrectAreaProportions();

			this.ResumeLayout(true);
		}

		protected void CorrectAreaProportions()
		{
			switch(this.Dock)
			{
				case DockStyle.Left:
				case DockStyle.Right:
				case DockStyle.Fill:
				{
					// Does sum of wides go beyond height of layout
					int delta = GetAreaWideSum() - this.Height;

					if (delta > 0)
					{
						// Reduce size of the widest area
						WindowTabArea wide = GetWidestArea();
						wide.Height = Math.Max(wide.Height - delta, wide.MinSize.Height);
					}
					break;
				}

				case DockStyle.Top:
				case DockStyle.Bottom:
				{
					// Does sum of wides go beyond width of layout
					int delta = GetAreaWideSum() - this.Width;

					if (delta > 0)
					{
						// Reduce size of the widest area
						WindowTabArea wide = GetWidestArea();
						wide.Width = Math.Max(wide.Width - delta, wide.MinSize.Width);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Total extent of all areas along the stacking axis. Returns 0 for dock values without a
		/// case.
		/// </summary>
		private int GetAreaWideSum()
		{
			int total = 0;
			if (m_tabareas != null)
			{
				switch(Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
					case DockStyle.Fill:
						foreach(WindowTabArea tabArea in m_tabareas)
						{
							total += tabArea.Height;
						}
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						foreach(WindowTabArea tabArea in m_tabareas)
						{
							total += tabArea.Width;
						}
						break;
				}
			}

			return total;
		}

		/// <summary>
		/// The &gt;= comparison gives ties to the later area. Returns null when there are no areas
		/// or the dock value has no case.
		/// </summary>
		private WindowTabArea GetWidestArea()
		{
			int widest = int.MinValue;
			WindowTabArea wide = null;

			if (m_tabareas != null)
			{
				switch(Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
					case DockStyle.Fill:
						foreach(WindowTabArea tabArea in m_tabareas)
						{
							if (tabArea.Height >= widest)
							{
								widest = tabArea.Height;
								wide = tabArea;
							}
						}
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						foreach(WindowTabArea tabArea in m_tabareas)
						{
							if (tabArea.Width >= widest)
							{
								widest = tabArea.Width;
								wide = tabArea;
							}
						}
						break;
				}
			}

			return wide;
		}

		/// <summary>
		/// Boards on a vertical edge, or filling, stack their areas top to bottom. Boards on a
		/// horizontal edge stack them left to right.
		/// </summary>
		protected virtual DockStyle AreaDockStyle
		{
			get 
			{
				switch(Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
					case DockStyle.Fill:
						return DockStyle.Top;
					case DockStyle.Top:
					case DockStyle.Bottom:
						return DockStyle.Left;
					default:
						return DockStyle.None;
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			// Prevent during a minimize
			if ((ParentForm != null) && 
				(ParentForm.WindowState != FormWindowState.Minimized))
			{
				// Ensure that the size is something sensible
				if (Height < MinSize.Height)
					Height = MinSize.Height;
				if (Width < MinSize.Width)
					Width = MinSize.Width;
			}

			// Layout tab areas according to their
			// current proportions
			ApplyAreasProportion();
		}

		#region IDropZoneTarget Members

		void IDropZone.CreateDropZones(Window originatingWnd)
		{
			if (m_manager != null)
			{
				// Splitter zones use a mid-line style across the stacking axis.
				ViewRectStyle splitterStyle = ViewRectStyleFromDockStyle();

				CreateFrontBackDropZones();
				CreateFrontBackSideDropZones(IsBackMost);

				foreach(WindowTabArea tabArea in m_tabareas)
				{
					// Create a zone over the splitter next to each tab area
					Splitter splitter = SplitterEx.SplitterFromControl(this.Controls, tabArea);
					if (splitter != null)
					{
						DropZone dropZone = new SplitterDropZone(this, ParentForm, splitter, splitterStyle);
						dropZone.TargetZone = TargetZoneInfo.Middle;
						m_manager.DropZones.Add(dropZone);
					}

					((IDropZone)tabArea).CreateDropZones(originatingWnd);
				}
			}
		}

		/// <summary>
		/// Front zones sit at the board's leading edge and map to TabAreas index 0. Back zones sit
		/// at the trailing edge and append.
		/// </summary>
		protected virtual void CreateFrontBackDropZones()
		{
			DropZone dropZone = null;

			switch(Dock)
			{
				case DockStyle.Left:
				case DockStyle.Right:
				case DockStyle.Fill:
					// Create upper half, top of board
					dropZone = new AreaDropZone(this, 
						ParentForm,
						RectHelper.DropZoneRect(ClientRectangle, DockStyle.Top, 3),
						ViewRectStyle.Bottom);
					dropZone.TargetZone = TargetZoneInfo.Front;
					m_manager.DropZones.Add(dropZone);

					// Create lower half, bottom of board
					dropZone = new AreaDropZone(this, 
						ParentForm,
						RectHelper.DropZoneRect(ClientRectangle, DockStyle.Bottom, 3),
						ViewRectStyle.Top);
					dropZone.TargetZone = TargetZoneInfo.Back;
					m_manager.DropZones.Add(dropZone);
					break;
				case DockStyle.Top:
				case DockStyle.Bottom:			
					// Create left half, left of board
					dropZone = new AreaDropZone(this, 
						ParentForm,
						RectHelper.DropZoneRect(ClientRectangle, DockStyle.Left, 3),
						ViewRectStyle.Right);
					dropZone.TargetZone = TargetZoneInfo.Front;
					m_manager.DropZones.Add(dropZone);

					// Create right half, right of board
					dropZone = new AreaDropZone(this, 
						ParentForm,
						RectHelper.DropZoneRect(ClientRectangle, DockStyle.Right, 3),
						ViewRectStyle.Left);
					dropZone.TargetZone = TargetZoneInfo.Back;
					m_manager.DropZones.Add(dropZone);
					break;
			}
		}

		/// <summary>
		/// Side zones create a new board next to this one and are never offered on floating boards.
		/// The BackSide zone lies on the edge facing the form border. When this board is back-most,
		/// it uses the other rectangle overload and the Back3D view style.
		/// </summary>
		protected virtual void CreateFrontBackSideDropZones(bool backMost)
		{
			DropZone dropZone = null;
			switch(Dock)
			{
				case DockStyle.Left:
				case DockStyle.Fill:
					if (ManagedDockStyle != ManagedDockStyle.Floating)
					{
						// Create left third, left of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							backMost ? RectHelper.DropZoneRect(ClientRectangle, DockStyle.Left, 3, 3) : RectHelper.DropZoneRect(ClientRectangle, DockStyle.Left, 3),
							backMost ? ViewRectStyle.LeftBack3D : ViewRectStyle.Left3D);
						dropZone.TargetZone = TargetZoneInfo.BackSide;
						m_manager.DropZones.Add(dropZone);

						// Create right third, right of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							RectHelper.DropZoneRect(ClientRectangle, DockStyle.Right, 3),
							ViewRectStyle.Left);
						dropZone.TargetZone = TargetZoneInfo.FrontSide;
						m_manager.DropZones.Add(dropZone);
					}			
					break;
				// Mirror of the left case: the back side faces right.
				case DockStyle.Right:
					if (ManagedDockStyle != ManagedDockStyle.Floating)
					{
						// Create left third, left of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							RectHelper.DropZoneRect(ClientRectangle, DockStyle.Left, 3),
							ViewRectStyle.Right);
						dropZone.TargetZone = TargetZoneInfo.FrontSide;
						m_manager.DropZones.Add(dropZone);

						// Create right third, right of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							backMost ? RectHelper.DropZoneRect(ClientRectangle, DockStyle.Right, 3, 3) : RectHelper.DropZoneRect(ClientRectangle, DockStyle.Right, 3),
							backMost ? ViewRectStyle.RightBack3D : ViewRectStyle.Right3D);
						dropZone.TargetZone = TargetZoneInfo.BackSide;
						m_manager.DropZones.Add(dropZone);
					}			
					break;
				// A top-docked board's back side is its top edge, and its front side is its bottom
				// edge.
				case DockStyle.Top:
					if (ManagedDockStyle != ManagedDockStyle.Floating)
					{
						// Create top two/third, top of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							RectHelper.DropZoneRect(ClientRectangle, DockStyle.Bottom, 3),
							ViewRectStyle.Top);
						dropZone.TargetZone = TargetZoneInfo.FrontSide;
						m_manager.DropZones.Add(dropZone);

						// Create bottom third, bottom of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							backMost ? RectHelper.DropZoneRect(ClientRectangle, DockStyle.Top, 3, 3) : RectHelper.DropZoneRect(ClientRectangle, DockStyle.Top, 3),
							backMost ? ViewRectStyle.TopBack3D : ViewRectStyle.Top3D);
						dropZone.TargetZone = TargetZoneInfo.BackSide;
						m_manager.DropZones.Add(dropZone);
					}			
					break;
				// Mirror of the top case: the back side is the bottom edge.
				case DockStyle.Bottom:			
					if (ManagedDockStyle != ManagedDockStyle.Floating)
					{
						// Create bottom third, bottom of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							backMost ? RectHelper.DropZoneRect(ClientRectangle, DockStyle.Bottom, 3, 3) : RectHelper.DropZoneRect(ClientRectangle, DockStyle.Bottom, 3),
							backMost ? ViewRectStyle.BottomBack3D : ViewRectStyle.Bottom3D);
						dropZone.TargetZone = TargetZoneInfo.BackSide;
						m_manager.DropZones.Add(dropZone);
						
						// Create top two/third, top of board
						dropZone = new AreaDropZone(this, 
							ParentForm,
							RectHelper.DropZoneRect(ClientRectangle, DockStyle.Top, 3),
							ViewRectStyle.Bottom);
						dropZone.TargetZone = TargetZoneInfo.FrontSide;
						m_manager.DropZones.Add(dropZone);
					}			
					break;
			}
		}

		protected virtual ViewRectStyle ViewRectStyleFromDockStyle()
		{
			switch(Dock)
			{
				case DockStyle.Left:
				case DockStyle.Right:
				case DockStyle.Fill:
					return ViewRectStyle.MidY;
				case DockStyle.Top:
				case DockStyle.Bottom:
					return ViewRectStyle.MidX;
				default:
					return ViewRectStyle.MidX;
			}
		}

		/// <summary>
		/// Handles a dropped single page, tab area or whole board. FrontSide puts a new board after
		/// this one in the manager's list, BackSide puts it before, and the other targets change
		/// this board's own areas. Any other window type produces a message box.
		/// </summary>
		void IDropZoneTarget.DropObject(DropZone dz, Window window)
		{
			WindowArea droppedArea = window as WindowArea;

			if (droppedArea != null)
			{
				switch(dz.TargetZone)
				{
					case TargetZoneInfo.Front:
					{
						// A dropped page always gets a new tab area of its own.
						WindowTabArea tabArea = new WindowTabArea();
						TabAreas.Insert(0, tabArea);
						tabArea.Areas.Add(droppedArea);
						break;
					}

					case TargetZoneInfo.Middle:
					{
						if (dz.Ctrl is SplitterEx)
						{
							SplitterEx splitter = (SplitterEx)dz.Ctrl;
							// The splitter's ClipControl is the area the new one is inserted
							// after.
							WindowTabArea after = splitter.ClipControl as WindowTabArea;

							// Create new tab area to hold new content
							WindowTabArea tabArea = new WindowTabArea();
							TabAreas.InsertAfter(after, tabArea);
							tabArea.Areas.Add(droppedArea);
						}
						break;
					}

					case TargetZoneInfo.Back:
					{
						WindowTabArea tabArea = new WindowTabArea();
						TabAreas.Add(tabArea);
						tabArea.Areas.Add(droppedArea);
						break;
					}

					case TargetZoneInfo.FrontSide:
					{
						// The new board takes this board's dock style. It joins the manager's list
						// before it receives an area.
						WindowBoard board = new WindowBoard(this.ManagedDockStyle);
						m_manager.Boards.InsertAfter(this, board);

						WindowTabArea tabArea = new WindowTabArea();
						board.TabAreas.Add(tabArea);
						tabArea.Areas.Add(droppedArea);
						break;
					}

					case TargetZoneInfo.BackSide:
					{
						WindowBoard board = new WindowBoard(this.ManagedDockStyle);
						// Inserting at this board's own index places the new board in front of
						// this one and moves this one back by one.
						m_manager.Boards.Insert(m_manager.Boards.IndexOf(this), board);

						WindowTabArea tabArea = new WindowTabArea();
						board.TabAreas.Add(tabArea);
						tabArea.Areas.Add(droppedArea);
						break;
					}
				}
			}
			else
			{
				WindowTabArea droppedTabArea = window as WindowTabArea;

				if (droppedTabArea != null)
				{
					switch(dz.TargetZone)
					{
						case TargetZoneInfo.Front:
						{
							TabAreas.Insert(0, droppedTabArea);
							break;
						}

						case TargetZoneInfo.Middle:
						{
							if (dz.Ctrl is SplitterEx)
							{
								SplitterEx splitter = (SplitterEx)dz.Ctrl;
								WindowTabArea after = splitter.ClipControl as WindowTabArea;
								TabAreas.InsertAfter(after, droppedTabArea);
							}
							break;
						}

						case TargetZoneInfo.Back:
						{
							TabAreas.Add(droppedTabArea);
							break;
						}

						case TargetZoneInfo.FrontSide:
						{
							WindowBoard board = new WindowBoard(this.ManagedDockStyle);
							m_manager.Boards.InsertAfter(this, board);
							board.TabAreas.Add(droppedTabArea);
							break;
						}

						case TargetZoneInfo.BackSide:
						{
							WindowBoard board = new WindowBoard(this.ManagedDockStyle);
							m_manager.Boards.Insert(m_manager.Boards.IndexOf(this), board);
							board.TabAreas.Add(droppedTabArea);
							break;
						}
					}
				}
				else
				{
					WindowBoard droppedBoard = window as WindowBoard;

					if (droppedBoard != null)
					{
						switch(dz.TargetZone)
						{
							case TargetZoneInfo.Front:
							{
								// Reverse iteration with insert-at-0 keeps the dropped board's
								// area order. The same holds for InsertAfter in the Middle case.
								for(int index=droppedBoard.TabAreas.Count - 1; index>=0; index--)
									TabAreas.Insert(0, droppedBoard.TabAreas[index]);
								break;
							}

							case TargetZoneInfo.Middle:
							{
								if (dz.Ctrl is SplitterEx)
								{
									SplitterEx splitter = (SplitterEx)dz.Ctrl;
									WindowTabArea after = splitter.ClipControl as WindowTabArea;

									for (int index=droppedBoard.TabAreas.Count - 1; index >= 0; index--)
										TabAreas.InsertAfter(after,droppedBoard.TabAreas[index]);
								}
								break;
							}

							case TargetZoneInfo.Back:
							{
								foreach(WindowTabArea pg in droppedBoard.TabAreas)
									TabAreas.Add(pg);
								break;
							}

							case TargetZoneInfo.FrontSide:
							{
								WindowBoard board = new WindowBoard(this.ManagedDockStyle);
								m_manager.Boards.InsertAfter(this, board);
								
								foreach(WindowTabArea pg in droppedBoard.TabAreas)
									board.TabAreas.Add(pg);
								break;
							}

							case TargetZoneInfo.BackSide:
							{
								WindowBoard board = new WindowBoard(this.ManagedDockStyle);
								m_manager.Boards.Insert(m_manager.Boards.IndexOf(this), board);

								foreach(WindowTabArea pg in droppedBoard.TabAreas)
									board.TabAreas.Add(pg);
								break;
							}
						}
					}
					else
					{
						MessageBox.Show("Unsupported drop object - " + window.GetType().Name);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// The default child restore describes this board's own tab areas.
		/// </summary>
		public virtual Restore RecordRestore()
		{
			return this.RecordRestore(new RestoreTabAreaCollection(this));
		}

		public virtual Restore RecordRestore(Restore child)
		{
			m_restore = null;

			// Add pages from preceeding boards
			ArrayList onLeft = new ArrayList();
			// Walks the earlier boards outward from this one, nearest first and each board's pages
			// last to first. The later boards are walked outward first to last. A restore can then
			// find the nearest surviving neighbour on either side.
			for(int boardIndex=m_manager.Boards.IndexOf(this)-1; boardIndex>=0; boardIndex--)
			{
				WindowBoard board = m_manager.Boards[boardIndex];
				for(int tabAreaIndex=board.TabAreas.Count-1; tabAreaIndex>=0; tabAreaIndex--)
				{
					WindowTabArea tabArea = board.TabAreas[tabAreaIndex];
					for(int pageIndex=tabArea.Areas.Count-1; pageIndex>=0; pageIndex--)
						onLeft.Add(tabArea.Areas[pageIndex].AreaId);
				}
			}

			// Add pages from subsequenct boards
			ArrayList onRight = new ArrayList();
			for(int boardIndex=m_manager.Boards.IndexOf(this)+1; boardIndex<m_manager.Boards.Count; boardIndex++)
			{
				WindowBoard board = m_manager.Boards[boardIndex];
				for(int tabAreaIndex=0; tabAreaIndex<board.TabAreas.Count; tabAreaIndex++)
				{
					WindowTabArea tabArea = board.TabAreas[tabAreaIndex];
					for(int pageIndex=0; pageIndex<tabArea.Areas.Count; pageIndex++)
						onRight.Add(tabArea.Areas[pageIndex].AreaId);
				}
			}

			// Create the correct type of custom restore object
			if (this.ManagedDockStyle != ManagedDockStyle.Floating)
				m_restore = new RestoreBoardMDSSiblings(child, (string[])onLeft.ToArray(typeof(string)), (string[])onRight.ToArray(typeof(string)), m_docksty, this);
			else
				m_restore = new RestoreBoardFloating(child, this);

			return m_restore;
		}

		public virtual void ReconnectRestore()
		{
			// Throws if neither RecordRestore nor LoadLayoutFromXml has set m_restore.
			m_restore.Reconnect(m_manager);
		}

		#region XML Serialization
	    /// <summary>
	    /// Writes a Board element wrapping the restore object's XML, so m_restore must already be
	    /// set.
	    /// </summary>
	    public void SaveLayoutToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("Board");

			m_restore.SaveToXml(xmlOut);

			xmlOut.WriteEndElement();
		}

		public void LoadLayoutFromXml(XmlTextReader xmlIn, int formatVersion)
		{
			// Create appropriate restore object
			m_restore = Restore.CreateFromXml(xmlIn, false, formatVersion);

			// After parsing, the reader must be left on the Board end element. Otherwise an
			// ArgumentException is thrown.
			switch (xmlIn.NodeType)
			{
				case XmlNodeType.EndElement:
					break;
				default:
					throw new ArgumentException("EndElement expected but not found");
			}
		}
		#endregion

		/// <summary>
		/// Returns the first area holding focus, or null when none does.
		/// </summary>
		private WindowTabArea SelectedTabArea()
		{
			foreach(WindowTabArea ta in TabAreas)
				if (ta.ContainsFocus)
					return ta;

			return null;
		}

		private void m_kh_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Ctrl+Shift without Alt counts, and only on the board that contains focus, so
			// just one subscriber acts on each key press.
			if (!e.Alt && e.Control && e.Shift && ContainsFocus)
			{
				if (e.KeyCode == Keys.PageDown)
				{
					int index = TabAreas.IndexOf(SelectedTabArea()) + 1;
					// Past the last area, focus goes to the first area of the next board and wraps
					// to the first board after the last one. This assumes every board has at least
					// one area.
					if (index < TabAreas.Count)
						TabAreas[index].SelectedArea.ActivateArea();
					else
					{
						int boardIndex = Manager.Boards.IndexOf(this) + 1;
						if (boardIndex < Manager.Boards.Count)
							Manager.Boards[boardIndex].TabAreas[0].SelectedArea.ActivateArea();
						else
							Manager.Boards[0].TabAreas[0].SelectedArea.ActivateArea();
					}
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.PageUp)
				{
					// Mirror of PageDown: before the first area, focus goes to the last area of
					// the previous board and wraps to the last board.
					int index = TabAreas.IndexOf(SelectedTabArea()) - 1;
					if (index >= 0)
						TabAreas[index].SelectedArea.ActivateArea();
					else
					{
						int boardIndex = Manager.Boards.IndexOf(this) - 1;
						if (boardIndex >= 0)
							Manager.Boards[boardIndex].TabAreas[Manager.Boards[boardIndex].TabAreas.Count-1].SelectedArea.ActivateArea();
						else
						{
							int last = Manager.Boards.Count - 1;
							int lastTabArea = Manager.Boards[last].TabAreas.Count - 1;
							Manager.Boards[last].TabAreas[lastTabArea].SelectedArea.ActivateArea();
						}
					}
					e.Handled = true;
				}
			}
		}
	}
}
