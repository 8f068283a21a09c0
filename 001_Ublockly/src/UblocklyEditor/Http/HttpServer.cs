using System;
using System.Net;
using System.Threading;
using UblocklyEditor.Interactive;
using UnityEngine;

namespace UblocklyEditor.Http
{
    /// <summary>
    /// 网页积木编辑器的HTTP接口: 在127.0.0.1上监听, 每个请求交给ControllerManager, 由控制器把回复写回请求
    /// </summary>
    public class HttpServer
    {
        public const int DefaultPort = 8766;

        HttpListener listener;

        public int Port { get; private set; }

        /// <summary>
        /// 端口: 给定的; 否则取设置UBLOCKLY_EDITOR_PORT; 否则DefaultPort
        /// </summary>
        public static HttpServer Start(int port = 0)
        {
            // TryParse sets port to 0 when the variable is missing or not a number, and the next
            // line then replaces it with DefaultPort.
            if (port <= 0 && !int.TryParse(Environment.GetEnvironmentVariable("UBLOCKLY_EDITOR_PORT"), out port))
            {
                port = DefaultPort;
            }
            HttpServer server = new HttpServer();
            server.Port = port;
            server.listener = new HttpListener();
            server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.listener.Start();
            // As a background thread it does not keep the process alive while it blocks in
            // GetContext.
            new Thread(server.Listen) { IsBackground = true, Name = "UblocklyEditor.Http" }.Start();
            return server;
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    if (!ControllerManager.Instance.Handle(context.Request.Url.AbsolutePath, context))
                    {
                        context.Response.StatusCode = 404;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        public void Stop()
        {
            listener.Close();
        }
    }
}
