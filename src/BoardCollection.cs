/*
 * Keeps WindowBoard objects in the base class's list and adds typed access, lookup, adding,
 * inserting and sorting. Add places the list insertion between OnAdd and OnAddComplete, and
 * OnAddComplete receives the new index. Insert and InsertAfter write to the list without calling
 * that pair.
 */
using System;
using System.Collections.Generic;

namespace WindowStyles
{
    public class BoardCollection : Coll
    {
        public BoardCollection()
        {
        }

        public WindowBoard this[int index]
        {
            get { return ((WindowBoard)(List[index])); }
        }

        public int IndexOf(WindowBoard wb)
        {
            return List.IndexOf(wb);
        }

        public bool Contains(WindowBoard wb)
        {
            return List.Contains(wb);
        }

        public int Add(WindowBoard wb)
        {
            OnAdd(wb);
            int result = List.Add(wb);
            OnAddComplete(result, wb);
            return result;
        }

        public void AddRange(WindowBoard[] wbs)
        {
            foreach (WindowBoard wb in wbs)
                Add(wb);
        }

        public void Insert(int index, WindowBoard board)
        {
            List.Insert(index, board);
        }

        /// <summary>
        /// Appends when the anchor is the last item and otherwise inserts right after it. With
        /// three boards and the anchor at 0, the new board lands at 1; with the anchor at 2, the
        /// test 2 &lt; 2 fails and the board is added at 3.
        /// </summary>
        public void InsertAfter(WindowBoard afterboard, WindowBoard board)
        {
            int index = List.IndexOf(afterboard);
            if (index < List.Count - 1)
                List.Insert(index + 1, board);
            else
                List.Add(board);
        }

        public void Remove(WindowBoard wb)
        {
            List.Remove(wb);
        }

        public void Sort()
        {
            InnerList.Sort();
        }
    }
}
