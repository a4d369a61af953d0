/*
 * Parameterless callback signature, used for the Clearing and Cleared notifications of a
 * collection.
 */
namespace WindowStyles
{
	public delegate void CollectionClear();
}
