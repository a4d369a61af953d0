using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace WindowStyles
{
	/// <summary>
	/// Caption bar for a window area. It draws the caption text, hosts the close button and passes
	/// mouse input to a redocker so the area can be dragged.
	/// </summary>
	public class WindowPartTitle : WindowPart, IDragWindow
	{
		// Class constants
		protected const int _yInset			= 3;			// Gap between border and buttons, both horizontal and vertical

		protected const int _yInsetExtra	= 3;			// Extra inset for the text
		protected const int _imageWidth		= 12;			// Width of image [in bitmap strip]
		protected const int _imageHeight	= 11;			// Heighth of image
		protected const int _buttonWidth	= 14;			// Width of button
		protected const int _buttonHeight	= 13;			// Heighth of button
		protected const int _buttonSpacer	= 3;			// Gap between buttons and text

		// Class fields
		protected static ImageAttributes   _activeAttr   = new ImageAttributes();
		/// <summary>
		/// Static, so every title part shares these two attributes. Each call to
		/// DefineButtonRemapping replaces the remap table for all instances.
		/// </summary>
		protected static ImageAttributes   _inactiveAttr = new ImageAttributes();

		// Instance fields
		protected NFButton				m_closeButton;
		/// <summary>
		/// The bitmap strip is cut into 12x11 images, and the close button is given this list.
		/// </summary>
		protected ImageList				m_images;				// Button images
		protected Redocker				m_redocker;				// Component for dragging window around

		private IContainer components;

		public event EventHandler Close;

		public WindowPartTitle()
		{
			// Assume no screen flicker
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			InitializeComponent();

			// Create buttons
			m_closeButton = new NFButton();

			// Load the images used to construct the buttons
			m_images = ResourceHelper.LoadBitmapStrip(this.GetType(), "WindowStyles.Resources.ImagesCaptionIDE.bmp",
													  new Size(_imageWidth, _imageHeight), new Point(0,0));

			// Create all the buttons
			CreateButtons();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

				if (m_closeButton != null) 
					m_closeButton.Click -= new EventHandler(OnButtonClose);

				if (m_redocker != null)
					m_redocker.Dispose();
				m_redocker = null;
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.Name = "WindowPartTitle";
			this.Size = new System.Drawing.Size(296, 24);
		}

		/// <summary>
		/// Sets both width and height to the font height plus 12, with a minimum of 26. A font 16
		/// high gives 28. A font 12 high gives 24, which is raised to 26.
		/// </summary>
		protected void UpdateCaptionHeight(Font captionFont)
		{
			// Calculate height to fit given font plus extra
			int captionSize = (int)(captionFont.GetHeight())+_imageWidth;

			// Height cannot be less than twice the button height
			int minCaptionSize = _buttonHeight*2;
			if (captionSize<minCaptionSize)
				captionSize = minCaptionSize;

			this.Size = new Size(captionSize, captionSize);
			Invalidate();
		}

		protected virtual void CreateButtons()
		{
			if (m_closeButton != null)
			{
				// With only a right anchor, the button keeps its distance from the right edge as
				// the width changes. Its start position is computed from the current width:
				// 296-14-3 gives 279.
				m_closeButton.Anchor = AnchorStyles.Right;
				m_closeButton.ImageList = m_images;
				m_closeButton.ImageIndexEnabled = (int)FirstImages.CloseEnabled;

				// Position the button next to the previous
				m_closeButton.Location = new Point(this.Width-_buttonWidth-_buttonSpacer, 5);
				m_closeButton.Size = new System.Drawing.Size(_buttonWidth, _buttonHeight);

				// Dispose removes this handler again.
				m_closeButton.Click += new EventHandler(OnButtonClose);

				// Add to the collection
				Controls.Add(m_closeButton);
				m_closeButton.Show();
			}
		}

		protected virtual void DefineButtonRemapping()
		{
			try
			{
				// Setup the remap attributes for active and inactive states
				ColorMap activeCM = new ColorMap();
				ColorMap inactiveCM = new ColorMap();
			
				// Map from black into active or inactive text color
				activeCM.OldColor = Color.Black;
				activeCM.NewColor = m_manager.ActiveTextColor;
				inactiveCM.OldColor = Color.Black;
				inactiveCM.NewColor = m_manager.InactiveTextColor;

				_activeAttr.SetRemapTable(new ColorMap[] {activeCM}, ColorAdjustType.Bitmap);
				_inactiveAttr.SetRemapTable(new ColorMap[] {inactiveCM}, ColorAdjustType.Bitmap);
			}
			catch {}
		}

		public void OnClose()
		{
			if (Close != null) Close(this, EventArgs.Empty);
		}

		protected void OnButtonClose(object sender, EventArgs e)
		{
			OnClose();
		}

		protected void OnButtonGotFocus(object sender, EventArgs e)
		{
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// We ignore because we want only one paint operation, otherwise the buttons flicker whenever we paint
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				bool active = false;
				// The caption is drawn as active only while focus is somewhere inside the parent
				// area.
				if (ParentArea != null)
					active = ParentArea.ContainsFocus;

				SetButtonState();

				Size sz = ClientSize;
				int width = sz.Width;
				int extraHeight = _yInsetExtra*2;
				// With a client height of 24, extraHeight is 6, height is 18 and rect becomes (0,
				// 3, width, 16). InactiveDragRect must compute the same rectangle.
				int height = sz.Height - extraHeight;

				Rectangle rect = new Rectangle(0, _yInset, width, height-_yInset+1);
				using (SolidBrush backBrush = new SolidBrush(BackColor))
				{
					using (SolidBrush activeBrush = new SolidBrush(m_manager.ActiveColor))
					{
						using (SolidBrush activeText = new SolidBrush(m_manager.ActiveTextColor))
						{
							using (SolidBrush inactiveBrush = new SolidBrush(m_manager.InactiveTextColor))
							{
								// Cover whole area in the background color
								e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
	
								SolidBrush textBrush = null;

								if (active) 
								{
									// Draw background depending on whether we are the active window
									e.Graphics.FillRectangle(activeBrush, rect);

									// Select correct brush for drawing text
									textBrush = activeText;
								}
								else
								{
									// Inactive area has a light border
									using (Pen borderPen = new Pen(ControlPaint.LightLight(m_manager.InactiveTextColor)))
									{
										e.Graphics.DrawLine(borderPen, 1, _yInset, width-2, _yInset);
										e.Graphics.DrawLine(borderPen, 1, height, width-2, height);
										e.Graphics.DrawLine(borderPen, 0, _yInset+1, 0, height-1);
										e.Graphics.DrawLine(borderPen, width-1, _yInset+1, width-1, height-1);
									}

									// Select correct brush for drawing text
									textBrush = inactiveBrush;
								}

								// Draw the text at the specified position with extra border added
								rect.X += 3;
								rect.Y += 1;
								rect.Height -= 2;
								// Keeps the text clear of the close button: 14 + 3 = 17 pixels are
								// taken off the right.
								rect.Width -= (m_closeButton.Width+_buttonSpacer);

								StringFormat format = new StringFormat();
								format.Trimming = StringTrimming.EllipsisCharacter;
								// Text that does not fit is trimmed with an ellipsis. The full
								// text is then shown as a tooltip, and the tooltip is cleared
								// again once the text fits.
								e.Graphics.DrawString(Text, m_manager.CaptionFont, textBrush, rect, format);
								format.Dispose();

								// How big is the text when drawn?
								if (e.Graphics.MeasureString(Text, m_manager.CaptionFont).Width>rect.Width)
									Manager.TooltipControl.SetToolTip(this, Text);
								else
									Manager.TooltipControl.SetToolTip(this, null);
							}
						}
					}
				}
			}
			catch {}
			finally
			{
				// Runs even when drawing throws, because the exception is swallowed above. Paint
				// handlers therefore still see every paint.
				base.OnPaint (e);
			}

			m_closeButton.Refresh();
		}

		/// <summary>
		/// OnPaint calls this on every paint, so the button is invalidated only when its colour
		/// actually changes. Nothing happens without a parent area.
		/// </summary>
		protected void SetButtonState()
		{
			// Is the associated WindowArea active?
			if (ParentArea != null)
			{
				// Is parent displaying the focus indicator
				if (ParentArea.ContainsFocus)
				{
					// Set the standard back color
					if (m_closeButton.BackColorIm != m_manager.ActiveColor)
					{
						m_closeButton.BackColorIm = m_manager.ActiveColor;
						m_closeButton.Invalidate();
					}
				}
				else
				{
					// Set the inactive back color
					if (m_closeButton.BackColorIm != Color.Empty)
					{
						m_closeButton.BackColorIm = Color.Empty;
						m_closeButton.Invalidate();
					}
				}
			}
		}

		public override void AreaGotFocus()
		{
			// Repaint the client area
			SetButtonState();
			Invalidate();
		}

		public override void AreaLostFocus()
		{
			// Repaint the client area
			SetButtonState();
			Invalidate();
		}

		/// <summary>
		/// A redocker is bound to one manager, so it is replaced on every change. Its handler is
		/// detached before disposal. A redocker is still created when the new manager is null, but
		/// the caption height is then left as it is.
		/// </summary>
		protected override void ManagerChanged()
		{
			// Remove old redocker
			if (m_redocker != null)
			{
				m_redocker.DraggingStarted -= new EventHandler(m_redocker_DraggingStarted);
				m_redocker.Dispose();
				m_redocker = null;
			}

			// Create new redocker and connect in event
			m_redocker = new TabAreaRedocker(m_manager, null, this);
			m_redocker.DraggingStarted += new EventHandler(m_redocker_DraggingStarted);

			if (m_manager != null)
				UpdateCaptionHeight(m_manager.CaptionFont);

			DefineButtonRemapping();

			base.ManagerChanged ();
		}

		/// <summary>
		/// A tab area holding several areas is dragged as a whole. A lone area is dragged by
		/// itself. Without a parent tab area nothing is dragged.
		/// </summary>
		private void m_redocker_DraggingStarted(object sender, EventArgs e)
		{
			if ((ParentArea != null) && (ParentArea.ParentTabArea != null))
			{
				// If we have more than one window in the parent tab area then drag the tab area
				if (ParentArea.ParentTabArea.Areas.Count>1)
					ParentArea.ParentTabArea.DraggingStarted();
				else
					ParentArea.DraggingStarted();
			}
		}

		/// <summary>
		/// Focus is handed on to the hosted control. The cast requires ParentArea to be a
		/// WindowAreaControl.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);

			if (ParentArea != null)
				((WindowAreaControl)ParentArea).AreaControl.Control.Focus();
		}

		/// <summary>
		/// The related window must be updated before OnMouseDown so that the drag uses the current
		/// tab area. Move and up events check only that a redocker exists.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Ensure redocker recalculates rectangles
			if (m_manager != null && ParentArea != null)
			{
				m_redocker.UpdateRelatedWindow(ParentArea.ParentTabArea);
				m_redocker.OnMouseDown(e);
			}

			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (m_redocker != null)
				m_redocker.OnMouseMove(e);

			base.OnMouseMove (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (m_redocker != null)
				m_redocker.OnMouseUp(e);

			base.OnMouseUp (e);
		}

		/// <summary>
		/// Must stay identical to the caption rectangle computed in OnPaint.
		/// </summary>
		Rectangle IDragWindow.InactiveDragRect
		{
			get 
			{ 
				Size sz = ClientSize;
				int width = sz.Width;
				int extraHeight = _yInsetExtra*2;
				int height = sz.Height - extraHeight;

				return new Rectangle(0, _yInset, width, height-_yInset+1);
			}
		}
	}
}
