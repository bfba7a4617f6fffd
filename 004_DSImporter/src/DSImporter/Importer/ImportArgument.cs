/*
 * Carries the parsed import settings from ArgumentParser.Parse to the import forms.
 */
using System.Collections.Generic;
using DSCommon;

namespace DSImporter
{
    public class ImportArgument
    {
        private List<int> m_categories = new List<int>();

        public ImportType Type { get; set; }

        /// <summary>
        /// Source file paths, split by ';'
        /// </summary>
        public string[] SlideUrls { get; set; }

        public string DestPath { get; set; }

        public DbType DatabaseType { get; set; }

        public string ConnectionString { get; set; }

        public bool IsOverrideURL { get; set; }

        /// <summary>
        /// Starts as an empty list, but the parser may set it to null, so readers check for both.
        /// </summary>
        public List<int> Categories
        {
            get { return m_categories; }
            set { m_categories = value; }
        }
    }
}
