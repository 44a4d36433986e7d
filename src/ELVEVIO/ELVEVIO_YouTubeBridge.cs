/*
 * Starts videos in a native Android player through a Java class and passes stop results back to
 * the game. InitAndroid must run before any play call, because it creates the Java class handle
 * that PlayVideoAndroid uses. VideoStoppedPlaying receives a JSON string, parses it and forwards
 * it to the parent set by SetParent.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace ELVEVIO
{
    public class ELVEVIO_YouTubeBridge : MonoBehaviour
    {
        private ELVEVIO_YouTube _parent;
        private bool _androidInit;
        private AndroidJavaClass _unityInterface;

        public void InitAndroid(string androidKey)
        {
            // The flag makes repeated calls do nothing, so the Java Init runs once.
            if (!_androidInit)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                _unityInterface = new AndroidJavaClass("com.freshlybaked.UnityNativeYoutube.UnityInterface");
                _unityInterface.CallStatic("Init", activity, androidKey);
                _androidInit = true;
            }
        }

        public void PlayVideoAndroid(string vId, string args)
        {
            // Before InitAndroid has run, _unityInterface is still null and this call throws.
            _unityInterface.CallStatic("PlayVideo", vId, args);
        }

        private void Start()
        {
            // Keeps this object across scene loads, so stop results can still reach it.
            DontDestroyOnLoad(gameObject);
        }

        public void SetParent(ELVEVIO_YouTube parent)
        {
            if (parent != null)
            {
                _parent = parent;
            }
            else
            {
                Debug.LogError("Cannot set parent of YouTube Bridge which is null");
            }
        }

        private void VideoStoppedPlaying(string result)
        {
            if (_parent != null)
            {
                _parent.RaiseVideoStoppedEventEvent(JSONObject.Parse(result));
            }
            else
            {
                Debug.LogWarning("Cannot raise Video Stopped Event because the parent ELVEVIO_YouTube is null");
            }
        }

        public void StartPlayingVideo(string vId, string args)
        {
            PlayVideoAndroid(vId, args);
        }
    }
}
