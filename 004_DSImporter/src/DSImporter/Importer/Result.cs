/*
 * Holds the import outcome in a static field shared by both forms, defaulting to Failed.
 */
namespace DSImporter
{
    public class Result
    {
        private static ReturnFlags m_importResult = ReturnFlags.Failed;

        public static ReturnFlags ImportResult
        {
            get { return m_importResult; }
            set { m_importResult = value; }
        }      
    } 
}
