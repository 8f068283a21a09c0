// The program's start (stand-in of the engine's player): builds scene 0, runs the player loop, reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            SceneTable.Register();
            // --editor: 像在编辑器里那样跑; --editor-api [端口]: 网页积木编辑器的 HTTP 接口
            Host.Editor = Array.IndexOf(args, "--editor") >= 0;
            int api = Array.IndexOf(args, "--editor-api");
            if (api >= 0)
            {
                int port = api + 1 < args.Length && int.TryParse(args[api + 1], out var p) ? p : 0;
                Console.WriteLine("== editor API http://127.0.0.1:" + UblocklyEditor.Http.HttpServer.Start(port).Port + "/app/");
            }
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== scene " + scene.name);
            // --scene <名字>: 从这个场景开始, 不从场景 0 (旧的主题编辑器 ThemeEditor 没有别的场景加载它)
            int scene = Array.IndexOf(args, "--scene");
            Host.LoadScene(scene >= 0 && scene + 1 < args.Length ? Host.Scenes.FindIndex(s => s.Name == args[scene + 1]) : 0);
            var commands = new Commands(Console.Out);
            // 交互时游戏按真实时间跑; 输入被重定向时 (脚本, 测试) 只在命令里前进, 结果可重复.
            if (Console.IsInputRedirected)
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (!commands.Run(line)) break;
                return 0;
            }
            var queue = new BlockingCollection<string>();
            var reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) queue.Add(l); queue.CompleteAdding(); }) { IsBackground = true };
            reader.Start();
            while (!queue.IsCompleted && !Application.quitRequested)
            {
                if (queue.TryTake(out var line, (int)(Time.Step * 1000)))
                {
                    if (!commands.Run(line)) break;
                }
                else Host.Step();
            }
            return 0;
        }
    }
}
