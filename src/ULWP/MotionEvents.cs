/*
 * Turns touch messages received under the handler id "WallpaperOnTouchEvent" into MotionEvent
 * objects and raises them through the static OnMotionEvent event. The listener is registered in
 * Start and reads the count, device, action and per-pointer coordinates from the message's
 * parameters.
 */
namespace PelsaLio.ULWP
{
	using System.Collections.Generic;
	using PelsaLio.Common;
	public class MotionEvents : UnityEngine.MonoBehaviour
	{
		public class MotionEvent
		{
			/// <summary>
			/// The action codes carry the same numbers as the action constants of Android's
			/// MotionEvent.
			/// </summary>
			public const int ACTION_BUTTON_PRESS = 11;
			public const int ACTION_BUTTON_RELEASE = 12;
			public const int ACTION_HOVER_ENTER = 9;
			public const int ACTION_HOVER_EXIT = 10;
			public const int ACTION_HOVER_MOVE = 7;
			public const int ACTION_OUTSIDE = 4;
			public const int ACTION_POINTER_DOWN = 5;
			public const int ACTION_POINTER_UP = 6;
			public const int ACTION_SCROLL = 8;
			public const int ACTION_UP = 1;
			public const int ACTION_DOWN = 0;
			public const int ACTION_MOVE = 2;
			public const int ACTION_CANCEL = 3;
			public int PointerCount;
			public int DeviceId;
			public int Action;
			public float[] Xarr;
			public float[] Yarr;

			/// <summary>
			/// Coordinate of the first pointer, at index 0.
			/// </summary>
			public float X {
				get {
					return Xarr[0];
				}
			}

			/// <summary>
			/// The argument is an array index, valid from 0 to PointerCount - 1.
			/// </summary>
			public float getX(int pointerId) {
				return Xarr[pointerId];
			}

			public float Y {
				get {
					return Yarr[0];
				}
			}

			public float getY(int pointerId) {
				return Yarr[pointerId];
			}
		}

		public delegate void OnMotionEventCallback(MotionEvent motionEvent);
		public static event OnMotionEventCallback OnMotionEvent;
		
		void Start () {
			EventsProxy.RegisterListener("WallpaperOnTouchEvent", onMessageReceived);
		}

		protected void onMessageReceived(EventsProxyMessage message, EventsProxy.IEventsSender sender) {
			// With no subscribers, the message is not parsed at all.
			if (OnMotionEvent == null)
				return;
			Dictionary<string, string> parameters = message.GetDataParameters ();
			MotionEvent ev = new MotionEvent ();
			// A missing parameter key throws KeyNotFoundException, and a non-numeric value throws
			// FormatException. Either way, no event is raised.
			ev.PointerCount = int.Parse (parameters ["PointerCount"]);
			ev.DeviceId = int.Parse (parameters ["DeviceId"]);
			ev.Action = int.Parse (parameters ["Action"]);
			ev.Xarr = new float[ev.PointerCount];
			ev.Yarr = new float[ev.PointerCount];
			// With PointerCount 2, the keys read are "X.0", "Y.0", "X.1" and "Y.1".
			for (int i = 0; i < ev.PointerCount; i++) {
				// The Java side writes "." as the decimal separator, whatever the device's culture.
				ev.Xarr [i] = float.Parse (parameters ["X."+i], System.Globalization.CultureInfo.InvariantCulture);
				ev.Yarr [i] = float.Parse (parameters ["Y."+i], System.Globalization.CultureInfo.InvariantCulture);
			}
			OnMotionEvent (ev);		
		}


	}
}
