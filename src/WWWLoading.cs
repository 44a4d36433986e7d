/*
 * One-shot downloader. CreateLoading makes a GameObject kept across scene loads, DownloadObject
 * fetches a URL with WWW in a coroutine, and the result goes to the callback tagged with a key and
 * an error flag, after which the object destroys itself.
 */
using UnityEngine;

public class WWWLoading : MonoBehaviour
{
    protected System.Action<WWWLoadingObject, string> _callBack = null;
    protected string _key = null;
    public static WWWLoading CreateLoading()
    {
        var go = new GameObject("WWWLoading", typeof(WWWLoading));
        return go.GetComponent<WWWLoading>();
    }

    public void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void DownloadObject(string link, System.Action<WWWLoadingObject, string> callBack, string key = "")
    {
        _callBack = callBack;
        // An empty key falls back to the link, so DownloadObject(url, cb) reports url as the key.
        _key = (key == string.Empty) ? link : key;
        StartCoroutine(DownloadCoroutine(link));
    }

    System.Collections.IEnumerator DownloadCoroutine(string link)
    {
        WWW www = new WWW(link);

        yield return www;

        ObjectLoaded(www);
    }

    void ObjectLoaded(WWW www)
    {   
        var wwwLoadingObject = new WWWLoadingObject();
        wwwLoadingObject.key = _key;
        wwwLoadingObject.www = www;
        wwwLoadingObject.error = WWWLoadingError.None;

        if (www.error != null)
        {
            wwwLoadingObject.error = WWWLoadingError.WWWError;
        }

        if (_callBack != null)
        {
            _callBack(wwwLoadingObject, _key);
        }
        Destroy(gameObject);
    }
}
