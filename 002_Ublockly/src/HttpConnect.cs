/*
 * Sends one GET or POST request with UnityWebRequest, parses the body through
 * HttpAysResult.ResultAnalysis and passes the result to the callback. Login state is shared
 * through the static header field, which carries a stored Set-Cookie value on later requests from
 * every instance. The instance fields keep the latest request so a failed attempt can be sent
 * again, and ActionOver is raised before the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
public class HttpConnect
{
    /// <summary>
    /// Each PostConnect and GetConnect call overwrites this, and the coroutine invokes whatever it
    /// holds when the response arrives.
    /// </summary>
    public Callback HttpCallback;
    /// <summary>
    /// Only PostRequset writes this value, so a GET response never changes the stored cookie.
    /// </summary>
    public static string header;
    public event OnConnectOver ActionOver;
    private string url;
    private string post;
    private Callback callback;
    private AnalysisType type;
    public HttpConnect()
    {
        
    }

    public void PostConnect(string url, string post, Callback callback,AnalysisType type = AnalysisType.Default)
    {
        this.url = url;
        this.post = post;
        this.callback = callback;
        this.type = type;
        Debug.Log(url);
        Debug.Log(post);
        HttpCallback = callback;
        // HttpConnect is not a MonoBehaviour, so the singleton runs the coroutine, and the request
        // depends on that object staying active.
        MonoSingleton<HttpRequset>.Instance.StartCoroutine(PostRequset(url, post, type));       
    }

    public void GetConnect(string url, Callback callback, AnalysisType type = AnalysisType.Default)
    {
        this.url = url;
        this.callback = callback;
        this.type = type;
        Debug.Log(url);
        HttpCallback = callback;
        MonoSingleton<HttpRequset>.Instance.StartCoroutine(GetRequset(url, type));
    }

   IEnumerator PostRequset(string url, string post,AnalysisType type)
    {
        UnityWebRequest www = new UnityWebRequest(url, "POST");
        // The post string goes out as raw UTF-8 bytes under a JSON content type, so callers pass
        // JSON text.
        www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(post));
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json;charset=utf-8");

        if (header != null)
        {
           www.SetRequestHeader("Cookie", header);
        }

        // Any transport or HTTP error restarts the same request a second later, with no limit,
        // so the callback fires only after a success.
        yield return www.SendWebRequest();
        //统一处理错误消息
        if(www.error != null)
        {
            Debug.Log("WwwError:" + www.error);
            yield return new WaitForSeconds(1f);
            // The retry reads the instance fields, not the coroutine's parameters, so a newer call
            // on the same instance changes what gets resent.
            PostConnect(this.url, this.post, callback,this.type);
            yield break;
        }
        // Parsing runs before the cookie is read, so if it throws, no cookie is stored and neither
        // ActionOver nor the callback runs.
        ResultBase resultBase = HttpAysResult.ResultAnalysis(www.downloadHandler.text, type);
        if (www.GetResponseHeaders() != null)
        {
            foreach (KeyValuePair<string, string> item in www.GetResponseHeaders())
            {
                // The key match is exact and case-sensitive, and only the first Set-Cookie entry
                // found is kept.
                if (item.Key == "Set-Cookie")
                {
                    header = item.Value;
                    break;
                }
            }
        }
        ActionOver?.Invoke(this);
        HttpCallback?.Invoke(resultBase);
    }

    IEnumerator GetRequset(string url,AnalysisType type)
    {
        UnityWebRequest www = new UnityWebRequest(url, "GET");
        www.downloadHandler = new DownloadHandlerBuffer();
        // The JSON content type is sent even though GET attaches no body.
        www.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        if (header != null)
        {
            www.SetRequestHeader("Cookie", header);
        }
        yield return www.SendWebRequest();
        //统一处理错误消息
        if(www.error != null)
        {
            Debug.Log("WwwError:" + url + www.error);
            yield return new WaitForSeconds(1f);
            GetConnect(this.url, callback, this.type);
            yield break;
        }
        Debug.Log("success"+url);
        ResultBase resultBase = HttpAysResult.ResultAnalysis(www.downloadHandler.text,type);
        ActionOver?.Invoke(this);
        HttpCallback?.Invoke(resultBase);
    }
}
