/*
 * Contract for a target that receives a window dropped on one of its drop zones.
 */
namespace WindowStyles
{
	public interface IDropZoneTarget
	{
		void DropObject(DropZone dz, Window win);
	}
}
