/*
 * Attribute holding the URL path under which a request handler class is registered.
 */
using System;


namespace UblocklyEditor.Http
{
    public class ControllerAttribute : System.Attribute
    {
        /// <summary>
        /// 请求处理器注册url
        /// </summary>
        public string path;

        public ControllerAttribute(string path)
        {
            this.path = path;
        }

    }
}
