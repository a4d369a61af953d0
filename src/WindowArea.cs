using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Drawing;

namespace WindowStyles
{
  /// <summary>
  /// Dockable area made of a title part and its content.
  /// </summary>
  public class WindowArea : WindowStyles.Window
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Title part docked at the top; its Close event routes to AreaClose, which hides this area.
    /// </summary>
    private WindowStyles.WindowPartTitle windowPart1;

    public event EventHandler AreaClosed;
    public event EventHandler AreaShown;
    public event EventHandler AreaGotFocus;
    public event EventHandler AreaLostFocus;
    public event EventHandler ParentBoardChanged;

    public WindowArea()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Connect the title part to this area
      windowPart1.ParentArea = this;
      // Unhooked again in Dispose with an equal delegate, so the title does not keep this area
      // alive.
      windowPart1.Close += new EventHandler(AreaClose);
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
        windowPart1.Close -= new EventHandler(AreaClose);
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
      this.windowPart1 = new WindowStyles.WindowPartTitle();
      this.SuspendLayout();
      // 
      // windowPart1
      // 
      this.windowPart1.Dock = System.Windows.Forms.DockStyle.Top;
      this.windowPart1.Manager = null;
      this.windowPart1.Name = "windowPart1";
      this.windowPart1.Size = new System.Drawing.Size(150, 16);
      this.windowPart1.TabIndex = 0;
      this.windowPart1.DoubleClick += new System.EventHandler(this.windowPart1_DoubleClick);
      // 
      // WindowArea
      // 
      this.GotFocus += new System.EventHandler(this.WindowArea_GotFocus);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.windowPart1});
      this.Name = "WindowArea";
      this.ResumeLayout(false);

    }
    #endregion

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
     Browsable(false)]
    public Restore DefaultRestore
    {
      get { return m_defaultrestore; }
      set { m_defaultrestore = value; }
    }

    /// <summary>
    /// Runs when the manager changes; registers the area in AllAreas so it can be found even while
    /// hidden.
    /// </summary>
    protected override void ManagerChanged()
    {
      // Inform our part of the management change
      windowPart1.Manager = m_manager;

      // If we have a manager then ensure we are in the complete list
      if (m_manager != null)
        m_manager.AllAreas.Add(this);
    }

    /// <summary>
    /// Gets and sets the parent window board.
    /// </summary>
    public virtual WindowBoard ParentBoard
    {
      get { return m_parentWB; }
      set
      {
        if (m_parentWB != value)
        {
          // Kept so the change notification can report both the old and new board.
          WindowBoard oldParent = m_parentWB;      
        
          m_parentWB = value;
          // The title part must learn the new board before listeners of ParentBoardChanged run.
          windowPart1.ParentBoard = m_parentWB;
          OnParentBoardChanged(oldParent, m_parentWB);
        }
      }
    }

    /// <summary>
    /// Gets and sets the parent tab area.
    /// </summary>
    public virtual WindowTabArea ParentTabArea
    {
      get { return m_parentWTA; }
      set 
      { 
        // Assigning the same tab area again is ignored, so the area is never removed and re-added
        // to one tab control.
        if (m_parentWTA != value)
        {
          WindowTabArea oldParent = m_parentWTA;

          m_parentWTA = value;
          // Moves the area between tab controls and may raise AreaShown.
          ParentTabAreaChanged(oldParent, m_parentWTA);
        }
      }
    }

    /// <summary>
    /// The base area has no id, name, caption or icon; subclasses such as WindowAreaControl supply
    /// them. Setters here discard the value.
    /// </summary>
    public virtual string AreaId
    {
      get { return null; }
      set { }
    }

    public virtual string AreaName
    {
      get { return null; }
      set { }
    }

    public virtual string AreaCaption
    {
      get { return null; }
      set { }
    }

    public virtual Bitmap AreaIcon
    {
      get { return null; }
      set { }
    }

    public State State
    {
      get { return m_state; }
      set 
      {
        // Only a real change is forwarded to the title part.
        if (m_state != value)
        {
          m_state = value;

          windowPart1.ParentStateChanged(m_state);      
        }
      }
    }

    public System.Drawing.Rectangle DropRectangle
    {
      get
      {
        // Pass the request off the part used to represent us
        return ((IDragWindow)windowPart1).InactiveDragRect;
      }
    }

    /// <summary>
    /// Notification that focus has arrived on a WindowPart.
    /// </summary>
    /// <param name="wp">WindowPart that got the focus.</param>
    public virtual void WindowPartGotFocus(WindowPart wp)
    {
      // Tell the title to become highlighted
      NotifyAreaControlGotFocus();

      // Raise event that this area got focus
      OnAreaGotFocus();
    }

    public virtual void NotifyAreaControlGotFocus()
    {
      // Tell the title to become highlighted
      windowPart1.AreaGotFocus();
    }

    /// <summary>
    /// Raises the AreaGotFocus event.
    /// </summary>
    protected virtual void OnAreaGotFocus()
    {
      // Raise event that this area got focus
      if (AreaGotFocus != null)
        AreaGotFocus(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Notification that focus has departed from a WindowPart.
    /// </summary>
    /// <param name="wp">WindowPart that lost the focus.</param>
    public virtual void WindowPartLostFocus(WindowPart wp)
    {
      // Tell the title that it is no longer highlighted
      NotifyAreaControlLostFocus();

      // Raise event that this area lost focus
      OnAreaLostFocus();
    }

    public virtual void NotifyAreaControlLostFocus()
    {
      // Tell the title that it is no longer highlighted
      windowPart1.AreaLostFocus();
    }

    /// <summary>
    /// Raises the AreaLostFocus event.
    /// </summary>
    protected virtual void OnAreaLostFocus()
    {
      // Raise event that this area lost focus
      if (AreaLostFocus != null)
        AreaLostFocus(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// A change to a control part refreshes the title caption; every change is then passed up to
    /// the tab area.
    /// </summary>
    public void WindowPartChanged(WindowPart wp)
    {
      // Is this a control wrapper that has been changed?
      WindowPartControl wpc = wp as WindowPartControl;

      if (wpc != null)
      {
        // Pass on new caption text to our title window
        windowPart1.Text = wpc.AreaControl.Caption;
        windowPart1.Invalidate();
      }

      // Pass on notification of part changed to parent 
      if (ParentTabArea != null)
        ParentTabArea.AreaPartChanged(wp);
    }

    /// <summary>
    /// Toggles between docked and floating: the layout just recorded becomes the restore for the
    /// opposite mode, and the stored restore for the other mode becomes the default shown next.
    /// Assumes both ParentBoard and ParentTabArea are set.
    /// </summary>
    internal void TabAreaTabControlDoubleClick()
    {
      Restore newDefaultRestore;

      // Record our new default restore
      newDefaultRestore = RecordSFRestore(false);
    
      // Swap depending on board
      if (ParentBoard.ManagedDockStyle == ManagedDockStyle.Floating)
      {
        // Currently floating, so the next show goes to the standalone position, and the current
        // floating layout is kept for coming back.
        m_defaultrestore = m_standalonerestore;
        m_floatingrestore = newDefaultRestore;
      }
      else
      {
        m_defaultrestore = m_floatingrestore;
        m_standalonerestore = newDefaultRestore;
      }

      // Close our self
      ParentTabArea.Areas.Remove(this);

      // Ensure we are visible
      ShowArea();
    }

    /// <summary>
    /// Returns null when there is no parent board. The sibling ids let a later restore put the area
    /// back between the same neighbours.
    /// </summary>
    public virtual Restore RecordRestore()
    {
      // Create new restore
      m_restore = null;

      // Only record restore if we have a proper parent
      if (ParentBoard != null)
        m_restore = new RestoreAreaSiblings(PreviousAreas(), NextAreas(), this);

      // Return the restore for convenience
      return m_restore;
    }

    /// <summary>
    /// Ids are collected nearest first, walking backwards; for areas [A,B,C] with this as C the
    /// result is {B,A}. Requires ParentTabArea to be set.
    /// </summary>
    private string[] PreviousAreas()
    {
      // Collect up id values
      ArrayList ids = new ArrayList();

      for (int index=ParentTabArea.Areas.IndexOf(this)-1; index >= 0; index--)
        ids.Add(ParentTabArea.Areas[index].AreaId);

      // Convert to a string array
      return (string[])ids.ToArray(typeof(string));
    }

    private string[] NextAreas()
    {
      // Collect up id values
      ArrayList ids = new ArrayList();

      // For areas [A,B,C] with this as A the result is {B,C}; the last area gives an empty array.
      for (int index=ParentTabArea.Areas.IndexOf(this)+1; index < ParentTabArea.Areas.Count; index++)
        ids.Add(ParentTabArea.Areas[index].AreaId);

      // Convert to a string array
      return (string[])ids.ToArray(typeof(string));
    }

    protected virtual Restore RecordSFRestore(bool persist)
    {
      // Create new restore
      Restore restore=null;

      // Only record restore if we have proper parents down the chain
      if ((ParentBoard != null) && (ParentTabArea != null))
      {
        // Built from the inside out: area siblings, wrapped by the tab area restore, wrapped by
        // the board restore.
        restore = ParentBoard.RecordRestore(ParentTabArea.RecordRestore(RecordRestore()));

        // Should we persist the restore?
        if (persist)
          m_defaultrestore = restore;
      }

      return restore;
    }

    /// <summary>
    /// Saves the current layout for the mode being left, so a later double click can return to it.
    /// </summary>
    internal void DraggingStarted()
    {
      // If part of a parent, tell it we are going to start dragging
      if (ParentBoard != null)
      {
        // Record our dragging default restore
        if (ParentBoard.ManagedDockStyle == ManagedDockStyle.Floating)
          m_floatingrestore = RecordSFRestore(false);
        else
          m_standalonerestore = RecordSFRestore(false);
      }
    }

    /// <summary>
    /// The public overload always persists the result as the default restore. It returns null when
    /// the area has no board or tab area, so callers that use the result need the area to be
    /// docked.
    /// </summary>
    public virtual Restore RecordSFRestore()
    {
      return RecordSFRestore(true);
    }

    public void SaveStandaloneLayoutToStream(Stream stream, System.Text.Encoding encoding)
    {
      // Create the XmlTextWrite around the provided stream
      XmlTextWriter xmlOut = new XmlTextWriter(stream, encoding);
      // The root element is left open; Close ends it when the writer is closed.
      xmlOut.Formatting = Formatting.Indented;

      // Define document as an 'StandaloneItem' element
      xmlOut.WriteStartElement(@"StandaloneItem");

      // Save the standalone restore
      RecordSFRestore().SaveToXml(xmlOut);

      // Close the underlying stream object
      xmlOut.Close();
    }

    public void LoadStandaloneLayoutFromStream(Stream stream)
    {
      // Create the XmlTextReader around the provided stream
      XmlTextReader xmlIn = new XmlTextReader(stream);

      // Refuse document type definitions and external entities
      xmlIn.DtdProcessing = DtdProcessing.Prohibit;
      // With no resolver no external resources are fetched while reading the layout.
      xmlIn.XmlResolver = null;

      // We do not read in whitespace
      xmlIn.WhitespaceHandling = WhitespaceHandling.None;

      // Move to the root element
      xmlIn.MoveToContent();

      // Check this is the correct type of element
      if (xmlIn.Name != "StandaloneItem")
        throw new ArgumentException("Root element must be 'StandaloneItem'");

      // Ask our restore to be loaded, as the default that the show below performs
      m_standalonerestore = Restore.CreateFromXml(xmlIn, false, 1);
      m_defaultrestore = m_standalonerestore;

      // Recreate the standalone
      ShowArea();

      // Close the underlying stream object
      xmlIn.Close();
    }

    public void SaveLayoutToXml(XmlTextWriter xmlOut)
    {
      // Define this as an 'Item' element
      xmlOut.WriteStartElement(@"Item");

      // Save the restore
      m_restore.SaveToXml(xmlOut);

      // Finish element
      xmlOut.WriteEndElement();
    }

    /// <summary>
    /// The reader must be positioned on the restore content and is left on the closing element of
    /// Item.
    /// </summary>
    public void LoadLayoutFromXml(XmlTextReader xmlIn, int formatVersion)
    {
      // Create the restore
      m_restore = Restore.CreateFromXml(xmlIn, true, formatVersion);

      // Restore object should have consumed the closing element from the
      // nodes we created it from but we double check here...
      if (xmlIn.NodeType != XmlNodeType.EndElement)
        throw new ArgumentException("EndElement expected but not found");
    }

    public void ActivateArea()
    {
      // If not already visible, show the area once again
      if (!IsVisible)
        ShowArea();

      // Refocus the parent tab area
      if ((ParentBoard != null) && (ParentTabArea != null))
        ParentBoard.EnsureAreaVisible(ParentTabArea);

      // Select this as the chosen tab in the parent
      if (ParentTabArea != null)
        ParentTabArea.SelectedArea = this;

      // Give the focus to the area's first control
      Focus();
    }

    public void HideArea()
    {
      HideArea(true);
    }

    public Restore HideArea(bool PersistLayout)
    {
      // If in a board then hide
      if (ParentBoard != null)
      {
        // Must be recorded before removal, since the sibling ids come from the tab area we are
        // about to leave.
        Restore savedRestore = RecordSFRestore(PersistLayout);

        // Remove this area from the collection
        ParentTabArea.Areas.Remove(this);

        // Raise the area closed event
        OnAreaClosed();

        // Return the restore that hides this area
        return savedRestore;
      }

      // No change required
      return null;
    }

    /// <summary>
    /// A visible area is first hidden without persisting, so the default restore is not overwritten
    /// by the current spot. Requires m_defaultrestore and m_manager to be set.
    /// </summary>
    public void ShowArea()
    {
      // If already shown, hide before we show
      if (m_visible)
        HideArea(false);

      // Reconnect the window relationships
      m_defaultrestore.Reconnect(m_manager);

      // Perform the restoration
      m_defaultrestore.PerformRestore(m_manager);

      // Ensure the whole restore changes are positioned
      m_manager.ValidateLayout();
    }

    /// <summary>
    /// Both the standalone and the floating restore start with empty sibling lists, so the area
    /// lands alone in a new tab area.
    /// </summary>
    public void ResetRestore()
    {
      // Create all the various restore objects...
      m_restore = new RestoreArea(this);
      
      // Standalone restore starts with a restore to a Left board with no tabs
      m_standalonerestore = new RestoreBoardMDSSiblings();
      RestoreTabAreaProportionSiblingsSelected standaloneChild = new RestoreTabAreaProportionSiblingsSelected();
      standaloneChild.Child = new RestoreAreaSiblings(new string[0],
                                                      new string[0],
                                                      this);
      m_standalonerestore.Child = standaloneChild;

      // Floating restore starts with a new floating board with no tabs
      m_floatingrestore = new RestoreBoardFloating();
      RestoreTabAreaProportionSiblingsSelected floatingChild = new RestoreTabAreaProportionSiblingsSelected();
      floatingChild.Child = new RestoreAreaSiblings(new string[0],
                                                    new string[0],
                                                    this);
      m_floatingrestore.Child = floatingChild;

      // Setup a default for the starting state of an area as standalone
      m_defaultrestore = m_standalonerestore;
    }

    /// <summary>
    /// Raises the ParentBoardChanged event.
    /// </summary>
    /// <param name="OldParent">Old WindowBoard instance.</param>
    /// <param name="NewParent">New WindowBoard instance.</param>
    protected virtual void OnParentBoardChanged(WindowBoard OldParent, WindowBoard NewParent)
    {
      // Raise the event if anyone is listening
      if (ParentBoardChanged != null)
        ParentBoardChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called when a change occurs to the owning tab area.
    /// </summary>
    /// <param name="OldParent">Previous owner.</param>
    /// <param name="NewParent">New owner.</param>
    protected virtual void ParentTabAreaChanged(WindowTabArea OldParent, WindowTabArea NewParent)
    {
      // Move our self between the two areas...
      MoveArea(OldParent, NewParent);      

      // If we have gained a parent then we are shown
      if ((OldParent == null) && (NewParent != null))
        OnAreaShown();
    }

    /// <summary>
    /// Each tab control is suspended while changed so it lays out only once.
    /// </summary>
    protected virtual void MoveArea(WindowTabArea wtaFrom, WindowTabArea wtaTo)
    {
      // Remove from tab control we are currently in...
      if (wtaFrom != null)
      {
        wtaFrom.SuspendLayout();
        wtaFrom.RemoveTabControlArea(this);
        wtaFrom.ResumeLayout(true);
      }

      // Add to the tab control that has arrived...
      if (wtaTo != null)
      {
        wtaTo.SuspendLayout();
        wtaTo.AddTabControlArea(this);
        wtaTo.ResumeLayout(true);
      }
    }
    
    protected override void OnResize(EventArgs e)
    {
      // Let base class perform processing
      base.OnResize(e);
    }

    protected virtual void AreaClose(object sender, System.EventArgs e)
    {
      HideArea();
    }

    public bool IsVisible
    {
      get { return m_visible; }
    }

    protected virtual void OnAreaShown()
    {
      // Guards keep AreaShown and AreaClosed from firing twice in a row for the same state.
      if (!m_visible)
      {
        m_visible = true;
        // Notify change in visible state
        if (AreaShown != null)
          AreaShown(this, EventArgs.Empty);
      }
    }

    protected virtual void OnAreaClosed()
    {
      if (m_visible)
      {
        m_visible = false;

        // Notify change in visible state
        if (AreaClosed != null)
          AreaClosed(this, EventArgs.Empty);
      }
    }

    protected Restore m_restore;
    protected Restore m_defaultrestore;

    protected Restore m_standalonerestore;
    protected Restore m_floatingrestore;
    protected WindowBoard m_parentWB;
    protected WindowTabArea m_parentWTA;
    protected State m_state;
    protected bool m_visible = false;

    private void windowPart1_DoubleClick(object sender, System.EventArgs e)
    {
      // If we are part of a tab area then see what else we have as siblings...
      if (ParentTabArea != null)
      {
        // With siblings, the tab area handles the removal. When alone, the area toggles between
        // docked and floating.
        if (ParentTabArea.Areas.Count > 1)
          // More than one area in parent, then issue remove operation
          ParentTabArea.AreaPartTitleDoubleClick(this);
        else
          // We are the only member of the tab area, so treat this as a double
          // click on the tab header
          TabAreaTabControlDoubleClick();
      }
    }

    private void WindowArea_GotFocus(object sender, System.EventArgs e)
    {
      // Give focus to the first control within this area
      this.SelectNextControl(null, true, true, true, false);
    }
  }
}
