/*
 * Contract for a window that builds its drop zones for a given originating window.
 */
namespace WindowStyles
{
	public interface IDropZone
	{
		void CreateDropZones(Window originatingWnd);
	}
}
