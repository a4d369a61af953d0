/*
 * Registers itself as an application-wide Windows Forms message filter when constructed and raises
 * an event for each message it sees; disposing or finalizing unregisters it.
 */
namespace WindowStyles;

using System;

public class MessageFilterHelper
  :
  System.Windows.Forms.IMessageFilter
  , IDisposable
{
  public event PreFilterMessageEventHandler? PreFilterMessage;

  protected MessageFilterHelper()
  {
    System.Windows.Forms.Application.AddMessageFilter(this);
  }

  ~MessageFilterHelper()
  {
    this.Dispose(false);
  }

  protected virtual void Dispose(bool disposing)
  {
    System.Windows.Forms.Application.RemoveMessageFilter(this);
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
  protected virtual void OnPreFilterMessage(PreFilterMessageEventArgs e)
  {
    if (this.PreFilterMessage != null)
      this.PreFilterMessage.Invoke(this, e);
  }
  
  bool
  System.Windows.Forms.IMessageFilter.PreFilterMessage(ref System.Windows.Forms.Message m)
  {
    var e = new PreFilterMessageEventArgs(m, false);
    this.OnPreFilterMessage(e);
    // Handlers may change FilterMessage; per IMessageFilter, returning true stops the message from
    // being dispatched.
    return e.FilterMessage;
  }
}
