/*
 * Resolves the program's working folders and names export output files. UserTempPath and
 * UserAppData are computed on first access and cached in static fields. UserAppData creates its
 * folder on that first read, while the temp folder is only created or emptied by the two helper
 * methods. GetFileNames and GetDestFileName decide whether the destination is a folder, to be
 * filled with a derived file name, or an exact file path.
 */
using System;
using System.IO;

namespace DSExporter
{
	public class CommonPath
	{
		private static string m_UserTempPath;
		private static string m_appData;

		/// <summary>
		/// 用户临时文件夹路径
		/// </summary>
		public static string UserTempPath
		{
			get
			{
				if (string.IsNullOrEmpty(m_UserTempPath))
				{
					// The user-level TEMP variable takes precedence; the process temp path is used
					// only when that variable is unset.
					m_UserTempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User) ?? Path.GetTempPath();
					m_UserTempPath = Path.Combine(m_UserTempPath, "DSExporter");

				}

				return m_UserTempPath;
			}
		}

		/// <summary>
		/// 创建临时文件夹
		/// </summary>
		public static void CreateAppTempPath()
		{
			if (!Directory.Exists(UserTempPath))
			{
				Directory.CreateDirectory(UserTempPath);
			}
		}

		/// <summary>
		/// 清空临时文件夹
		/// </summary>
		public static bool ClearAppTempPath()
		{
			try
			{
				// If the folder does not exist, nothing is created and the method still returns
				// true. Any failure while deleting, such as a locked file, returns false.
				if (Directory.Exists(UserTempPath))
				{
					Directory.Delete(UserTempPath,true);
					Directory.CreateDirectory(UserTempPath);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static string UserAppData
		{
			get
			{
				if (string.IsNullOrEmpty(m_appData))
				{
					m_appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					string destPath = Path.Combine(m_appData, "DSTransform");
					if (!Directory.Exists(destPath))
					{
						Directory.CreateDirectory(destPath);
					}
					m_appData = destPath;
				}

				return m_appData;
			}
		}

		/// <summary>
		/// 获取导出的文件名
		/// </summary>
		/// <param name="slidePath">幻灯片路径</param>
		/// <param name="destPath">目标路径</param>
		/// <param name="extension">文件扩展名</param>
		/// <returns>导出的文件名</returns>
		public static string[] GetFileNames(string slidePath, string destPath, string extension)
		{
			string sourcePath;
			string destFilePath;
			string fileName;

			DirectoryInfo dirInfo = new DirectoryInfo(slidePath);
			if (dirInfo.Exists)
			{
				// A slide folder must hold a .mds file or, failing that, a .mi2 file. With
				// neither, indexing the empty array throws.
				FileInfo[] dsFileInfo = dirInfo.GetFiles("*.mds");
				if (dsFileInfo.Length > 0)
				{
					sourcePath = dsFileInfo[0].FullName;
					fileName = dirInfo.Name;
				}
				else
				{
					dsFileInfo = dirInfo.GetFiles("*.mi2");
					sourcePath = dsFileInfo[0].FullName;
					fileName = dirInfo.Name;
				}
			}
			else
			{
				sourcePath = slidePath;
				FileInfo slideFileInfo = new FileInfo(slidePath);
				// For a file path, the output name comes from the folder containing the file, not
				// from the file itself.
				fileName = slideFileInfo.Directory.Name;
			}

			destFilePath = destPath;
			if (Directory.Exists(destPath))
			{
				destFilePath = Path.Combine(destFilePath, fileName);
				// With slide folder S01, an existing destination E:\out and extension tif, the
				// result is E:\out\S01.tif. A dot already in the folder name is replaced, so S.01
				// gives S.tif.
				destFilePath = Path.ChangeExtension(destFilePath, extension);
			}

			// The result order is the source file, the destination path, and the base name.
			return (new string[]{sourcePath,destFilePath,fileName});
		}

		public static string GetDestFileName(string destPath, string fileName, string extension)
		{
			string result;
			if (Directory.Exists(destPath))
			{
				// The extension is appended as given, so it should not include a leading dot.
				result = Path.Combine(destPath, fileName + "." + extension);
			}
			else
			{
				result = destPath;
			}

			return result;
		}
	}
}
