/*
 * Wraps the base class's List as a list of WindowArea items, reachable by position or by AreaId.
 * Only Add and AddRange pass through the base OnAdd and OnAddComplete calls; Insert, InsertAfter
 * and Remove change List directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WindowStyles {
    public class AreaCollection : Coll {
        public AreaCollection() {

        }

        public WindowArea this[int index] {
            get {
                return (WindowArea)List[index];
            }
        }

        /// <summary>
        /// Gets a WindowArea from the collection from the requested it's <seealso cref="WindowArea.AreaId"/>
        /// or null.
        /// </summary>
        public WindowArea this[string Name] {
            // Scans in list order and returns the first area whose AreaId equals Name exactly, so
            // with duplicate ids the later ones are never found.
            get {
                foreach (WindowArea wa in this.List) {
                    if (wa.AreaId == Name) {
                        return wa;
                    }
                }
                return null;
            }
        }
        public int IndexOf(WindowArea wa) {
            return List.IndexOf(wa);
        }
        public bool Contains(WindowArea wa) {
            return List.Contains(wa);
        }
        public int Add(WindowArea wa) {
            base.OnAdd(wa);
            int index = List.Add(wa);
            base.OnAddComplete(index, wa);
            return index;
        }
        public void AddRange(WindowArea[] was) {
            foreach (WindowArea wa in was) {
                this.Add(wa);
            }
        }
        public void Insert(int index, WindowArea wa) {
            List.Insert(index, wa);
        }
        public void InsertAfter(WindowArea afterArea, WindowArea wa) {
            int i = List.IndexOf(afterArea);
            // Example: with three areas and afterArea at index 2, i + 1 would be 3, past the end,
            // so the new area is appended instead.
            if(i < List.Count - 1) {
                List.Insert(i + 1, wa);
            } else {
                List.Add(wa);
            }
        }
        public void Remove(WindowArea wa) {
            List.Remove(wa);
        }
    }
}
