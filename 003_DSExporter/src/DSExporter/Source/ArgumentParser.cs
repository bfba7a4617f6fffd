/*
 * Reads command-line options written as -Name or -Name=value and turns them into typed settings.
 * Each public getter first calls GetArgument to find options by case-insensitive name, then
 * GetArgValue to take the text after the first '=' with double quotes stripped. When an option
 * repeats, only the first match is used. A missing option gives a per-method default: empty
 * string, null, -1, Rectangle.Empty, false for plain flags, or true for the three export switches.
 * Bad numbers surface as exceptions, which are wrapped in ArgumentException only for -Region and
 * -ScanObjective.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DSCommon;
using Syvator.Utils;

namespace DSExporter
{
	/// <summary>
	/// 参数处理器
	/// </summary>
	internal class ArgumentParser
	{
		/// <summary>
		/// 参数列表
		/// </summary>
		private string[] m_Args;
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="args">参数列表</param>
		public ArgumentParser(string[] args)
		{
			// Rejecting null here lets every getter loop over m_Args without its own null check.
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}

			m_Args = args;
		}

		/// <summary>
		/// 找到指定名称的参数
		/// </summary>
		/// <param name="key">参数名</param>
		/// <returns>名称为指定名称（其后为=或结束）的参数列表,找不到时为空列表</returns>
		private List<string> GetArgument(string key)
		{
			List<string> results = new List<string>();
			foreach (string arg in m_Args)
			{
				// The name must be followed by '=' or end the argument, so "-SourceImageId=5" does
				// not match the key "-Source", because the character after the 7-character key is
				// 'I'. A bare "-DSX" still matches.
				if (arg.StartsWith(key, StringComparison.InvariantCultureIgnoreCase) && (arg.Length == key.Length || arg[key.Length] == '='))
				{
					results.Add(arg);
				}
			}

			return results;
		}

		/// <summary>
		/// 获得参数值
		/// </summary>
		/// <param name="arg">参数</param>
		/// <returns>字符串型参数值</returns>
		private string GetArgValue(string arg)
		{
			arg = arg.Trim();
			// With no '=', IndexOf gives -1 and Substring(0) keeps the whole trimmed argument, so
			// a bare "-Language" yields "-Language" as its value.
			int equalCharIndex = arg.IndexOf('=');
			string value = arg.Substring(equalCharIndex + 1);
			return RemoveQuotation(value);
		}


		private static string[] SplitUrls(string slideUrls)
		{
			if (string.IsNullOrEmpty(slideUrls))
			{
				return (new string[0]);
			}
			List<string> urls = new List<string>();
			// RemoveEmptyEntries drops the empty pieces between ";;", but a piece of only spaces
			// passes the check below and is added as an empty string after trimming. For example,
			// "a; ;b" gives "a", "" and "b".
			string[] srcUrls = slideUrls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string item in srcUrls)
			{
				if (!string.IsNullOrEmpty(item))
				{
					urls.Add(item.Trim());
				}
			}

			return urls.ToArray();
		}

		/// <summary>
		/// 去除不合法的字符
		/// </summary>
		private static string RemoveQuotation(string srcString)
		{
			if (string.IsNullOrEmpty(srcString))
			{
				return string.Empty;
			}

			// Quotes are removed anywhere in the value, not only at the ends, so "\"C:\\a b\""
			// becomes C:\a b.
			return srcString.Replace("\"", string.Empty);
		}

		/// <summary>
		/// 获得幻灯片路径
		/// </summary>
		/// <returns>幻灯文件列表</returns>
		public string[] GetSlideUrls()
		{
			List<string> parameters = GetArgument("-Source");
			if (parameters.Count > 0)
			{
				string param = GetArgValue(parameters[0]);
				string[] urls = SplitUrls(param);
				List<string> slideUrls = new List<string>();
				foreach(string url in urls)
				{
					// Doubled backslashes are collapsed to one, so C:\\slides\\s1 becomes
					// C:\slides\s1; the quotes were already removed in GetArgValue.
					slideUrls.Add(url.Replace("\\\\", "\\"));
				}

				return slideUrls.ToArray();
			}
			
			return new string[]{};
		}


		public string GetLanguage()
		{
			List<string> parameters = GetArgument("-Language");
			if (parameters.Count > 0)
			{
				return GetArgValue(parameters[0]);
			}
			return string.Empty;
		}

		public string GetPassword()
		{
			List<string> parameters = GetArgument("-Password");
			if (parameters.Count > 0)
			{
				return GetArgValue(parameters[0]);
			}
			return string.Empty;
		}

		/// <summary>
		/// 是否有兴趣区
		/// </summary>
		/// <returns>布尔值</returns>
		public bool HasROI()
		{
			// Only the presence of -DSX counts; any value after '=' is ignored.
			List<string> parameters = GetArgument("-DSX");
			if(parameters.Count > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 是否显示兴趣区图片
		/// </summary>
		/// <returns>布尔值</returns>
		public bool ShowROIImage()
		{
			List<string> parameters = GetArgument("-ROI");
			if (parameters.Count > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 读取区域
		/// </summary>
		/// <returns>矩形</returns>
		public Rectangle GetRegion()
		{
			try
			{
				List<string> parameters = GetArgument("-Region");
				if (parameters.Count == 0)
				{
					return Rectangle.Empty;
				}

				string param = GetArgValue(parameters[0]);
				// "-Region=10,20,110,220" is read as left, top, right, bottom and becomes
				// Rectangle(10, 20, 100, 200). Fewer than four parts raise
				// IndexOutOfRangeException, and extra parts are ignored.
				string[] coords = param.Split(new char[] { ',' });
				int left = int.Parse(coords[0].Trim());
				int top = int.Parse(coords[1].Trim());
				int right = int.Parse(coords[2].Trim());
				int bottom = int.Parse(coords[3].Trim());
				return new Rectangle(left, top, right - left, bottom - top);
			}
			catch (Exception ex)
			{
				// Every parse or index failure is rethrown with "-Region" as the message and the
				// original exception as the inner one.
				throw new ArgumentException("-Region", ex);
			}
		}

		/// <summary>
		/// 读取扫描物镜
		/// </summary>
		/// <returns>整数</returns>
		public int GetScanObjective()
		{
			try
			{
				List<string> parameters = GetArgument("-ScanObjective");
				if (parameters.Count == 0)
				{
					return -1;
				}

				string param = GetArgValue(parameters[0]);
				// "-ScanObjective=" with nothing after it is treated like a missing option and
				// returns -1 rather than failing to parse.
				if (string.IsNullOrEmpty(param))
				{
					return -1;
				}

				return int.Parse(param);
			}
			catch (Exception ex)
			{
				throw new ArgumentException("-ScanObjective", ex);
			}
		}

		/// <summary>
		/// 读取父图片编号
		/// </summary>
		/// <returns>父图片编号</returns>
		public int GetSourceImageId()
		{
			List<string> parameters = GetArgument("-SourceImageId");
			if (parameters.Count == 0)
			{
				return -1;
			}

			// This call is not wrapped, so a non-numeric value throws FormatException straight to
			// the caller.
			return int.Parse(GetArgValue(parameters[0]));
		}

		/// <summary>
		/// 读取兴趣区ID获子图片ID
		/// </summary>
		/// <returns>兴趣区ID或子图片ID</returns>
		public string GetTarget()
		{
			List<string> parameters = GetArgument("-Target");
			if (parameters.Count == 0)
			{
				// A missing -Target gives null, while an empty "-Target=" gives an empty string,
				// so callers can tell the two apart.
				return null;
			}

			return GetArgValue(parameters[0]);
		}

		/// <summary>
		/// 读取目标图片编号
		/// </summary>
		/// <returns>目标图片编号</returns>
		public int? GetTargetImageId()
		{
			List<string> parameters = GetArgument("-TargetImageId");
			if (parameters.Count == 0)
			{
				return null;
			}

			return int.Parse(GetArgValue(parameters[0]));
		}

		/// <summary>
		/// 是否导出新的幻灯片
		/// </summary>
		/// <returns>true如果要求导出新的幻灯片,否则返回false</returns>
		public bool ExportNewSlideOnly()
		{
			List<string> parameters = GetArgument("-ExportNewSlideOnly");
			return (parameters.Count > 0);
		}

		/// <summary>
		/// 读取层级
		/// </summary>
		/// <returns>层级</returns>
		public int TierIndex()
		{
			List<string> parameters = GetArgument("-TierIndex");
			if (parameters.Count == 0)
			{
				return -1;
			}

			return int.Parse(GetArgValue(parameters[0]));
		}

		public bool ShowExportStatus()
		{
			List<string> parameters = GetArgument("-ShowExportStatus");
			if (parameters.Count == 0)
			{
				return true;
			}

			// The switch defaults to on when it is absent. When it is present, the value goes to
			// HtmlHelper.StrToInt with 1 as the fallback, and the switch is on only when the
			// result is above zero, so "-ShowExportStatus=0" turns it off.
			return HtmlHelper.StrToInt(GetArgValue(parameters[0]), 1) > 0;
		}

		public bool ExportLabel()
		{
			List<string> parameters = GetArgument("-ExportLabel");
			if (parameters.Count == 0)
			{
				return true;
			}

			return HtmlHelper.StrToInt(GetArgValue(parameters[0]), 1) > 0;
		}

		public bool ExportMacro()
		{
			List<string> parameters = GetArgument("-ExportMacro");
			if (parameters.Count == 0)
			{
				return true;
			}

			return HtmlHelper.StrToInt(GetArgValue(parameters[0]), 1) > 0;
		}


	}
}
