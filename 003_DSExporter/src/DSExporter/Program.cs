/*
 * Entry point of the exporter. It parses the command line, applies an optional UI culture, loads
 * the saved ExportTask and overwrites its fields with the parsed arguments. It then picks the
 * first wizard page: the direct export-to-ROI page when the task asks for it, otherwise the
 * format-selection page. After the wizard has run modally, it saves the task back, clears the temp
 * folder and returns the numeric value of ExportResult.Result as the exit code.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DSCommon;
using DSExporter.Forms;

namespace DSExporter
{
    static class Program
    {
        /// <summary>
        /// 导出向导入口,返回导出结果
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            ArgumentParser parser = new ArgumentParser(args);
            string language = parser.GetLanguage();
            if (!string.IsNullOrEmpty(language))
            {
                // Set before any form is created, so resources load in the requested language.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }

            ExportTask task = ExportTask.Deserialize();
            task.SourcePathes = parser.GetSlideUrls();
            task.ExportRegion = parser.GetRegion();
            int objective = parser.GetScanObjective();
            // A zero or negative objective means none was given and is stored as null.
            task.ExportObjective = objective > 0 ? objective : (int?)null;
            task.SourceImageID = parser.GetSourceImageId();
            task.TierIndex = parser.TierIndex();
            task.Target = parser.GetTarget();
            task.TargetImageId = parser.GetTargetImageId();
            task.DecryptPassword = parser.GetPassword();
            task.ShowROI = parser.HasROI();
            task.ShowExportROIImage = parser.ShowROIImage();
            task.ExportNewSlideOnly = parser.ExportNewSlideOnly();
            task.ShowExportStatus = parser.ShowExportStatus();
            task.ExportLabel = parser.ExportLabel();
            task.ExportMacro = parser.ExportMacro();
            // The app temp folder is created before any page runs and cleared after the wizard
            // closes.
            CommonPath.CreateAppTempPath();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UserControlBase firstPage;
            if (task.IsDirectExportSlideToROI)
            {
                string original = new TargetSlideInfo(task.Target).OriginalSlideUrl;
                if (File.Exists(original) && File.Exists(Path.Combine(Path.GetDirectoryName(original), "info.ini")))
                {
                    //文件夹切片按文件夹读：按其数据文件读会在源切片里建.dsmeta
                    original = Path.GetDirectoryName(original);
                }
                // Reads the slide info before the wizard opens, so the first page can use
                // task.SingleDSInfo.
                task.SingleDSInfo = SlideReader.Read(original, task.SourceImageID);
                firstPage = new UcExportNewSlideToROI(task);
            }
            else
            {
                firstPage = new UcSelectExportFormat(task);
            }
            Application.Run(new FrmWizard(firstPage));

            // Saved after Application.Run returns, so settings changed in the wizard carry over to
            // the next run.
            task.Serialize();
            CommonPath.ClearAppTempPath();
            return (int)ExportResult.Result;
        }
    }
}
