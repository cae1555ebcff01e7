/*
 * Static event hub keyed by strings. Listeners registered under a key are called in registration
 * order when that key is dispatched, and one shared dictionary serves the whole process.
 */
using System;
using System.Collections.Generic;

namespace Monster
{
	public class NewGameEventManager
	{
		protected static Dictionary<string, List<EventListener> > _setListeners = new Dictionary<string, List<EventListener>>();

		public delegate void EventListener(object objList);

		public static void clearAllEvent()
		{
			_setListeners.Clear();
		}

		/// <summary>
		/// An unknown key does nothing. Count is re-read on each pass, so a listener added during
		/// dispatch also runs, and one removed during dispatch shifts the rest down an index.
		/// </summary>
		public static void DispatchEvent(string key, object value = null)
		{
			List<EventListener> list;
			if (_setListeners.TryGetValue(key, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					EventListener l = list[i];
					l(value);
				}
			}
		}

		public static void AddEventListener(string key, EventListener listener)
		{
			if (listener == null)
			{
				throw new NullReferenceException("EventListener cannot be null!");
			}

			List<EventListener> list;
			if (!_setListeners.TryGetValue(key, out list))
			{
				List<EventListener> list2 = new List<EventListener>();
				_setListeners[key] = list2;
				list = list2;
			}
			// Delegate equality stops the same method on the same target from being added twice.
			if (!list.Contains(listener))
			{
				list.Add(listener);
			}
		}

		public static void RemoveEventListner(string key, EventListener listener)
		{
			List<EventListener> list;
			// Removing under an unknown key still creates an empty list for that key.
			if (!_setListeners.TryGetValue(key, out list))
			{
				List<EventListener> list2 = new List<EventListener>();
				_setListeners[key] = list2;
				list = list2;
			}
			if (list.Contains(listener))
			{
				list.Remove(listener);
			}
		}
	}
}
