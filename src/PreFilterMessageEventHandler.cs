/*
 * Event handler signature that passes the sender with PreFilterMessageEventArgs, following the
 * standard .NET event pattern.
 */
namespace WindowStyles
{
    public delegate void PreFilterMessageEventHandler(object sender, PreFilterMessageEventArgs e);
}
