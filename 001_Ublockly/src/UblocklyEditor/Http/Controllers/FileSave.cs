/*
 * Writes the request's content to the file named by filePath and fileName through
 * HttpUtil.SaveFile and answers result 1. No other result code exists, so a failure can only
 * surface as an exception from SaveFile.
 */
using SimpleJSON;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 文件保存
    /// </summary>
    [Controller("/app/FileSave")]
    public class FileSave : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string filePath = jsonR["filePath"].Value;
            string fileName = jsonR["fileName"].Value;
            string content = jsonR["content"].Value;

            HttpUtil.SaveFile(filePath, fileName, content);

            string resultStr = "{\"result\":1}";
            JSONNode resultJson = JSON.Parse(resultStr);
            return resultJson;
        }
    }
}
