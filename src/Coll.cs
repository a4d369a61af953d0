using System;
using System.Collections;

namespace WindowStyles
{
	/// <summary>
	/// Base of the typed collections. Inserted follows every insert, whether from Add or Insert,
	/// and Added follows Add alone.
	/// </summary>
	public class Coll : CollectionBase
	{
		public event CollectionChange Inserted;
		public event CollectionChange Added;
		public event CollectionChange Removed;
		public event CollectionClear Clearing;
		public event CollectionClear Cleared;

		protected virtual void OnAdd(object value)
		{
		}

		protected virtual void OnAddComplete(int index, object value)
		{
			if (Added != null)
				Added(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (Inserted != null)
				Inserted(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (Removed != null)
				Removed(index, value);
		}

		protected override void OnClear()
		{
			if (Clearing != null)
				Clearing();
		}

		protected override void OnClearComplete()
		{
			if (Cleared != null)
				Cleared();
		}
	}
}
