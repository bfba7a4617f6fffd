/*
 * Turns command-line arguments of the form -Key=value into an ImportArgument. Each lookup scans
 * all arguments for ones that start with the key, ignoring case, and takes the text after the
 * first '='. Only the first match is used, except for -Category, which collects every match. Parse
 * picks the mode: a non-empty -Target selects UnZip with that path as the destination, and
 * otherwise AddSlides is used with the parsed categories.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DSCommon;

namespace DSImporter
{
    /// <summary>
    /// Parse the arguments form url parameters
    /// </summary>
    class ArgumentParser
    {
        #region Member variables
        
        private string[] m_args = null;

        #endregion // Member variables

        #region Constructor

        public ArgumentParser(string[] args)
        {
            m_args = args;
        }

        #endregion // Constructor

        #region Methods

        private string[] GetSlideUrls()
        {
            // A missing -Source yields an empty string, which SplitUrls turns into an empty array.
            List<string> args = GetArgument("-Source");
            string arg = args.Count > 0 ? GetArgValue(args[0]) : string.Empty;
            return SplitUrls(arg);
        }

        private string GetTargetUrl()
        {
            List<string> args = GetArgument("-Target");
            if (args.Count > 0)
            {
                string arg = GetArgValue(args[0]);
                // Only the first of several ';'-separated targets is kept.
                string[] urls = SplitUrls(arg);
                if (urls.Length > 0)
                    return urls[0];
            }
            return string.Empty;
        }

        private string GetConnectionString()
        {
            List<string> args = GetArgument("-ConnectionString");
            if (args.Count > 0)
            {
                string arg = GetArgValue(args[0]);

                return RemoveQuotation(arg);
            }
            return string.Empty;
        }

        public DbType GetDbType()
        {
            List<string> args = GetArgument("-DbType");
            if (args.Count > 0)
            {
                string arg = GetArgValue(args[0]);
                // int.Parse throws on a non-numeric value such as -DbType=abc.
                return (DbType)int.Parse(arg);
            }

            return DbType.Unknown;
        }

        public bool OverrideURL()
        {
            List<string> args = GetArgument("-OverrideURL");
            if (args.Count > 0)
            {
                string arg = GetArgValue(args[0]);
                // Only the exact value 1 counts as true, so values such as true or yes give false.
                return arg == "1";
            }

            return false;
        }

        private List<int> GetCategories()
        {
            List<string> args = GetArgument("-Category");
            // null means there is no -Category argument at all, while category arguments with no
            // parsable ids give an empty list instead.
            if(args.Count == 0)
                return null;

            List<int> categories = new List<int>();

            foreach(string tmpStr in args)
            {
                string arg = GetArgValue(tmpStr);

                int categoryId = 0;
                if(int.TryParse(arg, out categoryId))
                    categories.Add(categoryId);
            }
            
            return categories;
        }

        private List<string> GetArgument(string key)
        {
            List<string> args = new List<string>();
            
            // Matching is by prefix, so -Category also matches -Categories=5 and -Source also
            // matches -SourceX.
            foreach (string tmpArg in m_args)
            {
                if (tmpArg.StartsWith(key, StringComparison.InvariantCultureIgnoreCase))
                    args.Add(tmpArg);
            }
            return args;
        }

        private string GetArgValue(string arg)
        {
            // Splits at the first '=' only, so -ConnectionString=Server=x;Db=y keeps
            // Server=x;Db=y. An argument with no '=' or with nothing after it yields an empty
            // string.
            string[] tmpArgs = arg.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (tmpArgs.Length > 1)
                return tmpArgs[1];

            return string.Empty;
        }

        private static string[] SplitUrls(string slideUrls)
        {
            if (string.IsNullOrEmpty(slideUrls))
                return new string[0];

            List<string> urls = new List<string>();
            // Example: "a";"";b splits into "a", "" and b, which lose their quotes, and the entry
            // that is now empty is dropped, giving [a, b].
            string[] temps = slideUrls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in temps)
            {
                string tmpItem = RemoveQuotation(item);
                if (!string.IsNullOrEmpty(tmpItem))
                    urls.Add(tmpItem);
            }

            return urls.ToArray();
        }

        private static string RemoveQuotation(string srcString)
        {
            // Removes every double quote, not only the surrounding ones.
            if (string.IsNullOrEmpty(srcString))
                return string.Empty;
            else
                return srcString.Replace("\"", string.Empty);
        }

        public ImportArgument Parse()
        {
            ImportArgument parseArg = new ImportArgument();
            parseArg.SlideUrls = GetSlideUrls();

            string targetUrl = GetTargetUrl();
            if (!string.IsNullOrEmpty(targetUrl))
            {
                parseArg.Type = ImportType.UnZip;
                parseArg.DestPath = targetUrl;
            }
            else
            {
                parseArg.Type = ImportType.AddSlides;
                // Categories are read only in AddSlides mode, so in UnZip mode the ImportArgument
                // keeps its default empty list.
                parseArg.Categories = GetCategories();
            }
            
            parseArg.ConnectionString = GetConnectionString();
            parseArg.DatabaseType = GetDbType();
            parseArg.IsOverrideURL = OverrideURL();

            return parseArg;
        }

        public string GetLanguage()
        {
            List<string> language = GetArgument("-Language");
            if (language.Count > 0)
            {
                // Unlike the other values, the language is returned with any quotes left in.
                return GetArgValue(language[0]);
            }
            return string.Empty;

        }
        #endregion // Methods
    }
}
