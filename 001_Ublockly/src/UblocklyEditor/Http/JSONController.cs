using SimpleJSON;
using System.Net;
using UblocklyEditor.Http.Controllers;

namespace UblocklyEditor.Http
{
    /// <summary>
    /// 请求处理基类
    /// </summary>
    public abstract class JSONController : HttpController
    {
        /// <summary>
        /// 处理请求 处理返回以json形式返回数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="requestBaseUrl">url path</param>
        public void DoRequest(HttpListenerContext context, string requestBaseUrl)
        {
            string postString = HttpUtil.GetString(context);

            JSONNode postNode = JSON.Parse(postString);

            // Derived classes implement the JSONNode overload. This one reads the body, calls it
            // and writes the reply.
            JSONNode returnNode = DoRequest(postNode, requestBaseUrl);

            HttpListenerResponse response = context.Response;

            // A null result is sent as the literal text "null", still with the JSON content type.
            HttpUtil.SendString(response, returnNode != null ? returnNode.ToString() : "null", "application/json");
        }

        /// <summary>
        /// 处理请求 返回要返回的结果
        /// </summary>
        /// <param name="data">json数据的post数据</param>
        /// <param name="url">完整的url</param>
        /// <returns>JSON类型数据</returns>
        public abstract JSONNode DoRequest(JSONNode data, string url);


    }
}
