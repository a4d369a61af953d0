// Stand-in for the third-party ComCtrlsNet tab control, written from the calls that WindowStyles makes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComCtrlsNet
{
	/// <summary>
	/// A strip of tabs at the top with one page per tab; only the selected page is shown,
	/// filling the space under the strip. Tabs can be reordered by dragging them.
	/// </summary>
	public class TabControlContainer : Control
	{
		#region Fields

		private bool m_showIcons;
		private bool m_activeBold = false;
		private bool m_hidden = false;
		private Font m_boldFont = null;

		// Tabs and their pages, always in the same order
		private List<TabItem> m_items = new List<TabItem>();
		private List<Control> m_pages = new List<Control>();
		private ReadOnlyCollection<TabItem> m_itemsView;
		private ReadOnlyCollection<Control> m_pagesView;
		private Control m_selected = null;

		// State of a left button press: the tab pressed, and whether the pointer
		// has stayed inside the strip (only then are tabs reordered)
		private bool m_pressed = false;
		private bool m_inStrip = false;
		private Control m_dragPage = null;

		#endregion

		public event TabSwappingEventHandler TabSwapping;
		public event TabSwappedEventHandler TabSwapped;

		/// <param name="position">Where the strip is placed; only TOP exists.</param>
		/// <param name="showIcons">Leave room for a 16x16 icon on each tab.</param>
		public TabControlContainer(TabsPositionType position, bool showIcons)
		{
			m_showIcons = showIcons;
			m_itemsView = m_items.AsReadOnly();
			m_pagesView = m_pages.AsReadOnly();

			// Painted here; only the pages take the focus
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
					 ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
					 ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
			SetStyle(ControlStyles.Selectable, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Forget the pages first, so their removal while disposing does no tab work
				m_items.Clear();
				m_pages.Clear();
				m_selected = null;
				m_dragPage = null;
				TabSwapping = null;
				TabSwapped = null;

				if (m_boldFont != null)
				{
					m_boldFont.Dispose();
					m_boldFont = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Properties

		// Draw the selected tab's text bold
		public bool ActiveBold
		{
			get { return m_activeBold; }
			set
			{
				m_activeBold = value;
				Invalidate();
			}
		}

		// No tab strip; the selected page fills the whole control
		public bool Hidden
		{
			get { return m_hidden; }
			set
			{
				if (m_hidden != value)
				{
					m_hidden = value;
					m_pressed = false;
					PerformLayout();
					Invalidate();
				}
			}
		}

		// Pages in tab order
		public ReadOnlyCollection<Control> TabPages
		{
			get { return m_pagesView; }
		}

		// Tabs in tab order
		public ReadOnlyCollection<TabItem> TabItems
		{
			get { return m_itemsView; }
		}

		// The page of the selected tab, null when there is none
		public object SelectedTabItem
		{
			get { return m_selected; }
			set
			{
				if (value == null)
					SetSelected(null);
				else
				{
					int index = m_pages.IndexOf(value as Control);
					if (index < 0)
						throw new ArgumentException("Not a page of this container.", "value");
					SetSelected(m_pages[index]);
				}
			}
		}

		// Index of the selected tab, -1 when there is none
		public int SelectedTabIndex
		{
			get { return m_pages.IndexOf(m_selected); }
			set
			{
				if ((value < -1) || (value >= m_pages.Count))
					throw new ArgumentOutOfRangeException("value");
				SetSelected(value < 0 ? null : m_pages[value]);
			}
		}

		private int StripHeight
		{
			get { return Math.Max(Font.Height, 16) + 6; }
		}

		private Rectangle StripRectangle
		{
			get { return m_hidden ? Rectangle.Empty : new Rectangle(0, 0, ClientSize.Width, StripHeight); }
		}

		// Space given to the selected page
		private Rectangle PageRectangle
		{
			get
			{
				Rectangle r = ClientRectangle;
				if (!m_hidden)
				{
					r.Y += StripHeight;
					r.Height = Math.Max(0, r.Height - StripHeight);
				}
				return r;
			}
		}

		private Font BoldFont
		{
			get
			{
				if (m_boldFont == null)
					m_boldFont = new Font(Font, FontStyle.Bold);
				return m_boldFont;
			}
		}

		#endregion

		#region Tabs and pages

		public void insertTabItem(int index, Bitmap icon, string text, object item)
		{
			Control page = item as Control;
			if (page == null)
				throw new ArgumentException("The tab item must be a Control.", "item");
			if (m_pages.Contains(page))
				throw new ArgumentException("The page is already in this container.", "item");
			if ((index < 0) || (index > m_pages.Count))
				throw new ArgumentOutOfRangeException("index");

			m_items.Insert(index, new TabItem(this, icon, text, page));
			m_pages.Insert(index, page);
			Controls.Add(page);

			// Visibility is set after the add, since leaving an old parent may change it
			if (m_selected == null)
				SetSelected(page);
			else
			{
				page.Visible = false;
				RefreshTabs();
			}
		}

		public void removeTabItem(int index)
		{
			if ((index < 0) || (index >= m_pages.Count))
				throw new ArgumentOutOfRangeException("index");

			// Select a neighbour while the page is still here, so the focus can follow
			Control page = m_pages[index];
			if (page == m_selected)
				SetSelected(Neighbour(index));

			// OnControlRemoved drops the tab
			Controls.Remove(page);
		}

		public void SelectNextTabItem()
		{
			if (m_pages.Count > 0)
				SelectedTabIndex = (SelectedTabIndex + 1) % m_pages.Count;
		}

		public void SelectPreviousTabItem()
		{
			if (m_pages.Count > 0)
			{
				int index = SelectedTabIndex;
				SelectedTabIndex = (index <= 0 ? m_pages.Count : index) - 1;
			}
		}

		internal void RefreshTabs()
		{
			if (!IsDisposed)
				Invalidate(StripRectangle);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);

			// Also reached when a page is moved to another parent or disposed
			Control page = e.Control;
			int index = m_pages.IndexOf(page);
			if (index < 0)
				return;

			if (page == m_selected)
				SetSelected(Neighbour(index));
			m_items.RemoveAt(index);
			m_pages.RemoveAt(index);
			if (page == m_dragPage)
				m_dragPage = null;

			// Leave the page visible, as it was given
			if (!page.IsDisposed && !page.Disposing)
				page.Visible = true;
			RefreshTabs();
		}

		private Control Neighbour(int index)
		{
			if (index + 1 < m_pages.Count)
				return m_pages[index + 1];
			return (index > 0) ? m_pages[index - 1] : null;
		}

		private void SetSelected(Control page)
		{
			if (page == m_selected)
				return;

			// Taken before any page is hidden, since hiding moves the focus
			bool hadFocus = ContainsFocus;
			Control old = m_selected;
			m_selected = page;

			if (page != null)
			{
				page.Bounds = PageRectangle;
				page.Visible = true;
				if (hadFocus)
				{
					// A container page may put the focus back on its last active control
					page.Focus();
					if (!page.ContainsFocus)
						page.SelectNextControl(null, true, true, true, false);
				}
			}

			if (old != null)
				old.Visible = false;
			RefreshTabs();
		}

		private void MoveTab(int from, int to)
		{
			TabItem item = m_items[from];
			Control page = m_pages[from];
			m_items.RemoveAt(from);
			m_pages.RemoveAt(from);
			m_items.Insert(to, item);
			m_pages.Insert(to, page);
			RefreshTabs();
		}

		#endregion

		#region Layout and painting

		// Tab rectangles, widths from the text; squeezed when they do not all fit
		private Rectangle[] TabRectangles()
		{
			Rectangle[] rects = new Rectangle[m_hidden ? 0 : m_items.Count];
			int total = 0;
			for (int i = 0; i < rects.Length; i++)
			{
				TabItem item = m_items[i];
				rects[i].Width = TextRenderer.MeasureText(item.Text ?? "", TabFont(item)).Width + 8 + (m_showIcons ? 20 : 0);
				total += rects[i].Width;
			}

			int space = ClientSize.Width - 4;
			int x = 2;
			for (int i = 0; i < rects.Length; i++)
			{
				int width = (total > space) ? Math.Max(24, rects[i].Width * space / total) : rects[i].Width;
				rects[i] = new Rectangle(x, 2, width, StripHeight - 2);
				x += width;
			}
			return rects;
		}

		private Font TabFont(TabItem item)
		{
			return (m_activeBold && (item.Item == m_selected)) ? BoldFont : Font;
		}

		private static int HitTest(Rectangle[] rects, Point pt)
		{
			for (int i = 0; i < rects.Length; i++)
				if (rects[i].Contains(pt))
					return i;
			return -1;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (m_selected != null)
				m_selected.Bounds = PageRectangle;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			if (m_boldFont != null)
			{
				m_boldFont.Dispose();
				m_boldFont = null;
			}
			base.OnFontChanged(e);
			PerformLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!m_hidden)
			{
				Graphics g = e.Graphics;
				Rectangle[] rects = TabRectangles();
				using (Pen dark = new Pen(SystemColors.ControlDark))
				{
					// Line under the strip; the selected tab is drawn over it
					int bottom = StripHeight - 1;
					g.DrawLine(dark, 0, bottom, ClientSize.Width, bottom);

					for (int i = 0; i < rects.Length; i++)
					{
						TabItem item = m_items[i];
						Rectangle r = rects[i];
						if (item.Item == m_selected)
						{
							// Lighter and raised
							g.FillRectangle(SystemBrushes.ControlLightLight, r);
							ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised,
								Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
						}
						else if ((i + 1 < rects.Length) && (m_items[i + 1].Item != m_selected))
							g.DrawLine(dark, r.Right - 1, r.Top + 3, r.Right - 1, r.Bottom - 4);

						int x = r.Left + 4;
						if (m_showIcons)
						{
							if (item.Icon != null)
								g.DrawImage(item.Icon, new Rectangle(x, r.Top + (r.Height - 16) / 2, 16, 16));
							x += 20;
						}
						Rectangle text = new Rectangle(x, r.Top, Math.Max(0, r.Right - x - 2), r.Height);
						TextRenderer.DrawText(g, item.Text, TabFont(item), text, ForeColor,
							TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine |
							TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
					}
				}
			}
			base.OnPaint(e);
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Select first, so MouseDown subscribers already see the pressed tab selected
			int index = HitTest(TabRectangles(), e.Location);
			if (index >= 0)
				SelectedTabIndex = index;

			if (e.Button == MouseButtons.Left)
			{
				m_pressed = true;
				m_inStrip = StripRectangle.Contains(e.Location);
				m_dragPage = (index >= 0) ? m_pages[index] : null;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0)
				m_pressed = false;

			if (m_pressed && m_inStrip)
			{
				// Inside the strip a press only reorders tabs; subscribers are not told
				if (StripRectangle.Contains(e.Location))
				{
					DragTab(e.Location);
					return;
				}

				// Left the strip: no more reordering until the button is released
				m_inStrip = false;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_pressed = false;
				m_dragPage = null;
			}
			base.OnMouseUp(e);
		}

		// Move the dragged tab to the tab under the pointer
		private void DragTab(Point pt)
		{
			int from = m_pages.IndexOf(m_dragPage);
			Rectangle[] rects = TabRectangles();
			int to = HitTest(rects, pt);
			if ((from < 0) || (to < 0) || (to == from))
				return;

			// Only when the pointer stays over the moved tab, or tabs of
			// different widths would swap back and forth
			int width = rects[from].Width;
			if ((to > from) ? (pt.X < rects[to].Right - width) : (pt.X >= rects[to].Left + width))
				return;

			TabSwappingEventArgs args = new TabSwappingEventArgs();
			if (TabSwapping != null)
				TabSwapping(this, args);
			if (args.Cancel)
				return;

			MoveTab(from, to);
			if (TabSwapped != null)
				TabSwapped(from, to);
		}

		#endregion
	}
}
