/*
 * Returns a fresh random GUID string as a new SN; the request body is not read.
 */
using SimpleJSON;
using System;

namespace UblocklyEditor.Http.Controllers
{
    [Controller("/app/GetNewSN")]
    public class GetNewSN : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            JSONNode jsonNode = new JSONObject();
            jsonNode["result"] = 1;
            jsonNode["SN"] = Guid.NewGuid().ToString();
            return jsonNode;
        }
    }
}
