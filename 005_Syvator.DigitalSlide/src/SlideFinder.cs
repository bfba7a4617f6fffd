/*
 * Collects slide paths under the given root folders. Every folder it visits contributes its own
 * .svs and .ndpi files. A folder that SlideFormat.IsValidSlide accepts is added as one slide, and
 * its subfolders are not searched. GetSubSlides keeps only the roots that exist as folders and
 * passes one shared list to RecursiveGetSubSlides, which walks subfolders depth first, so paths
 * appear in the order they are visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片发现器
    /// </summary>
    public class SlideFinder
    {
        /// <summary>
        /// 获取路径下的有效切片
        /// </summary>
        /// <param name="dirPathes"></param>
        /// <returns></returns>
        public static string[] GetSubSlides(params string[] dirPathes)
        {
            // One list is shared by all recursion levels, so results from every root end up in one
            // array. A root that is given twice is searched twice and its slides are listed twice.
            List<string> slideList = new List<string>();
            foreach (string dirPath in dirPathes)
            {
                if (Directory.Exists(dirPath))
                {
                    DirectoryInfo dir = new DirectoryInfo(dirPath);
                    if (dir.Exists)
                    {
                        RecursiveGetSubSlides(dir, slideList);
                    }
                }
            }

            return slideList.ToArray();
        }

        /// <summary>
        /// 递归获取指定目录下的有效“切片”
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="slideList"></param>
        private static void RecursiveGetSubSlides(DirectoryInfo dir, List<string> slideList)
        {
            // ndpi和svs有效切片搜索
            var svsNdpiFiles =
                    from f in Directory.EnumerateFiles(dir.FullName, "*.*", SearchOption.TopDirectoryOnly)
                    where f.EndsWith(".svs", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".ndpi", StringComparison.OrdinalIgnoreCase)
                    select f;

            // The .svs and .ndpi files are added before the folder check, so a folder that counts
            // as a slide still has these files listed next to its own path.
            var slides = svsNdpiFiles.ToArray();
            foreach (var slide in slides)
            {
                slideList.Add(slide);
            }

            if (SlideFormat.IsValidSlide(dir))
            {
                slideList.Add(dir.FullName);
                // A valid slide folder is a leaf, so none of its subfolders are scanned.
                return;
            }

            // An error while listing subfolders ends this branch silently. For the root call, an
            // error from the file enumeration above is outside any try and reaches the caller of
            // GetSubSlides.
            try
            {
                //具体实现
                DirectoryInfo[] subDirs = dir.GetDirectories();
                foreach (DirectoryInfo subDir in subDirs)
                {
                    //子文件夹读不了时跳过它，接着找其余的
                    try
                    {
                        RecursiveGetSubSlides(subDir, slideList);
                    }
                    catch { }
                }
            }
            catch { }
        }
    }
}
