using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
	/// <summary>
	/// Small non-focusable button used for the caption's close button. It paints one image of its
	/// ImageList centred over BackColorIm and raises Click like any Control.
	/// </summary>
	public class NFButton : Control
	{
		#region Instance Fields

		protected ImageList		m_imageList;					// Source of the button image
		protected int			m_imageIndexEnabled = -1;		// Index of the image to draw
		protected Color			m_backColorIm = Color.Empty;	// Fill colour, Empty shows BackColor

		#endregion

		#region Constructor

		public NFButton()
		{
			// Assume no screen flicker
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			// Clicking must not take the focus away from the area
			SetStyle(ControlStyles.Selectable, false);
			TabStop = false;
		}

		#endregion

		#region Public Properties

		public ImageList ImageList
		{
			get { return m_imageList; }
			set
			{
				m_imageList = value;
				Invalidate();
			}
		}

		public int ImageIndexEnabled
		{
			get { return m_imageIndexEnabled; }
			set
			{
				m_imageIndexEnabled = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Colour painted behind the image. Color.Empty paints BackColor instead, which is the
		/// parent's back colour unless it has been set on the button.
		/// </summary>
		public Color BackColorIm
		{
			get { return m_backColorIm; }
			set
			{
				m_backColorIm = value;
				Invalidate();
			}
		}

		#endregion

		#region Painting

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Color back = (m_backColorIm != Color.Empty) ? m_backColorIm : BackColor;

			using (SolidBrush backBrush = new SolidBrush(back))
				e.Graphics.FillRectangle(backBrush, ClientRectangle);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing to draw without a valid image
			if ((m_imageList != null) &&
				(m_imageIndexEnabled >= 0) && (m_imageIndexEnabled < m_imageList.Images.Count))
			{
				Size sz = m_imageList.ImageSize;

				// Centre the image, a 12x11 image in a 14x13 button sits at (1,1)
				int x = (ClientSize.Width - sz.Width) / 2;
				int y = (ClientSize.Height - sz.Height) / 2;

				m_imageList.Draw(e.Graphics, x, y, m_imageIndexEnabled);
			}

			base.OnPaint(e);
		}

		#endregion
	}
}
