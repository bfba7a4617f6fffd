/*
 * Reads and writes DSStore_SlideCategory rows, each holding a SlideID, a CategoryID and a
 * SlideOrder, as SlideCategoryInfo objects via SqlHelper. A row is addressed by its SlideID and
 * CategoryID pair: Exists, Update, Delete and GetModel all filter on both. Queries that return
 * rows pass the reader to the private GetModel(SqlDataReader) mapper, once for a single row or in
 * a loop through the private GetList(SqlDataReader, out long). GetSlideCount counts the rows for
 * one category across all slides.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Syvator.Utils;
using System.Text;
using System.Collections.Generic;

namespace DSCommon
{
    /// <summary>
    /// 数据访问类:SlideCategory
    /// </summary>
    internal class SqlSlideCategory : ISlideCategory
    {
        public SqlSlideCategory()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int SlideID, int CategoryID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DSStore_SlideCategory");
            // True only when one row matches both SlideID and CategoryID; a row matching just one
            // of them does not count.
            strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID ");
            SqlParameter[] parameters = {
					new SqlParameter("@SlideID", SqlDbType.Int,4),
					new SqlParameter("@CategoryID", SqlDbType.Int,4)			};
            parameters[0].Value = SlideID;
            parameters[1].Value = CategoryID;

            return SqlHelper.Exists(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SlideCategoryInfo model)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Inserts without checking Exists first, so what a repeated SlideID and CategoryID
                // pair does depends on the table's own constraints.
                strSql.Append("insert into DSStore_SlideCategory(");
                strSql.Append("SlideID,CategoryID,SlideOrder)");
                strSql.Append(" values (");
                strSql.Append("@SlideID,@CategoryID,@SlideOrder)");
                SqlParameter[] parameters = {
					new SqlParameter("@SlideID", SqlDbType.Int,4),
					new SqlParameter("@CategoryID", SqlDbType.Int,4),
					new SqlParameter("@SlideOrder", SqlDbType.Int,4)};
                parameters[0].Value = model.SlideID;
                parameters[1].Value = model.CategoryID;
                parameters[2].Value = model.SlideOrder;

                return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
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
                // Only SlideOrder changes. SlideID and CategoryID pick the row and cannot be
                // changed here; moving a slide to another category takes Delete and then Add.
                strSql.Append("update DSStore_SlideCategory set ");
                strSql.Append("SlideOrder=@SlideOrder");
                strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID");
                // The array order differs from the order in the SQL. That is harmless, because
                // SqlClient binds @-named parameters by name, but the index assignments below must
                // still match this array.
                SqlParameter[] parameters = {
					new SqlParameter("@CategoryID", SqlDbType.Int,4),
					new SqlParameter("@SlideOrder", SqlDbType.Int,4),
					new SqlParameter("@SlideID", SqlDbType.Int,4)};
                parameters[0].Value = model.CategoryID;
                parameters[1].Value = model.SlideOrder;
                parameters[2].Value = model.SlideID;

                return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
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
                SqlParameter[] parameters = {
					new SqlParameter("@SlideID", SqlDbType.Int,4),
					new SqlParameter("@CategoryID", SqlDbType.Int,4)			};
                parameters[0].Value = SlideID;
                parameters[1].Value = CategoryID;

                return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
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
                // Selects exactly the three columns the private GetModel reads.
                strSql.Append("select  top 1 SlideID,CategoryID,SlideOrder from DSStore_SlideCategory ");
                strSql.Append(" where SlideID=@SlideID and CategoryID=@CategoryID ");
                SqlParameter[] parameters = {
					new SqlParameter("@SlideID", SqlDbType.Int,4),
					new SqlParameter("@CategoryID", SqlDbType.Int,4)			};
                parameters[0].Value = SlideID;
                parameters[1].Value = CategoryID;

                // Stays null when no row matches, and that null is what the caller receives.
                SlideCategoryInfo model = null;
                using (var  dataReader = SqlHelper.ExecuteReader(strSql.ToString(), parameters))
                {
                    if (dataReader.Read())
                    {
                        // Calls the private GetModel(SqlDataReader) overload, not this method
                        // recursively.
                        model = GetModel(dataReader);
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
                // strWhere must not be null, since Trim is called on it. Empty or whitespace-only
                // text returns every row; any other text is appended after WHERE exactly as given,
                // so it must be a complete SQL condition.
                if (!String.IsNullOrEmpty(strWhere.Trim()))
                {
                    strSql.Append(" WHERE " + strWhere);
                }
                long count = 0;
                // An empty parameter array is passed, so a condition can only use literal values,
                // not @ placeholders.
                using (SqlDataReader dataReader = SqlHelper.ExecuteReader(strSql.ToString(), new SqlParameter[] { }))
                {
                    // Returning inside the using still disposes the reader, but only after GetList
                    // has copied every row into the list.
                    return GetList(dataReader, out count);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 从DataReader中读取数据为Model实体类(私有方法)
        /// </summary>
        private SlideCategoryInfo GetModel(SqlDataReader dr)
        {
            // Reads the reader's current row, so the caller must have positioned it with a
            // successful Read.
            SlideCategoryInfo model = new SlideCategoryInfo();
            model.SlideID = DBHelper.GetInt(dr["SlideID"]);
            model.CategoryID = DBHelper.GetInt(dr["CategoryID"]);
            model.SlideOrder = DBHelper.GetInt(dr["SlideOrder"]);
            return model;
        }
        /// <summary>
        /// 从DataReader中读取数据列表(私有方法)
        /// </summary>
        private List<SlideCategoryInfo> GetList(SqlDataReader dr, out long count)
        {
            // count ends equal to the list's length. An empty result gives an empty list, not
            // null.
            count = 0;
            List<SlideCategoryInfo> list = new List<SlideCategoryInfo>();
            while (dr.Read())
            {
                count++;
                list.Add(GetModel(dr));
            }
            return list;
        }
        #endregion  BasicMethod


        public int GetSlideCount(int categoryId)
        {
            // COUNT(ID) skips rows whose ID is NULL. A null or DBNull scalar is mapped to 0 below.
            string sql = "Select Count(ID) From DSStore_SlideCategory Where CategoryID = @CategoryID ";
            object count= SqlHelper.ExecuteScalar(sql, new SqlParameter("@CategoryID", categoryId));
            if (count == null || count == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(count);
        }
    }
}
