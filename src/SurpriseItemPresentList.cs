/*
 * Queues surprise item present events in arrival order. GetTop peeks at the oldest event still
 * held without removing it and returns null when the list is empty. The constructor registers each
 * instance with DebugGCWatcher.
 */
using System.Collections.Generic;

namespace Briletro
{
    public class SurpriseItemPresentList
    {
        private List<SurpriseItemPresentInfoEvent> _list = new List<SurpriseItemPresentInfoEvent>();

        public SurpriseItemPresentList()
        {
            DebugGCWatcher.Register(this);
        }

        public void Add(SurpriseItemPresentInfoEvent packet)
        {
            _list.Add(packet);
        }

        public void Remove(SurpriseItemPresentInfoEvent packet)
        {
            // Removes only the first matching entry. Removing an event that is not held does
            // nothing.
            _list.Remove(packet);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public int GetCount()
        {
            return _list.Count;
        }

        public SurpriseItemPresentInfoEvent GetTop()
        {
            if (_list.Count > 0)
            {
                return _list[0];
            }
            return null;
        }
    }
}
