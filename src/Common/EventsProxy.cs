/*
 * Carries typed messages between this code and a Java class: outgoing messages are serialized and
 * passed to that class's static receive method, and incoming text is parsed and handed to
 * listeners. Messages are routed by a handler id. Each id can have one cached sender, which stamps
 * that id on every message it sends, and one combined listener delegate. All registries are static
 * and shared by every instance of the component. Any instance being destroyed clears them, so
 * listeners must register again afterwards.
 */
namespace PelsaLio.Common
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class EventsProxy : MonoBehaviour
	{
		/// <summary>
		/// The sender argument is null when the global OnEventReceive event is raised. For a
		/// per-handler listener it is the cached sender for the message's handler id.
		/// </summary>
		public delegate void OnEventListener(EventsProxyMessage message, IEventsSender sender);

		/// <summary>
		/// Raised for every incoming message, whatever its handler id, before the handler-specific
		/// listener is called.
		/// </summary>
		public static event OnEventListener OnEventReceive;

		/// <summary>
		/// One sender per handler id, created on first request by GetSender and reused afterwards.
		/// </summary>
		private static Dictionary<string, IEventsSender> senders = new Dictionary<string, IEventsSender>();
		
		/// <summary>
		/// Per handler id, a multicast delegate that combines every listener registered under it.
		/// </summary>
		private static Dictionary<string, OnEventListener> listeners = new Dictionary<string, OnEventListener>();

		/// <summary>
		/// Each Send overload builds a message with this sender's handler id and the given message
		/// id, fills the data and its type tag through the matching SetData call, then passes it to
		/// the static EventsProxy.Send.
		/// </summary>
		private class EventsSender : IEventsSender
		{
			private string handlerId;

			public EventsSender(string handlerId)
			{
				this.handlerId = handlerId;
			}

			protected EventsProxyMessage createMessage(string messageId)
			{
				return new EventsProxyMessage(handlerId, messageId);
			}

			public void Send(string messageId, string value)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetData(value);
				EventsProxy.Send(message);
			}

			public void Send(string messageId, string[] values)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetData(values);
				EventsProxy.Send(message);
			}
			
			public void Send(string messageId, int value)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetData(value);
				EventsProxy.Send(message);
			}
			
			public void Send(string messageId, long value)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetData(value);
				EventsProxy.Send(message);
			}
			
			public void Send(string messageId, float value)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetData(value);
				EventsProxy.Send(message);
			}
			
			public void Send(string messageId, bool value)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetData(value);
				EventsProxy.Send(message);
			}
			
			public void SendParameters(string messageId, string[] values)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetDataParameters(values);
				EventsProxy.Send(message);
			}

			public void Send(string messageId, Dictionary<string,string> parameters)
			{
				EventsProxyMessage message = createMessage(messageId);
				message.SetDataParameters(parameters);
				EventsProxy.Send(message);
			}

		}

		public interface IEventsSender
		{
			void Send(string messageId, string value);
			void Send(string messageId, string[] values);
			void Send(string messageId, int value);
			void Send(string messageId, long value);
			void Send(string messageId, float value);
			void Send(string messageId, bool value);
			void SendParameters(string messageId, string[] values);
			void Send(string messageId, Dictionary<string,string> parameters);
		}

		/// <summary>
		/// Constructs a Java object of the named class on every call, then invokes that class's
		/// static receive method with the serialized text.
		/// </summary>
		public static void Send(EventsProxyMessage message)
		{
			AndroidJavaObject obj = new AndroidJavaObject("com.pelsalio.unity.eventsproxy.EventsProxy");
			obj.CallStatic("receive", message.Serialize());
		}

		/// <summary>
		/// Deserializes the text, raises the global event, then calls the listener registered for
		/// the message's handler id, if any. Badly formed text throws from Deserialize before any
		/// listener runs.
		/// </summary>
		public void Receive(string messageText)
		{
			EventsProxyMessage message = EventsProxyMessage.Deserialize(messageText);
			if (OnEventReceive != null)
				OnEventReceive(message, null);
			if (listeners.ContainsKey(message.GetHandlerId())) {
				// Passes the cached sender for the same handler id, creating it if needed, so a
				// listener can reply on the channel it was called on.
				listeners[message.GetHandlerId()](message, GetSender(message.GetHandlerId()));
			}
		}

		/// <summary>
		/// The dictionaries and the event are static, so this clears registrations made by every
		/// component.
		/// </summary>
		void OnDestroy()
		{
			senders.Clear();
			listeners.Clear();
			OnEventReceive = null;
		}

		/// <summary>
		/// Repeated calls with the same id return the same instance.
		/// </summary>
		public static IEventsSender GetSender(string handlerId)
		{
			if (!senders.ContainsKey(handlerId))
				senders[handlerId] = new EventsSender(handlerId);
			return senders[handlerId];
		}

		/// <summary>
		/// A second listener for the same id is added to the existing delegate, not swapped in.
		/// Both run, in the order they were registered.
		/// </summary>
		public static void RegisterListener(string handlerId, OnEventListener listener)
		{
			if (!listeners.ContainsKey(handlerId))
				listeners[handlerId] = listener;
			else
				listeners[handlerId] += listener;
		}

		/// <summary>
		/// Drops every listener for the handler id at once. An unknown id is ignored.
		/// </summary>
		public static void UnregisterListeners(string handlerId)
		{
			listeners.Remove(handlerId);
		}

		public static void UnregisterListener(string handlerId, OnEventListener listener)
		{
			if (listeners.ContainsKey(handlerId)) {
				listeners[handlerId] -= listener;
				// Removing the last listener leaves null, which Receive would call.
				if (listeners[handlerId] == null)
					listeners.Remove(handlerId);
			}
		}
	}
}
