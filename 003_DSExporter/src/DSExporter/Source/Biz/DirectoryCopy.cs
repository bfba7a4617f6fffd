/*
 * Copies a directory's files, and optionally all its subdirectories recursively, into a
 * destination, creating destination folders as needed.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace DSExporter.Biz
{
	public class DirectoryCopy
	{
		public static void Copy(string sourceDirName, string destDirName, bool copySubDirs)
		{
			DirectoryInfo dir = new DirectoryInfo(sourceDirName);
			if (!dir.Exists)
			{
				throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
			}
			DirectoryInfo[] dirs = dir.GetDirectories();

			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}

			FileInfo[] files = dir.GetFiles();
			foreach (FileInfo file in files)
			{
				string temppath = Path.Combine(destDirName, file.Name);
				// Overwrite is false, so a file that already exists at the target raises
				// IOException and stops the copy part-way.
				file.CopyTo(temppath, false);
			}
			if (copySubDirs)
			{
				foreach (DirectoryInfo subdir in dirs)
				{
					string temppath = Path.Combine(destDirName, subdir.Name);
					Copy(subdir.FullName, temppath, copySubDirs);
				}
			}
		}		
	}
}
