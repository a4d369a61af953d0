/*
 * Callback signature for a change to one collection item, giving its index and the item.
 */
namespace WindowStyles
{
	public delegate void CollectionChange(int index, object value);
}
