using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// INI配置文件读写，与Windows配置文件规则一致：节名、键名不区分大小写，缺少的值读为空串
    /// </summary>
    public class INIFile
    {
        /// <summary>
        /// 配置文件路径
        /// </summary>
        private string m_Path;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="path">配置文件路径</param>
        public INIFile(string path)
        {
            m_Path = path;
        }

        /// <summary>
        /// 读取配置值
        /// </summary>
        /// <param name="section">节名</param>
        /// <param name="key">键名</param>
        /// <returns>配置值，不存在返回空串</returns>
        public string ReadValue(string section, string key)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0)
                return string.Empty;
            for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                string value;
                if (IsKey(lines[i], key, out value))
                    return value;
            }
            return string.Empty;
        }

        /// <summary>
        /// 写入配置值；key为null时删除整节，value为null时删除该键
        /// </summary>
        /// <param name="section">节名</param>
        /// <param name="key">键名</param>
        /// <param name="value">配置值</param>
        public void WriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (key == null)
            {
                if (start < 0)
                    return;
                int end = start + 1;
                while (end < lines.Count && !IsSection(lines[end]))
                    end++;
                lines.RemoveRange(start, end - start);
            }
            else
            {
                if (start < 0)
                {
                    if (value == null)
                        return;
                    lines.Add("[" + section + "]");
                    start = lines.Count - 1;
                }
                int insertAt = start + 1;
                bool found = false;
                for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
                {
                    string old;
                    if (IsKey(lines[i], key, out old))
                    {
                        if (value == null)
                            lines.RemoveAt(i);
                        else
                            lines[i] = lines[i].Substring(0, lines[i].IndexOf('=')).Trim() + "=" + value;
                        found = true;
                        break;
                    }
                    if (lines[i].Trim().Length > 0)
                        insertAt = i + 1;
                }
                if (!found && value != null)
                    lines.Insert(insertAt, key + "=" + value);
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(m_Path));
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllLines(m_Path, lines.ToArray(), new UTF8Encoding(false));
        }

        private List<string> ReadLines()
        {
            if (!File.Exists(m_Path))
                return new List<string>();
            return new List<string>(File.ReadAllLines(m_Path, Encoding.UTF8));
        }

        private static bool IsSection(string line)
        {
            string text = line.Trim();
            return text.StartsWith("[") && text.IndexOf(']') > 0;
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (!IsSection(lines[i]))
                    continue;
                string text = lines[i].Trim();
                string name = text.Substring(1, text.IndexOf(']') - 1).Trim();
                if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static bool IsKey(string line, string key, out string value)
        {
            value = null;
            int index = line.IndexOf('=');
            if (index <= 0)
                return false;
            if (!string.Equals(line.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
                return false;
            value = line.Substring(index + 1).Trim();
            if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2);
            return true;
        }
    }
}
