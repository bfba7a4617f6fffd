/*
 * Packs slide folders into .ds zip archives and unpacks them, either synchronously through static
 * methods or asynchronously through instance methods that report progress and completion through
 * events. The static path walks the folder tree itself, while the async paths take the entries
 * from a Slide's SlideDirs and SlideFiles lists. Each async job is keyed by a caller-supplied
 * taskId in m_userStateToLifetime. Starting a job adds its AsyncOperation, CancelAsync removes it,
 * and the worker checks that the key is still there after every chunk; the worker's finally block
 * then removes the key and posts completion. Progress and completion are posted through the
 * AsyncOperation and raised by the On* methods. Extraction sends every entry name through
 * GetEntryPath, which rejects paths that land outside the destination folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;


namespace Syvator.DigitalSlide
{
	/// <summary>
	/// 用于压缩和解压一方数字切片
	/// </summary>
	public class SlideZip
	{
		/// <summary>
		/// Slide relative paths have their backslashes replaced with this character before they
		/// become entry names.
		/// </summary>
		private const char PATH_SEPARATOR = '/'; //nunit下别的斜杠不能识别
		/// <summary>
		/// Extension, without the dot, given to an archive when the caller supplies no file name or
		/// only a folder.
		/// </summary>
		private const string EXTENSION = "ds";

		#region 事件触发

		/// <summary>
		/// ZipCompleted and UnZipCompleted carry the error, the cancelled flag and the taskId, and
		/// ZipCompleted also carries the archive path. All four are raised through the
		/// AsyncOperation's context, not called directly from the worker thread.
		/// </summary>
		public event EventHandler<ZipAsyncCompletedEventArgs> ZipCompleted;
		public event EventHandler<ZipProgressChangedEventArgs> ZipProgressChanged;
		public event EventHandler<ZipAsyncCompletedEventArgs> UnZipCompleted;
		public event EventHandler<ZipProgressChangedEventArgs> UnZipProgressChanged;
		
		/// <summary>
		/// 压缩完成函数指针
		/// </summary>
		protected SendOrPostCallback OnZipCompletedDelegate;
		/// <summary>
		/// 压缩进度变换函数指针
		/// </summary>
		protected SendOrPostCallback OnZipProgressChangedDelegate;
		/// <summary>
		/// 解压完成函数指针
		/// </summary>
		protected SendOrPostCallback OnUnZipCompletedDelegate;
		/// <summary>
		/// 解压进度变化函数指针
		/// </summary>
		protected SendOrPostCallback OnUnZipProgressChangedDelegate;
		#endregion

		/// <summary>
		/// Chunk size for every copy loop; the zip-side loops also use it to decide when a file has
		/// been fully read.
		/// </summary>
		private static readonly int BUFFER_SIZE = 4096;

		/// <summary>
		/// Shared by the static and the instance methods. The static constructor creates it, and
		/// each instance constructor replaces it with a new factory.
		/// </summary>
		static ZipEntryFactory m_ZipEntryFac = null; // 生成zip条目的工厂类
		/// <summary>
		/// Maps taskId to its AsyncOperation for jobs that are running. A missing key is the
		/// cancellation signal, and workers on other threads touch it, so each access locks
		/// SyncRoot.
		/// </summary>
		private HybridDictionary m_userStateToLifetime = new HybridDictionary();

		static SlideZip()
		{
			m_ZipEntryFac = new ZipEntryFactory();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public SlideZip()
		{
			// The async workers post these callbacks, so they must be set before any async method
			// is called.
			InitDelegates();
			m_ZipEntryFac = new ZipEntryFactory();
		}

		/// <summary>
		/// 判断当前是否正在压缩，解压   
		/// </summary>
		public bool IsBusy
		{
			// CancelAsync removes the key right away, so this can read false while a cancelled
			// worker is still closing its streams.
			get { return m_userStateToLifetime.Count > 0;}
		}

        /// <summary>
        /// Compresses one slide folder synchronously, with the folder's own name as the root entry
        /// of the archive.
        /// </summary>
        public static void ZipSlide(string slidePath, string zipFilePath)
        {
            string slideZipFilePath = zipFilePath;
            if(string.IsNullOrEmpty(slidePath))
            {
                throw new ArgumentNullException("slidePath");
            }
            // Only an existing folder is accepted; a missing one raises SlideNotFoundException
            // before any file is created.
            DirectoryInfo diSlide = new DirectoryInfo(slidePath);
            if(!diSlide.Exists)
            {
                throw new SlideNotFoundException();
            }
            if(string.IsNullOrEmpty(slideZipFilePath))
            {
                // Example: slidePath D:\s\A becomes D:\s\A.ds, placed next to the folder.
                slideZipFilePath = Path.ChangeExtension(slidePath, EXTENSION);
            }
            else if(Directory.Exists(zipFilePath))
            {//windows文件夹不能以ds为扩展名
                // Example: an existing folder D:\out and slide folder A give D:\out\A.ds. Any
                // other non-empty value is used as the archive file path as given.
                slideZipFilePath = Path.Combine(zipFilePath, diSlide.Name + "." + EXTENSION);
            }
            // File.Create truncates any existing file at that path.
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(slideZipFilePath)))
            {
                // Level 6 on SharpZipLib's 0 to 9 deflate scale; every writer here uses it.
                zipStream.SetLevel(6);
                CompressDirRecursive(slidePath, diSlide.Name, zipStream);                
                // Finish writes the zip central directory, which readers need in order to list the
                // entries.
                zipStream.Finish();
                zipStream.Close();
            }
        }

        /// <summary>
        /// Packs several slide folders into one archive, each under its own folder name. Unlike
        /// ZipSlide, no name is derived, so zipFilePath must be a file path. An empty array gives
        /// an archive with no entries.
        /// </summary>
        public static void ZipSlides(string[] slidePathes, string zipFilePath)
        {
            if (slidePathes == null)
            {
                throw new ArgumentNullException("slidePathes");
            }
            if (string.IsNullOrEmpty(zipFilePath))
            {
                throw new ArgumentException("File path error", "zipFilePath");
            }
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFilePath)))
            {
                zipStream.SetLevel(6);
                foreach (string slidePath in slidePathes)
                {
                    DirectoryInfo di = new DirectoryInfo(slidePath);
                    CompressDirRecursive(slidePath, di.Name, zipStream);
                }
                zipStream.Finish();
                zipStream.Close();
            }
        }

        /// <summary>
        /// 递归压缩文件夹  
        /// </summary>
        /// <param name="dirName">要压缩的文件夹名</param>
        /// <param name="relativeDirName">要压缩的文件夹的相对名字</param>
        /// <param name="zipStream">压缩后的文件流</param>
        private static void CompressDirRecursive(string dirName, string relativeDirName, ZipOutputStream zipStream)
        {
            // Writes the entry for this folder, then every file directly inside it, then recurses
            // into subfolders, so a parent always comes before its children. Example: A holding
            // x.dat and subfolder L0 with y.dat gives A, A/x.dat, A/L0, A/L0/y.dat.
            DirectoryInfo di = new DirectoryInfo(dirName);

            ZipEntry dirEntry = m_ZipEntryFac.MakeDirectoryEntry(relativeDirName);
            // Entries are stamped with last-access time, and UnZipSlide restores folders'
            // last-access time from this value.
            dirEntry.DateTime = di.LastAccessTime;
            zipStream.PutNextEntry(dirEntry);

            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo fileInDir in fi)
            {
                string relativeFileName = relativeDirName + PATH_SEPARATOR + fileInDir.Name;
                AddZipFile(fileInDir, relativeFileName, zipStream);
            }

            DirectoryInfo[] dirSubs = di.GetDirectories();
            foreach (DirectoryInfo dirSub in dirSubs)
            {
                CompressDirRecursive(dirSub.FullName, relativeDirName + PATH_SEPARATOR + dirSub.Name, zipStream);
            }
        }

        /// <summary>
        /// 添加压缩的文件
        /// </summary>
        /// <param name="fi">文件的FileInfo对象</param>
        /// <param name="relativeName">把文件压缩后文件的相对路径</param>
        /// <param name="zipStream">把文件添加到的stream</param>
        private static void AddZipFile(FileInfo fi, string relativeName, ZipOutputStream zipStream)
        {
            // Stores one file under relativeName, with the size declared from FileInfo before any
            // bytes are read.
            ZipEntry entry = m_ZipEntryFac.MakeFileEntry(relativeName);
            entry.DateTime = fi.LastAccessTime;
            entry.Size = fi.Length;
            zipStream.PutNextEntry(entry);

            long currentCount = 0;
            byte[] buffer = new byte[BUFFER_SIZE];

            using (FileStream fs = File.OpenRead(fi.FullName))
            {
                int readSize;
                // The loop stops at the first read that returns less than BUFFER_SIZE. A
                // 10000-byte file reads 4096, 4096 and 1808 bytes, then stops; a file of exactly
                // 8192 bytes takes a third read that returns 0 and writes nothing.
                do
                {
                    readSize = fs.Read(buffer, 0, buffer.Length);
                    zipStream.Write(buffer, 0, readSize);
                    currentCount += readSize;
                } while (readSize == BUFFER_SIZE); // 读完
            }
        }//AddZipFile

        /// <summary>
        /// 解压数字切片
        /// </summary>
        /// <param name="slideZipPath">数字切片压缩文件路径</param>
        /// <param name="destDir">解压到的文件夹</param>
        public static void UnZipSlide(string slideZipPath, string destDir)
        {
            // Extracts synchronously. When destDir is empty the archive's own folder is used, so
            // D:\s\A.ds recreates A\ under D:\s.
            FileInfo fi = new FileInfo(slideZipPath);
            if(!fi.Exists)
            {
                throw new System.IO.FileNotFoundException("Zip slide not found");
            }

            if(string.IsNullOrEmpty(destDir))
            {
                destDir = fi.DirectoryName;
            }
            using(ZipInputStream zipStream = new ZipInputStream(File.OpenRead(slideZipPath)))
            {                
                ZipEntry entry = null;
                // Entries are processed in archive order, and a file entry creates its own parent
                // folders, so it does not depend on a folder entry coming first.
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    string entryPath = GetEntryPath(destDir, entry.Name);
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(entryPath);
                        // Restores the folder time that the compressing code stored from
                        // last-access time.
                        Directory.SetLastAccessTime(entryPath, entry.DateTime);
                    }
                    else if (entry.IsFile)
                    {
                        byte[] data = new byte[BUFFER_SIZE];
                        Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                        using (FileStream fileStream = File.Create(entryPath))
                        {
                            int readSize;
                            // Read returns 0 at the end of the current entry, so this loop copies
                            // exactly one entry's data.
                            while ((readSize = zipStream.Read(data, 0, data.Length)) > 0)
                            {
                                fileStream.Write(data, 0, readSize);
                            }
                        }
                    }
                }//while
                zipStream.Close();
            }
        }

        /// <summary>
        /// 生成压缩条目在解压文件夹中的完整路径,条目必须位于该文件夹之内
        /// </summary>
        /// <param name="destDir">解压到的文件夹</param>
        /// <param name="entryName">压缩条目名</param>
        /// <returns>条目的完整路径</returns>
        private static string GetEntryPath(string destDir, string entryName)
        {
            // Normalizes destDir to an absolute path without a trailing separator, so the checks
            // below do not depend on how the caller wrote it.
            string baseDir = Path.GetFullPath(destDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The added separator keeps entryName relative to baseDir, and GetFullPath collapses
            // ".." segments. Example: base C:\out and "A/L0/0.dat" give C:\out\A\L0\0.dat, while
            // "../x.dat" gives C:\x.dat, which is rejected below.
            string fullPath = Path.GetFullPath(Path.Combine(baseDir + Path.DirectorySeparatorChar, entryName));
            string trimmedPath = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Accepts the base folder itself or anything under base plus a separator. Requiring
            // the separator means C:\out2\x is not treated as inside C:\out. The comparison
            // ignores case.
            if (!string.Equals(trimmedPath, baseDir, StringComparison.OrdinalIgnoreCase) &&
                !fullPath.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Zip entry is outside the destination directory: " + entryName);
            }
            return fullPath;
        }

        /// <summary>
        /// 初始化委托,用于在异步操作中报告进度和完成
        /// </summary>
        protected void InitDelegates()
        {
            // Wraps the Report* methods as SendOrPostCallback so that AsyncOperation.Post and
            // PostOperationCompleted can invoke them.
            OnZipCompletedDelegate = new SendOrPostCallback(ReportZipCompleted);
            OnZipProgressChangedDelegate = new SendOrPostCallback(ReportZipProgressChanged);
            OnUnZipProgressChangedDelegate = new SendOrPostCallback(ReportUnZipProgressChanged);
            OnUnZipCompletedDelegate = new SendOrPostCallback(ReportUnZipCompleted);
        }

        /// <summary>
        /// Raises the <see cref="ZipCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ZipAsyncCompletedEventArgs"/> that contains event data.</param>
        protected virtual void OnZipCompleted(ZipAsyncCompletedEventArgs e)
        {
            if (ZipCompleted != null)
            {
                ZipCompleted(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ZipProgressChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ZipProgressChangedEventArgs"/> that contains event data.</param>
        protected virtual void OnZipProgressChanged(ZipProgressChangedEventArgs e)
        {
            if (ZipProgressChanged != null)
            {
                ZipProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="UnZipCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ZipAsyncCompletedEventArgs"/> that contains event data.</param>
        protected virtual void OnUnZipCompleted(ZipAsyncCompletedEventArgs e)
        {
            if (UnZipCompleted != null)
            {
                UnZipCompleted(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="UnZipProgressChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ZipProgressChangedEventArgs"/> that contains event data.</param>
        protected virtual void OnUnZipProgressChanged(ZipProgressChangedEventArgs e)
        {
            if (UnZipProgressChanged != null)
            {
                UnZipProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Each Report* method casts the posted state with "as", so a state of another type reaches
        /// the handlers as null.
        /// </summary>
        protected void ReportZipCompleted(object state)
        {
            OnZipCompleted(state as ZipAsyncCompletedEventArgs);
        }

        protected void ReportZipProgressChanged(object state)
        {
            OnZipProgressChanged(state as ZipProgressChangedEventArgs);
        }

        protected void ReportUnZipCompleted(object state)
        {
            OnUnZipCompleted(state as ZipAsyncCompletedEventArgs);
        }

        protected void ReportUnZipProgressChanged(object state)
        {
            OnUnZipProgressChanged(state as ZipProgressChangedEventArgs);
        }

        /// <summary>
        /// 判断压缩解压任务是否已经取消，若取消，则在回调函数中直接返回
        /// </summary>
        protected bool TaskCancelled(object taskId)
        {
            // A task counts as cancelled whenever its key is missing. That is also true after the
            // worker's own finally block has removed the key, and for a taskId that was never
            // started.
            lock (m_userStateToLifetime.SyncRoot)
            {
                return (m_userStateToLifetime[taskId] == null);
            }
        }

        /// <summary>
        /// Matches the private ZipSlide so that it can be started with BeginInvoke.
        /// </summary>
        protected delegate void ZipSlideDelegate(Slide slideToZip, string zipFilePath, AsyncOperation asyncOp);
        /// <summary>
        /// Only unregisters the task. The worker sees this at its next check, after the current
        /// chunk, and still posts a completion with Cancelled set. An unknown taskId does nothing.
        /// </summary>
        public void CancelAsync(object taskId)
        {
            lock (m_userStateToLifetime.SyncRoot)
            {
                AsyncOperation asyncOp = m_userStateToLifetime[taskId] as AsyncOperation;
                if (asyncOp != null)
                {
                    m_userStateToLifetime.Remove(taskId);
                }
            }
        }

        /// <summary>
        /// 异步的压缩切片
        /// </summary>
        public void ZipSlideAsync(Slide slideToZip, string zipFilePath, object taskId)
        {
            // Argument and duplicate-key checks throw on the caller's thread. Failures during
            // compression instead come back as the Error of ZipCompleted.
            if (slideToZip == null)
            {
                throw new ArgumentNullException("slideToZip");
            }
            // CreateOperation captures the caller's SynchronizationContext, and the progress and
            // completion posts go through it.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (m_userStateToLifetime.SyncRoot)
            {
                // Zip and unzip share one table, so a taskId can belong to only one running job of
                // either kind at a time.
                if (m_userStateToLifetime[taskId] != null)
                {
                    throw new Exception("The slide is already in zip");
                }
                m_userStateToLifetime[taskId] = asyncOp;
            }
            ZipSlideDelegate d = new ZipSlideDelegate(ZipSlide);
            // No callback is passed and EndInvoke is never called; the outcome is reported only by
            // the posted completion event.
            d.BeginInvoke(slideToZip, zipFilePath, asyncOp, null, null);    // 异步压缩切片
        }//ZipSlideAsync

        /// <summary>
        /// 同步压缩切片
        /// </summary>
        /// <param name="slideToZip">切片数据的封装</param>
        /// <param name="zipFilePath">压缩后切片的路径</param>
        /// <param name="asyncOp">AsyncOperation封装异步操作的生命周期</param>
        private void ZipSlide(Slide slideToZip, string zipFilePath, AsyncOperation asyncOp)
        {
            // currentSlideCount carries the bytes read so far from one file to the next, so
            // percentages cover the whole slide and not each file.
            long currentSlideCount = 0L;    // 当前压缩了的文件长度
            Exception completeException = null;
            if (string.IsNullOrEmpty(zipFilePath))
            {
                // 生成压缩包名称
                zipFilePath = Path.ChangeExtension(slideToZip.LocalPath, EXTENSION);
            }
            // Also applies to a derived path: if a folder already exists under that name, the
            // archive goes inside it as Name.ds.
            if (Directory.Exists(zipFilePath))
            {
                // 如果是文件夹,在文件夹中生成以切片名称命名的压缩包
                string zipSlideName = slideToZip.Name + "." + EXTENSION;
                zipFilePath = Path.Combine(zipFilePath, zipSlideName);
            }
            ZipOutputStream zipStream = null; // 压缩输出流
            try
            {
                // 压缩包输出流
                zipStream = new ZipOutputStream(File.Create(zipFilePath));
                // 压缩类型为标准
                zipStream.SetLevel(6);

                // Every folder entry is written before any file entry.
                foreach (SlideDir sDir in slideToZip.SlideDirs)
                {
                    // 添加文件夹到压缩包
                    AddSlideDirToZip(zipStream, sDir);
                }//end foreach（文件夹）

                // Checking cancellation after each file stops the loop, but the partial archive is
                // still finished and closed.
                foreach (SlideFile sFile in slideToZip.SlideFiles)
                {
                    // 添加文件到压缩包
                    currentSlideCount = AddSlideFileToZip(slideToZip.SlideLength, asyncOp, currentSlideCount, zipStream, sFile);
                    // 取消操作
                    if (TaskCancelled(asyncOp.UserSuppliedState)) { break; }

                }//end foreach(文件)

                zipStream.Finish();
                zipStream.Close();
            }
            catch (Exception error)
            {
                // Any failure, including failure to create the output file, is handed to the
                // completion event instead of being thrown.
                completeException = error;
            }
            finally
            {
                // 释放资源
                if (zipStream != null) { zipStream.Dispose(); }
                // Must be read before the Remove below, because after it every task would look
                // cancelled.
                bool isCancelled = TaskCancelled(asyncOp.UserSuppliedState);
                lock (m_userStateToLifetime.SyncRoot)
                {
                    m_userStateToLifetime.Remove(asyncOp.UserSuppliedState);
                }
                // Posted after success, failure and cancellation alike; PostOperationCompleted
                // ends the AsyncOperation. ZipSlidePath holds the resolved path even when nothing
                // was written.
                ZipAsyncCompletedEventArgs e = new ZipAsyncCompletedEventArgs(completeException, isCancelled, asyncOp.UserSuppliedState);
                e.ZipSlidePath = zipFilePath;
                // 触发压缩完成事件
                asyncOp.PostOperationCompleted(OnZipCompletedDelegate, e);
            }
        }//ZipSlide

        /// <summary>
        /// 压缩切片中的文件
        /// </summary>
        /// <param name="totalLength">要压缩的总长度</param>
        /// <param name="asyncOp">AsyncOperation封装文件生命周期</param>
        /// <param name="zipLength">已压缩的长度</param>
        /// <param name="zipStream">压缩输出流</param>
        /// <param name="sfile">切片文件的封装</param>
        /// <returns>压缩该文件后已压缩的长度</returns>
        private long AddSlideFileToZip(long totalLength, AsyncOperation asyncOp, long zipLength, ZipOutputStream zipStream, SlideFile sfile)
        {
            // 生成带路径包含在压缩包的zip名字 ex:slide.ds/level_0/0.dat
            string relativeNameInPackage = sfile.RelativePath.Replace('\\', PATH_SEPARATOR);
            // Takes the running total zipLength, adds this file's bytes and returns the new total.
            // On cancellation it returns partway through the file, leaving that entry partial.
            ZipEntry entry = m_ZipEntryFac.MakeFileEntry(relativeNameInPackage);
            // Uses the slide's last-write time, whereas the static path uses last-access time.
            entry.DateTime = sfile.LastWriteTime;
            entry.Size = sfile.Length;
            zipStream.PutNextEntry(entry);

            // 当前文件的压缩长度
            long currentCount = 0L;
            // 文件读入缓冲区
            byte[] buffer = new byte[BUFFER_SIZE];
            // FileShare.ReadWrite lets the file be read even while another handle has it open for
            // writing.
            using (FileStream fs = File.Open(sfile.FullPath, FileMode.Open,
              FileAccess.Read, FileShare.ReadWrite))
            {
                int readSize;
                do
                {
                    readSize = fs.Read(buffer, 0, buffer.Length);
                    zipStream.Write(buffer, 0, readSize);
                    currentCount += readSize;
                    // Example: totalLength 200000 with 8192 bytes done gives 4% overall; a
                    // 10000-byte file after 4096 bytes is at 40%. An empty file reports 0% for the
                    // current file.
                    zipLength += readSize;
                    // 当前文件的压缩进度
                    int percentageOfCurrentFile = (fs.Length > 0L) ? ((int)(((float)currentCount / fs.Length) * 100)) : 0;
                    // 总压缩进度
                    int percentage = (int)((float)zipLength / totalLength * 100);
                    // One progress event is posted per read, including the final short or empty
                    // read.
                    ZipProgressChangedEventArgs e =
                        new ZipProgressChangedEventArgs(percentage, asyncOp.UserSuppliedState);
                    e.ProgressPercentageOfCurrentFile = percentageOfCurrentFile;
                    e.CurrentFileName = sfile.Name;
                    // 触发压缩进度事件
                    asyncOp.Post(OnZipProgressChangedDelegate, e);
                    // Checked after every chunk, so cancellation takes effect within one buffer.
                    if (TaskCancelled(asyncOp.UserSuppliedState)) { return zipLength; }
                } while (readSize == BUFFER_SIZE); // 读完
            }

            return zipLength;
        }

        /// <summary>
        /// 添加文件夹
        /// </summary>
        /// <param name="zipStream">压缩输出流</param>
        /// <param name="sdir">切片文件夹封装</param>
        private void AddSlideDirToZip(ZipOutputStream zipStream, SlideDir sdir)
        {
            // 生成带路径包含在压缩包的zip名字 ex:slide.ds/level_0
            string relativeDirNameInPackage = sdir.RelativePath.Replace('\\', PATH_SEPARATOR);
            // Folder entries hold no data, only a name and a time.
            ZipEntry dirEntry = m_ZipEntryFac.MakeDirectoryEntry(relativeDirNameInPackage);
            dirEntry.DateTime = sdir.LastWriteTime;
            zipStream.PutNextEntry(dirEntry);
        }


        protected delegate void ZipSlidesDelegate(IEnumerable<Slide> slidesToZip, string zipFilePath, AsyncOperation asyncOp);
        /// <summary>
        /// Registers the task the same way as ZipSlideAsync, but zipFilePath is used exactly as
        /// given: a folder path or an empty value is not turned into a file name, and the failure
        /// comes back as Error.
        /// </summary>
        public void ZipSlidesAsync(IEnumerable<Slide> slidesToZip, string zipFilePath, object taskId)
        {
            if (slidesToZip == null) { throw new ArgumentNullException("slidesToZip"); }

            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (m_userStateToLifetime.SyncRoot)
            {
                if (m_userStateToLifetime[taskId] != null)
                {
                    throw new Exception("The slide is already in zip");
                }
                m_userStateToLifetime[taskId] = asyncOp;
            }
            ZipSlidesDelegate d = new ZipSlidesDelegate(ZipSlides);
            d.BeginInvoke(slidesToZip, zipFilePath, asyncOp, null, null);    // 异步压缩切片
        }

        private void ZipSlides(IEnumerable<Slide> slidesToZip, string zipFilePath, AsyncOperation asyncOp)
        {
            long zipLength = 0L;
            long totalLength = 0L;
            Exception completeException = null;
            ZipOutputStream zipStream = null;
            try
            {
                zipStream = new ZipOutputStream(File.Create(zipFilePath));
                zipStream.SetLevel(6);
                // slidesToZip is enumerated twice, once for the total and once for the entries, so
                // it must return the same slides both times for the percentages to add up.
                foreach (Slide slideToZip in slidesToZip)
                {
                    totalLength += slideToZip.SlideLength;
                }

                foreach (Slide slideToZip in slidesToZip)
                {
                    foreach (SlideDir sDir in slideToZip.SlideDirs)
                    {
                        AddSlideDirToZip(zipStream, sDir);
                    }//end foreach（文件夹）

                    foreach (SlideFile sFile in slideToZip.SlideFiles)
                    {
                        zipLength = AddSlideFileToZip(totalLength, asyncOp, zipLength, zipStream, sFile);
                        // 取消操作
                        if (TaskCancelled(asyncOp.UserSuppliedState)) { break; }

                    }//end foreach(文件)
                    // The break inside the file loop only leaves that loop; this second check also
                    // leaves the slide loop.
                    if (TaskCancelled(asyncOp.UserSuppliedState)) { break; }
                }//end foreach
                zipStream.Finish();
                zipStream.Close();
            }
            catch (Exception error)
            {
                completeException = error;
            }
            finally
            {
                // 释放资源
                if (zipStream != null) { zipStream.Dispose(); }
                bool isCancelled = TaskCancelled(asyncOp.UserSuppliedState);
                lock (m_userStateToLifetime.SyncRoot)
                {
                    m_userStateToLifetime.Remove(asyncOp.UserSuppliedState);
                }
                ZipAsyncCompletedEventArgs e = new ZipAsyncCompletedEventArgs(completeException, isCancelled, asyncOp.UserSuppliedState);
                e.ZipSlidePath = zipFilePath;
                // 触发压缩完成事件
                asyncOp.PostOperationCompleted(OnZipCompletedDelegate, e);
            }
        }


        protected delegate void UnZipSlideDelegate(string zipFilePath, string destDir, AsyncOperation asyncOp);
        /// <summary>
        /// Checks that the archive exists and fills in a default destDir on the caller's thread,
        /// then extracts on a worker.
        /// </summary>
        public void UnZipSlideAsync(string slideZipPath, string destDir, object taskId)
        {
            FileInfo fi = new FileInfo(slideZipPath);
            if (!fi.Exists)
            {
                throw new System.IO.FileNotFoundException("Zip slide not found");
            }

            if (string.IsNullOrEmpty(destDir))
            {
                destDir = fi.DirectoryName;
            }
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (m_userStateToLifetime.SyncRoot)
            {
                if (m_userStateToLifetime[taskId] != null)
                {
                    throw new Exception("The slide is already in zip");
                }
                m_userStateToLifetime[taskId] = asyncOp;
            }
            UnZipSlideDelegate d = new UnZipSlideDelegate(UnZipSlide);
            d.BeginInvoke(slideZipPath, destDir, asyncOp, null, null);    // 异步解某一方数字切片
        }

        private void UnZipSlide(string slideZipPath, string destDir, AsyncOperation asyncOp)
        {
            long zipLength = 0L;
            long decompressLength = 0L;
            Exception completeException = null;
            ZipInputStream zipStream = null;
            try
            {
                FileStream fs = File.OpenRead(slideZipPath);
                zipStream = new ZipInputStream(fs);
                // zipLength is the archive's size on disk, the denominator for overall progress.
                zipLength = fs.Length;
                ZipEntry entry = null;
                while ((entry = zipStream.GetNextEntry()) != null)
                {

                    string entryPath = GetEntryPath(destDir, entry.Name);
                    // Every entry that is not a folder is written as a file, with no IsFile check.
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(entryPath);
                        Directory.SetLastAccessTime(entryPath, entry.DateTime);
                    }
                    else
                    {
                        decompressLength = DecompressFile(asyncOp, zipLength, decompressLength, zipStream, entryPath);
                        // Overall progress counts compressed bytes. DecompressFile returns the
                        // count it was given, and the entry's compressed size is added afterwards.
                        // Example: in a 1000-byte archive whose first entry compresses to 400
                        // bytes, progress reads 0% during the first file and 40% during the
                        // second.
                        decompressLength += entry.CompressedSize;
                    }

                    if (TaskCancelled(asyncOp.UserSuppliedState)) { break; }
                }//while
                zipStream.Close();
                fs.Close();
            }
            catch (Exception error)
            {
                completeException = error;
            }
            finally
            {
                // 释放资源
                if (zipStream != null) { zipStream.Dispose(); }
                bool isCancelled = TaskCancelled(asyncOp.UserSuppliedState);
                lock (m_userStateToLifetime.SyncRoot)
                {
                    m_userStateToLifetime.Remove(asyncOp.UserSuppliedState);
                }
                // Unlike zip completion, no ZipSlidePath is set.
                ZipAsyncCompletedEventArgs e = new ZipAsyncCompletedEventArgs(completeException, isCancelled, asyncOp.UserSuppliedState);
                asyncOp.PostOperationCompleted(OnUnZipCompletedDelegate, e);
            }
        }

        /// <summary>
        /// Writes the current entry to path, posting progress after every chunk, and returns
        /// decompressLength unchanged; the caller advances it.
        /// </summary>
        private long DecompressFile(AsyncOperation asyncOp, long zipLength, long decompressLength, ZipInputStream zipStream, string path)
        {
            byte[] buffer = new byte[BUFFER_SIZE];

            FileInfo fi = new FileInfo(path);
            // Creates any missing parent folders first, so a file entry does not need a folder
            // entry before it.
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            using (FileStream fileStream = File.Create(path))
            {
                int readSize;
                // 当前文件的解压长度
                long currentDecompressLength = 0L;
                // 文件大小
                long size = zipStream.Length;
                // A zero-size entry returns before reading, leaving an empty file at path.
                if (size == 0) { return decompressLength; }

                while ((readSize = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, readSize);
                    // Example: a 10000-byte entry after 4096 bytes reports 40% for the current
                    // file.
                    currentDecompressLength += readSize;
                    // 总解压进度
                    int percentage = (int)((float)decompressLength / zipLength * 100);
                    // 当前文件解压进度
                    int percentageOfCurrentFile = (int)((float)currentDecompressLength / size * 100);
                    ZipProgressChangedEventArgs e =
                        new ZipProgressChangedEventArgs(percentage, asyncOp.UserSuppliedState);
                    e.ProgressPercentageOfCurrentFile = percentageOfCurrentFile;
                    // Reports the full output path, whereas compression reports SlideFile.Name.
                    e.CurrentFileName = fileStream.Name;
                    asyncOp.Post(OnUnZipProgressChangedDelegate, e);
                    // Cancellation stops partway through the file; the caller then sees the same
                    // state and leaves its entry loop.
                    if (TaskCancelled(asyncOp.UserSuppliedState)) { break; }
                }//while
            }
            return decompressLength;
        }

	}//SlideZip

    #region 事件类
    /// <summary>
    /// 异步压缩解压完成事件
    /// </summary>
    public class ZipAsyncCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// 异步压缩解压完成事件构造函数
        /// </summary>
        /// <param name="error">压缩解压过程中的异常</param>
        /// <param name="cancelled">压缩解压是否取消</param>
        /// <param name="userState">压缩解压的用户id，通常自定义为切片的slideId</param>
        public ZipAsyncCompletedEventArgs(Exception error, bool cancelled, object userState): base(error, cancelled, userState){}

        /// <summary>
        /// 异步压缩解压完成事件构造函数
        /// </summary>
        /// <param name="error">压缩解压过程中的异常</param>
        /// <param name="cancelled">压缩解压是否取消</param>
        /// <param name="userState">压缩解压的用户id，通常自定义为切片的slideId</param>
        /// <param name="message">异常的message</param>
        public ZipAsyncCompletedEventArgs(Exception error, bool cancelled, object userState, string message):this(error, cancelled, userState)
        {
            Message = message;
        }

        /// <summary>
        /// 压缩包保存的路径
        /// </summary>
        public string ZipSlidePath { get; set; }

        /// <summary>
        /// 异常的message
        /// </summary>
        public string Message { get; set; }
    }


    /// <summary>
    /// 压缩过程异步进度改变事件
    /// </summary>
    public class ZipProgressChangedEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// 压缩异步进度改变事件构造函数
        /// </summary>
        /// <param name="progressPercentage">压缩进度</param>
        /// <param name="userState">用户id,通常自定义为切片的slideId</param>
        public ZipProgressChangedEventArgs(int progressPercentage, object userState) : base(progressPercentage, userState) { }

        /// <summary>
        /// 压缩异步进度改变事件构造函数
        /// </summary>
        /// <param name="progressPercentage">总压缩进度</param>
        /// <param name="userState">用户id,通常自定义为切片的slideId</param>
        /// <param name="progressPercentageOfCurrentFile">当前压缩文件进度</param>
        /// <param name="message">当前压缩文件名称</param>
        public ZipProgressChangedEventArgs(int progressPercentage, object userState, int progressPercentageOfCurrentFile, 
            string message)
            : this(progressPercentage, userState)
        {
            ProgressPercentageOfCurrentFile = progressPercentageOfCurrentFile;
            Message = message;
        }

        /// <summary>
        /// 当前压缩文件名
        /// </summary>
        public string CurrentFileName { get; set; }

        /// <summary>
        /// 当前压缩文件进度
        /// </summary>
        public int ProgressPercentageOfCurrentFile { get; set; }

        /// <summary>
        /// 当前压缩文件名
        /// </summary>
        public string Message { get; set; }
    }
    #endregion
}//namespace
