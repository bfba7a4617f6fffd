// 切片服务替身（stubs/SlideService）的入口：读取设置（App.config的Port、SlideFolder，命令行 --port、--slides 可覆盖），
// 在127.0.0.1上启动SlideServer，就绪时在标准输出打印 "listening"，之后一直运行直到进程结束。
using System;
using System.Configuration;
using System.Threading;

namespace SlideServiceStub
{
    /// <summary>
    /// 切片服务替身的入口
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string port = ConfigurationManager.AppSettings["Port"];
            string folder = ConfigurationManager.AppSettings["SlideFolder"];
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = args[i + 1];
                }
                else if (args[i] == "--slides")
                {
                    folder = args[i + 1];
                }
                else
                {
                    Console.Error.WriteLine("usage: mono SlideService.exe [--port <port>] [--slides <slide folder>]");
                    return 2;
                }
            }

            SlideServer server = new SlideServer(folder, int.Parse(port));
            server.Start();
            Console.WriteLine("listening on http://127.0.0.1:{0}/ slides {1}", server.Port, folder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
