using System;
using System.Collections.Generic;

namespace WindowStyles
{
	/// <summary>
	///    Collection of TabAreas
	/// </summary>
	public class TabAreaCollection : Coll
	{
		public TabAreaCollection()
		{
		}

		/// <summary>
		/// Get object from collection
		/// </summary>
		public WindowTabArea this[int index]
		{
			get {return (WindowTabArea)List[index];}
		}

		/// <summary>
		/// Get index of item in collection
		/// </summary>
		public int IndexOf(WindowTabArea w)
		{
			return List.IndexOf(w);
		}

		/// <summary>
		/// Does collection contain instance of object 
		/// </summary>
		public bool Contains(WindowTabArea w)
		{
			return List.Contains(w);
		}

		/// <summary>
		/// Add WindowTabArea to collection
		/// </summary>
		public int Add(WindowTabArea w)
		{
			// OnAdd runs before the item is in the list and OnAddComplete after, so handlers see
			// both states in that order.
			OnAdd(w);
			int index = List.Add(w);
			OnAddComplete(index, w);
			return index;
		}

		/// <summary>
		/// Add range of WindowTabAreas to collection
		/// </summary>
		public void AddRange(WindowTabArea[] ws)
		{
			foreach(WindowTabArea w in ws)
				Add(w);
		}

		/// <summary>
		/// Insert WindowTabArea into the collection
		/// </summary>
		public void Insert(int index, WindowTabArea w)
		{
			// Insert and Remove go straight to the list and do not call OnAdd or OnAddComplete,
			// unlike Add.
			List.Insert(index, w);
		}

		/// <summary>
		/// Insert WindowTabArea into the collection after another
		/// </summary>
		public void InsertAfter(WindowTabArea afterArea, WindowTabArea w)
		{
			// If afterArea is absent, IndexOf gives -1, so the new area is inserted at the front.
			int index = List.IndexOf(afterArea);
			if (index < (List.Count - 1))
				List.Insert(index + 1, w);
			else
				List.Add(w);
		}

		/// <summary>
		/// Remove WindowTabArea from the collection
		/// </summary>
		public void Remove(WindowTabArea w)
		{
			List.Remove(w);
		}
	}
}
