using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DSCommon;

namespace DSImporter
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：解压幻灯片包（-Source= -Target=）或把幻灯片加入幻灯片库（-Source= [-Category=]）
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ArgumentParser parser = new ArgumentParser(args);

            // The UI culture is set before any form is created, so resources load in the requested
            // language.
            string language = parser.GetLanguage();
            if (!string.IsNullOrEmpty(language))
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

            ImportArgument arg = parser.Parse();

            // 命令行的数据库类型与连接字符串替换配置文件的设置（须在首次使用 SlideManager 之前）
            if (arg.DatabaseType != DbType.Unknown)
                DALFactory.DbType = arg.DatabaseType;
            if (!string.IsNullOrEmpty(arg.ConnectionString))
                DALFactory.ConnectionString = arg.ConnectionString;

            if (arg.Type == ImportType.UnZip)
            {
                // 没有 -Source 时没有要解压的包，以失败退出
                if (arg.SlideUrls.Length > 0)
                    Application.Run(new ImportingForm(arg.SlideUrls[0], arg.DestPath));
            }
            else
                Application.Run(new AddSlideForm(arg));

            // The exit code is ImportResult cast to int. The forms set it to Success only when
            // they finish cleanly, so any other path returns its earlier value.
            return (int)Result.ImportResult;
        }
    }
}
