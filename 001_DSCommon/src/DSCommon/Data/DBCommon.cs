/*
 * Declares a database-kind enum and the internal contracts for the slide and slide-category data
 * access, which SqlSlide and SqlSlideCategory implement against SQL Server tables.
 */
namespace DSCommon
{
    public enum DbType
    {
        /// <summary>
        /// 未指定：使用配置文件中的数据库类型
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Access takes 0 and SqlServer 1, following Unknown's explicit -1.
        /// </summary>
        Access,
        SqlServer
    }

    internal interface ISlide
    {
        int Add(SlideInfo model);
        int Update(SlideInfo model);
        int Delete(int ID);
        bool Exists(int ID);
        bool Exists(string slideGuid);
        SlideInfo GetSlide(string slideGuid);
    }

    internal interface ISlideCategory
    {
        int Add(SlideCategoryInfo model);
        bool Exists(int SlideID, int CategoryID);
        int Update(SlideCategoryInfo model);
        int Delete(int SlideID, int CategoryID);
        SlideCategoryInfo GetModel(int SlideID, int CategoryID);
        int GetSlideCount(int categoryId);
    }
}
