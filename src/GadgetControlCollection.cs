using System;
using System.Collections.Generic;
using DalvaRia.Sidebar.Controls;

namespace DalvaRia.Sidebar
{
    /// <summary>Represents a collection of gadget controls.</summary>
    public sealed class GadgetControlCollection
    {
        /// <summary>
        /// List order is drawing order: index 0 draws below all others and the last index above
        /// them.
        /// </summary>
        List<GControl> _items;
        /// <summary>
        /// Remove builds a new delegate from this same parent and method, which equals the one Add
        /// hooked, so the unhook finds and drops it.
        /// </summary>
        Gadget _parent;

        /// <summary>Gets the control at the specified index.</summary>
        /// <param name="index">The index at which to get.</param>
        /// <returns>The control.</returns>
        public GControl this[int index] { get { return _items[index]; } }

        /// <summary>Gets the number of controls present in the collection.</summary>
        public int Count { get { return _items.Count; } }

        internal GadgetControlCollection(Gadget parent)
        {
            //make sure the passed parameter is valid
            if (parent == null)
                throw new ArgumentNullException("parent", "The parent gadget can not be null");

            _items = new List<GControl>();
            _parent = parent;
        }

        /// <summary>Adds a control to the collection.</summary>
        public void Add(GControl value)
        {
            //set the parent gadget as the control's parent
            value.Parent = this._parent;
            //register the RequestRefresh event
            value.RequestRefresh += new EventHandler(_parent.item_RequestRefresh);
            //add the control
            _items.Add(value);
        }

        /// <summary>Adds an array of controls at once to the collection.</summary>
        /// <param name="controls">The array of controls to add.</param>
        public void AddRange(GControl[] controls)
        {
            //add the controls
            foreach (GControl item in controls)
                Add(item);
        }

        /// <summary>Clears the collection and resets it to zero.</summary>
        public void Clear()
        {
            //remove the event handlers of all controls present
            foreach (GControl item in _items.ToArray())
                Remove(item);
            //clear the list
            _items.Clear();
        }

        /// <summary>Determines whether the collection contains a specific control.</summary>
        /// <param name="control">The control to search for.</param>
        /// <returns>True if the collection contains the control; false otherwise.</returns>
        public bool Contains(GControl control)
        {
            return _items.Contains(control);
        }

        /// <summary>Searches for a control and returns its index value.</summary>
        /// <param name="control">The control to search for.</param>
        /// <returns>An integer indicating the index, -1 if the collection doesn't contain specified control.</returns>
        public int IndexOf(GControl control)
        {
            // Returns the first matching index when a control is listed more than once.
            return _items.IndexOf(control);
        }

        /// <summary>Removes a control from the collection.</summary>
        /// <param name="value">The control to remove.</param>
        public void Remove(GControl value)
        {
            //remove only if the control is in the collection
            if (Contains(value))
            {
                //free up the RequestRefresh event
                value.RequestRefresh -= new EventHandler(_parent.item_RequestRefresh);
                //remove it from the list
                _items.Remove(value);
            }
        }

        /// <summary>Removes a control from the collection.</summary>
        /// <param name="index">The index at which to remove the control.</param>
        public void RemoveAt(int index)
        {
            //free up the RequestRefresh event
            _items[index].RequestRefresh -= new EventHandler(_parent.item_RequestRefresh);
            //remove it from the list
            _items.RemoveAt(index);
        }

        /// <summary>Sets the index of the control in the collection by first removing it and the re-inserting it at the requested location.</summary>
        /// <param name="control">The control to set to a new index.</param>
        /// <param name="newIndex">The index to set to.</param>
        public void SetIndex(GControl control, int newIndex)
        {
            //only do the requested operation if the control actually exists in this collection
            if (Contains(control))
            {
                //get the current index of the control
                int curIndex = IndexOf(control);

                //remove the control
                _items.RemoveAt(curIndex);

                //insert the control at the requested location
                _items.Insert(newIndex, control);
            }
        }

        /// <summary>Inserts a control at the specified location.</summary>
        /// <param name="index">The location to insert the control at.</param>
        /// <param name="control">The control to insert.</param>
        public void Insert(int index, GControl control)
        {
            //set the parent gadget as the control's parent, as Add does
            control.Parent = this._parent;
            //insert the control
            control.RequestRefresh += new EventHandler(_parent.item_RequestRefresh);
            // Duplicates are not checked here or in Add. Inserting a control already present lists
            // it twice and hooks the refresh handler twice.
            _items.Insert(index, control);
        }

        /// <summary>Sets the specified control to draw above all others.</summary>
        /// <param name="control">The control to bring to draw above all others.</param>
        public void BringToFront(GControl control)
        {
            //only do the requested operation if the control actually exists in this collection
            if (_items.Contains(control))
            {
                SetIndex(control, _items.Count - 1);
            }
        }

        /// <summary>Sets the specified control to draw below all others.</summary>
        /// <param name="control">The control to push to the back.</param>
        public void SendToBack(GControl control)
        {
            //only do the requested operation if the control actually exists in this collection
            if (_items.Contains(control))
            {
                // A control at index 3 in a list of 5 is removed, then inserted at 0, and the
                // others before it shift up by one.
                SetIndex(control, 0);
            }
        }

        /// <summary>Focuses the specified control, performing all the operations neccesary.</summary>
        /// <param name="control">The control to focus.</param>
        public void Focus(GControl control)
        {
            //defocus any present controls
            DefocusAll();
            //focus the specified control
            control.Focused = true;
        }

        /// <summary>Defocuses any control that is focused.</summary>
        public void DefocusAll()
        {
            // Every control is cleared, so after Focus only the control passed to it has Focused
            // set.
            for (int i = 0; i < _items.Count; i++)
                _items[i].Focused = false;
        }

        /// <summary>Disposes all controls in the collection and removes them.</summary>
        public void DisposeAllControls()
        {
            while (_items.Count > 0)
            {
                // The control is disposed while still in the list, and only then removed.
                _items[0].Dispose();
                // Removing index 0 shifts the rest down, so each pass handles the next control in
                // drawing order. An empty list skips the loop.
                _items.RemoveAt(0);
            }

            // A full collection is forced here even when the list was already empty.
            GC.Collect();
        }

        /// <summary>Releases the collection.  It is not ready for reusing after it has been disposed.</summary>
        public void Dispose()
        {
            // After this, every member that reads _items throws a NullReferenceException. The
            // controls themselves are not disposed here.
            _items = null;
            _parent = null;
        }
    }
}
