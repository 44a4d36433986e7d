/*
 * Wraps a native video player behind static calls. Init builds a single instance, and its
 * constructor creates a hidden GameObject with the bridge component, sends it the key through
 * SendMessage("InitAndroid") and hands it this instance. PlayVideo turns the parameters into a
 * JSON string and passes them through that bridge. Results come back through
 * RaiseVideoStoppedEventEvent, which fires the static VideoPlaybackEvent. Init must run before
 * PlayVideo, or PlayVideo logs an error and does nothing.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace ELVEVIO
{
	public sealed class ELVEVIO_YouTube 
	{
		private static ELVEVIO_YouTube _youtube; 
		
		public ELVEVIO_YouTube(string androidKey)
		{
			// _bridge is static, so only the first construction creates the GameObject and sends
			// the key.
			if(_bridge == null)
			{
				GameObject gObj = new GameObject("ELVEVIOYoutubeBridge");
				_bridge = gObj.AddComponent<ELVEVIO_YouTubeBridge>();
				_bridge.hideFlags = HideFlags.HideInInspector;
				gObj.hideFlags = HideFlags.HideInHierarchy;
				_bridge.SendMessage("InitAndroid", androidKey);
				_bridge.SetParent(this);
			}
		}

		private static ELVEVIO_YouTubeBridge _bridge = null;

		public static event ELVEVIO_VideoStoppedDel VideoPlaybackEvent;
		
		public static bool IsInit() {
			return _youtube != null;
		}
		
		public static void Init()
		{
			Init(string.Empty);
		}
		
		
		public static void Init(string androidDevKey) {
			// An empty key only logs an error, and initialisation still goes ahead.
			if(androidDevKey == string.Empty)
				Debug.LogError("BG_YouTube Service: Cannot pass empty dev key when building for android. Service will not function");

			if(IsInit() == false)
				_youtube = new ELVEVIO_YouTube(androidDevKey);
			
		}

		public static void PlayVideo(string vID) {
			JSONObject vParameters = new JSONObject();
			vParameters.Add ("AutoPlay", true);
			vParameters.Add("AutoClose", true);
			PlayVideo(vID, vParameters);
		}

		public static void PlayVideo(string vID, JSONObject vParameters) {
			if(IsInit() == false)
			{
				Debug.LogError("ELVEVIO_YouTube Cannot play video when ELVEVIO_YouTube Service hasn't been initialised. Call Init()");
				return;
			}
			
			_youtube.SendNativeVideoCall(vID, vParameters);


			// The call is still sent first, and this warning is logged afterwards in the editor or
			// on any platform other than Android and iOS.
			if((Application.platform != RuntimePlatform.Android 
			    && Application.platform != RuntimePlatform.IPhonePlayer) || Application.isEditor)
				Debug.LogWarning("ELVEVIO_YouTube PlayVideo will only work on iOS/Android devices");
		}

		public void RaiseVideoStoppedEventEvent(JSONObject result) {
			// With no subscribers the event is null, so invoking it without this check would
			// throw.
			if(VideoPlaybackEvent != null) {
				VideoPlaybackEvent(result);
			}
		}
		
		~ELVEVIO_YouTube()
		{
			_youtube = null;
			GameObject.Destroy(_bridge.gameObject);
			_bridge = null;
		}
		
		
		public void SendNativeVideoCall(string vId, JSONObject vParameters)
		{
			_bridge.StartPlayingVideo(vId, vParameters.ToString());
		}
	}
}
