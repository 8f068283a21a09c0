/*
 * Reads the file named by filePath and fileName through HttpUtil.LoadFile and returns its content.
 * Result is 1 whether or not the file exists.
 */
using SimpleJSON;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 加载文件
    /// </summary>
    [Controller("/app/FileLoad")]
    public class FileLoad : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string filePath = jsonR["filePath"].Value;
            string fileName = jsonR["fileName"].Value;

            JSONNode json = new JSONObject();


            json["result"] = 1;
            // 文件不存在返回null，存在读取返回
            json["content"] = HttpUtil.LoadFile(filePath, fileName);

            return json;
        }
    }
}
