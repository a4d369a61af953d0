using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowStyles
{
  /// <summary>
  /// Area that hosts a single AreaControl.
  /// </summary>
  public class WindowAreaControl : WindowStyles.WindowArea
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private WindowStyles.WindowPartControl windowPartControl1;

    /// <summary>
    /// The control part is brought to the front so it fills the space left under the docked title.
    /// </summary>
    public WindowAreaControl(AreaControl ac)
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Connect the control part to this area
      windowPartControl1.ParentArea = this;
      windowPartControl1.BringToFront();

      this.AreaControl = ac;

      // Needs AreaControl already set, because the restores built here refer to this area.
      ResetRestore();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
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
      this.windowPartControl1 = new WindowStyles.WindowPartControl();
      this.SuspendLayout();
      // 
      // windowPartControl1
      // 
      this.windowPartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.windowPartControl1.DockPadding.All = 2;
      this.windowPartControl1.Manager = null;
      this.windowPartControl1.Name = "windowPartControl1";
      this.windowPartControl1.TabIndex = 1;
      // 
      // WindowAreaControl
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.windowPartControl1});
      this.Name = "WindowAreaControl";
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// The control part is told first, then the base class highlights the title.
    /// </summary>
    public override void NotifyAreaControlGotFocus()
    {
      // Pass notification
      windowPartControl1.AreaGotFocus();
      base.NotifyAreaControlGotFocus();
    }

    public override void NotifyAreaControlLostFocus()
    {
      // Pass notification
      windowPartControl1.AreaLostFocus();
      base.NotifyAreaControlLostFocus();
    }

    public AreaControl AreaControl
    {
      get { return windowPartControl1.AreaControl; }
      set
      {
        // Pass the assignment of this control on
        windowPartControl1.AreaControl = value;
      }
    }

    protected override void ManagerChanged()
    {
      // Let base class perform work
      base.ManagerChanged();

      // Inform our part of the management change
      windowPartControl1.Manager = m_manager;
    }

    /// <summary>
    /// Id has no setter override, so assigning through the base does nothing. All these members
    /// assume AreaControl is not null.
    /// </summary>
    public override string AreaId
    {
      get { return windowPartControl1.AreaControl.Id; }
    }

    public override string AreaName
    {
      get { return windowPartControl1.AreaControl.Name; }
      set 
      { 
        // An unchanged value raises no part-changed notification.
        if (windowPartControl1.AreaControl.Name != value)
        {
          windowPartControl1.AreaControl.Name = value;

          // Pass on a part changed notification to our self
          WindowPartChanged(windowPartControl1);
        }
      }
    }

    public override string AreaCaption
    {
      get { return windowPartControl1.AreaControl.Caption; }
      set 
      { 
        if (windowPartControl1.AreaControl.Caption != value)
        {
          windowPartControl1.AreaControl.Caption = value;

          // Pass on a part changed notification to our self
          WindowPartChanged(windowPartControl1);
        }
      }
    }

    public override System.Drawing.Bitmap AreaIcon
    {
      get { return windowPartControl1.AreaControl.Icon; }
    }
  }
}
