/*
 * Serves the block definition script. Each request rebuilds it with BlockToJavascript.ToJS, so
 * block definition changes appear on the next load, and the script is sent as
 * application/javascript.
 */
using System.Net;
using SimpleJSON;
using UblocklyEditor;
using UblocklyEditor.Http;
using UblocklyEditor.Http.Controllers;

namespace Ublockly.Http.Controllers
{
    /// <summary>
    /// 生成Javascript代码，连同块定义代码和通用定义代码，返回前端界面进行块定义的初始化。
    /// </summary>
    [Controller("/app/BlocklyBlocks")]
    public class BlocklyBlocks : HttpController
    {
        public void DoRequest(HttpListenerContext context, string filename)
        {   
            var retStr = BlockToJavascript.ToJS();
            var response = context.Response;
            HttpUtil.SendString(response, retStr.ToString(), "application/javascript");

        }
    }
}
