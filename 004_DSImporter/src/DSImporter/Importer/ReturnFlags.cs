/*
 * Outcome values stored in Result.ImportResult: Success is 0 and Failed is 1.
 */
namespace DSImporter
{
    public enum ReturnFlags
    {
        Success = 0,
        Failed = 1
    }
}
