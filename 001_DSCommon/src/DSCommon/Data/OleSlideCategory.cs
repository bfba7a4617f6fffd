/*
 * Stores and reads the links between slides and categories in DSStore_SlideCategory, where each
 * row is identified by its SlideID and CategoryID pair and carries a SlideOrder. Exists, Update,
 * Delete and the public GetModel all filter on that pair, while GetSlideCount and GetList query by
 * category or by a caller-supplied condition. The private GetModel and GetList overloads turn
 * reader rows into SlideCategoryInfo objects. SlideManager calls Exists before Add, so through
 * that path a slide is linked to a given category at most once.
 */
using System;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;

namespace DSCommon
{
    /// <summary>
    /// 数据访问类:OleSlideCategory
    /// </summary>
    class OleSlideCategory : ISlideCategory
    {
        public OleSlideCategory()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int SlideID, int CategoryID)
        {
            // Both key columns are bound, so true means this exact slide/category link is present.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DSStore_SlideCategory");
            strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID ");
            OleDbParameter[] parameters = {
					new OleDbParameter("@SlideID", OleDbType.Integer,4),
					new OleDbParameter("@CategoryID", OleDbType.Integer,4)			};
            parameters[0].Value = SlideID;
            parameters[1].Value = CategoryID;

            return OleDbHelper.Exists(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SlideCategoryInfo model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into DSStore_SlideCategory(");
                strSql.Append("SlideID,CategoryID,SlideOrder)");
                strSql.Append(" values (");
                strSql.Append("@SlideID,@CategoryID,@SlideOrder)");
                OleDbParameter[] parameters = {
					new OleDbParameter("@SlideID", OleDbType.Integer,4),
					new OleDbParameter("@CategoryID", OleDbType.Integer,4),
					new OleDbParameter("@SlideOrder", OleDbType.Integer,4)};
                // The parameter order matches the column and VALUES order because OleDb binds by
                // position.
                parameters[0].Value = model.SlideID;
                parameters[1].Value = model.CategoryID;
                parameters[2].Value = model.SlideOrder;

                // Returns the number of inserted rows, not an identity; the pair itself identifies
                // the link.
                return OleDbHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(SlideCategoryInfo model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update DSStore_SlideCategory set ");
                strSql.Append("SlideOrder=@SlideOrder");
                // Only SlideOrder changes. The pair in the model selects the row, so a model with
                // another SlideID or CategoryID updates a different row or none.
                strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID");
                OleDbParameter[] parameters = {
					new OleDbParameter("@SlideOrder", OleDbType.Integer,4),
					new OleDbParameter("@SlideID", OleDbType.Integer,4),
					new OleDbParameter("@CategoryID", OleDbType.Integer,4)};
                // SlideOrder is bound first because @SlideOrder is the first placeholder in the
                // SQL, ahead of the WHERE parameters.
                parameters[0].Value = model.SlideOrder;
                parameters[1].Value = model.SlideID;
                parameters[2].Value = model.CategoryID;

                return OleDbHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int SlideID, int CategoryID)
        {

            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from DSStore_SlideCategory ");
                strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID ");
                OleDbParameter[] parameters = {
					new OleDbParameter("@SlideID", OleDbType.Integer,4),
					new OleDbParameter("@CategoryID", OleDbType.Integer,4)			};
                parameters[0].Value = SlideID;
                parameters[1].Value = CategoryID;

                return OleDbHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SlideCategoryInfo GetModel(int SlideID, int CategoryID)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select  top 1 SlideID,CategoryID,SlideOrder from DSStore_SlideCategory ");
                strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID ");
                OleDbParameter[] parameters = {
					new OleDbParameter("@SlideID", OleDbType.Integer,4),
					new OleDbParameter("@CategoryID", OleDbType.Integer,4)			};
                parameters[0].Value = SlideID;
                parameters[1].Value = CategoryID;

                // Stays null when no row matches the pair, so callers get null rather than an
                // empty object.
                SlideCategoryInfo model = null;
                using (OleDbDataReader dr = OleDbHelper.ExecuteReader(strSql.ToString(), parameters))
                {
                    if (dr.Read())
                    {
                        model = GetModel(dr);
                    }
                }
                return model;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<SlideCategoryInfo> GetList(string strWhere)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM DSStore_SlideCategory");
                // A null strWhere throws at Trim, and an empty or whitespace-only one returns
                // every row. Any other strWhere is inserted verbatim, so it must be a complete SQL
                // condition on this table's columns.
                if (!String.IsNullOrEmpty(strWhere.Trim()))
                {
                    strSql.Append(" WHERE " + strWhere);
                }

                // The row count from the reader overload is not used here; the returned list's
                // Count holds the same number.
                long count = 0;
                using (OleDbDataReader dr = OleDbHelper.ExecuteReader(strSql.ToString(), new OleDbParameter[0]))
                {
                    return GetList(dr, out count);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="count">总行数</param>
        /// <exception cref="NotSupportedException"></exception>
        public IList<SlideCategoryInfo> GetPageList(int pageSize, int pageIndex, out long count)
        {
            // Paging is not available for this data source, so every call throws.
            throw new NotSupportedException();
        }
        private SlideCategoryInfo GetModel(OleDbDataReader dr)
        {
            SlideCategoryInfo model = new SlideCategoryInfo();
            model.SlideID = DBHelper.GetInt(dr["SlideID"]);
            model.CategoryID = DBHelper.GetInt(dr["CategoryID"]);
            model.SlideOrder = DBHelper.GetInt(dr["SlideOrder"]);
            return model;
        }
        /// <summary>
        /// Reads every remaining row and increments count once per row, so count always equals
        /// list.Count. An empty result gives 0 and an empty list.
        /// </summary>
        private List<SlideCategoryInfo> GetList(OleDbDataReader dr, out long count)
        {
            count = 0;
            List<SlideCategoryInfo> list = new List<SlideCategoryInfo>();
            while (dr.Read())
            {
                count = count + 1;
                list.Add(GetModel(dr));
            }
            return list;
        }
        #endregion  BasicMethod

        /// <summary>
        /// 获取目录下的幻灯片数量
        /// </summary>
        /// <param name="categoryId">目录ID</param>
        /// <returns></returns>
        public int GetSlideCount(int categoryId)
        {
            string strSql = "Select Count(ID) From DSStore_SlideCategory Where CategoryID = @CategoryID ";
            OleDbParameter[] parameters = { new OleDbParameter("@CategoryID", categoryId) };

            object obj = OleDbHelper.ExecuteScalar(strSql, parameters);

            // A DBNull scalar maps to 0. Any other value goes through Convert.ToInt32, so three
            // linked slides give 3.
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }

    }
}
