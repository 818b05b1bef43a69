/*
 * Receives setting changes through the events proxy under the handler id "ulwp.settings" and
 * dispatches them by key. Registration happens in Awake, then Start asks the other side to list
 * the settings. Each "onSettingChange" message carries "key" and "value" parameters. The value
 * first goes to the listeners registered for that key, then to the global OnSettingChange event.
 */
namespace PelsaLio.ULWP.Settings
{
	using System.Collections.Generic;
	using PelsaLio.Common;
	using UnityEngine;

	public class Settings : MonoBehaviour {
		public delegate void OnSettingChangeCallback(string key, string value);
		public static event OnSettingChangeCallback OnSettingChange;
		
		protected const string EVENTS_PROXY_HANDLER_ID = "ulwp.settings";
		
		protected static Dictionary<string, OnSettingChangeCallback> onSettingChangeListeners = new Dictionary<string, OnSettingChangeCallback>(); 

		/// <summary>
		/// Fetches the shared sender for this handler id from EventsProxy on every access.
		/// </summary>
		protected EventsProxy.IEventsSender eventsSender {
			get {
				return EventsProxy.GetSender(EVENTS_PROXY_HANDLER_ID);
			}
		}

		protected void Awake() {
			// Registers in Awake, before Start sends the request, so any changes sent in reply
			// have a listener to reach.
			EventsProxy.RegisterListener(EVENTS_PROXY_HANDLER_ID, OnEventListener);
		}

		void Start () {
			eventsSender.Send("listSettings", string.Empty);
		}

		public void OnEventListener(EventsProxyMessage message, EventsProxy.IEventsSender sender) {
			// Any other message id is ignored.
			if (message.GetMessageId().Equals("onSettingChange")) {
				Dictionary<string,string> parameters = message.GetDataParameters();
				// A message without "key" or "value" throws KeyNotFoundException here, before any
				// listener runs.
				string key = parameters["key"];
				string value = parameters["value"];
				if (onSettingChangeListeners.ContainsKey(key))
					onSettingChangeListeners[key](key, value);
				if (OnSettingChange != null)
					OnSettingChange(key, value);
			}
		}

		/// <summary>
		/// More callbacks for the same key are combined and run in registration order.
		/// </summary>
		public static void RegisterListener(string key, OnSettingChangeCallback callback) {
			if (!onSettingChangeListeners.ContainsKey(key)) {
				onSettingChangeListeners[key] = callback;
			} else {
				onSettingChangeListeners[key] += callback;
			}
		}

		public static void UnregisterListener(string key, OnSettingChangeCallback callback) {
			if (onSettingChangeListeners.ContainsKey(key)) {
				onSettingChangeListeners[key] -= callback;
				// Once the last callback is removed, the delegate is null, so the key is removed
				// rather than kept with a null entry.
				if (onSettingChangeListeners[key] == null)
					onSettingChangeListeners.Remove(key);
			}
		}

		/// <summary>
		/// Clears the static registry, so every SettingController has to register again.
		/// </summary>
		void OnDestroy() {
			OnSettingChange = null;
			onSettingChangeListeners.Clear();
		}
	}
}
