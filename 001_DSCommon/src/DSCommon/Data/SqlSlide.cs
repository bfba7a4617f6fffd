/*
 * Reads and writes rows of the DSStore_Slide table as SlideInfo objects through SqlHelper. It
 * covers the ISlide operations plus lookups by ID and by GUID. Each method builds parameterised
 * SQL, fills a SqlParameter array by position and runs it with a SqlHelper scalar, non-query or
 * reader call. Both single-row reads hand the reader's current row to ReaderToModel, which reads
 * columns by name, so any query feeding it must return every column it reads. Add writes the
 * generated identity back into the model it was given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Syvator.Utils;
using System.Text;

namespace DSCommon
{
    /// <summary>
    /// 数据访问类:Slide
    /// </summary>
    internal class SqlSlide : ISlide
    {
        public SqlSlide()
        { }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ID)
        {
            // Unlike the other methods here, this one opens its own SqlConnection on
            // SqlHelper.ConnectionStringDSStore and passes it to ExecuteScalar. The using block
            // disposes that connection when the method returns.
            string sql = "select count(1) from DSStore_Slide Where ID=@ID";
            SqlParameter[] parameters = { new SqlParameter("@ID", SqlDbType.Int, 4) };
            parameters[0].Value = ID;

            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringDSStore))
            {
                object result = SqlHelper.ExecuteScalar(connection, CommandType.Text, sql, parameters);
                // count(1) always yields a number, but a null or DBNull scalar is still treated as
                // not found. Any count above zero returns true.
                return (result != null && result != DBNull.Value && Convert.ToInt32(result) > 0);
            }

        }

        public bool Exists(string slideGuid)
        {
            // Matches on the Guid column only; SqlHelper.Exists turns the count query into the
            // boolean.
            string sql = "Select count(1) from DSStore_Slide Where Guid=@Guid";
            return SqlHelper.Exists(sql, new SqlParameter("@Guid", slideGuid));
        }

        /// <summary>
        /// Not part of ISlide, so callers need a SqlSlide reference to use it.
        /// </summary>
        public string GetURL(string slideGuid)
        {
            string sql = "Select URL from DSStore_Slide Where Guid=@Guid";
            object url = SqlHelper.ExecuteScalar(sql, new SqlParameter("@Guid", slideGuid));
            // A null scalar gives null. Any other value goes through ToString, so a NULL URL
            // column comes back as an empty string, because DBNull.ToString returns one.
            return url != null ? url.ToString() : null;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SlideInfo model)
        {
            // ID, UpdateTime and ImportTime are not in the column list, so on insert they take
            // whatever the table itself supplies.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DSStore_Slide(");
            strSql.Append("[Guid],[Name],[Description],Barcode,CreatorID,ScanMachineInfo,URL,FileSize,LockUserID,LastLockTime,SlideType,ImgScanObjective,ImgScanRegion,ImgSize,Thumbnail,IsLocal,HasCategory,CreateTime)");
            strSql.Append(" values (");
            strSql.Append("@Guid,@Name,@Description,@Barcode,@CreatorID,@ScanMachineInfo,@URL,@FileSize,@LockUserID,@LastLockTime,@SlideType,@ImgScanObjective,@ImgScanRegion,@ImgSize,@Thumbnail,@IsLocal,@HasCategory,@CreateTime)");
            // Appending SELECT @@IDENTITY makes the batch return the last identity value created
            // in the session, and that value is the scalar read below.
            strSql.Append(";SELECT @@IDENTITY");
            SqlParameter[] parameters = {
					new SqlParameter("@Guid", SqlDbType.VarChar,40),
					new SqlParameter("@Name", SqlDbType.NVarChar,256),
					new SqlParameter("@Description", SqlDbType.NVarChar,512),
					new SqlParameter("@Barcode", SqlDbType.VarChar,20),
					new SqlParameter("@CreatorID", SqlDbType.Int,4),
					new SqlParameter("@ScanMachineInfo", SqlDbType.NVarChar,256),
					new SqlParameter("@URL", SqlDbType.NVarChar,512),
					new SqlParameter("@FileSize",SqlDbType.BigInt,8),
					new SqlParameter("@LockUserID", SqlDbType.Int,4),
					new SqlParameter("@LastLockTime", SqlDbType.DateTime),
					new SqlParameter("@SlideType", SqlDbType.Int,4),
					new SqlParameter("@ImgScanObjective",SqlDbType.Float,8),
					new SqlParameter("@ImgScanRegion", SqlDbType.VarChar,256),
					new SqlParameter("@ImgSize",SqlDbType.VarChar,256),
					new SqlParameter("@Thumbnail",SqlDbType.Binary),
					new SqlParameter("@IsLocal",SqlDbType.Bit,1),
                    new SqlParameter("@HasCategory",SqlDbType.Bit,1),
                    new SqlParameter("@CreateTime",SqlDbType.DateTime)
                    };
            // Each index must match its parameter's position in the array above. Guid, URL,
            // FileSize, SlideType, ImgScanObjective, IsLocal, HasCategory and CreateTime are
            // assigned raw; the rest go through DBHelper.SetParmValue.
            parameters[0].Value = model.Guid;
            parameters[1].Value = DBHelper.SetParmValue(model.Name);
            parameters[2].Value = DBHelper.SetParmValue(model.Description);
            parameters[3].Value = DBHelper.SetParmValue(model.Barcode);
            parameters[4].Value = DBHelper.SetParmValue(model.CreatorID);
            parameters[5].Value = DBHelper.SetParmValue(model.ScanMachineInfo);
            parameters[6].Value = model.URL;
            parameters[7].Value = model.FileSize;
            parameters[8].Value = DBHelper.SetParmValue(model.LockUserID);
            parameters[9].Value = DBHelper.SetParmValue(model.LastLockTime);
            parameters[10].Value = model.SlideType;
            parameters[11].Value = model.ImgScanObjective;
            parameters[12].Value = DBHelper.SetParmValue(model.ImgScanRegion);
            parameters[13].Value = DBHelper.SetParmValue(model.ImgSize);
            parameters[14].Value = DBHelper.SetParmValue(model.Thumbnail);
            parameters[15].Value = model.IsLocal;
            parameters[16].Value = model.HasCategory;
            parameters[17].Value = model.CreateTime;
            // The identity from the batch is converted by DBHelper.GetInt, stored on the passed
            // model and also returned, so the caller's object carries its new ID after the call.
            object id = SqlHelper.ExecuteScalar(strSql.ToString(), parameters);
            model.ID = DBHelper.GetInt(id);
            return model.ID;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(SlideInfo model)
        {
            // Overwrites every column except ID on the row whose ID equals model.ID, including
            // CreateTime, UpdateTime and ImportTime. The model must therefore hold the values to
            // keep, not just the changed ones.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DSStore_Slide set ");
            strSql.Append("[Guid]=@Guid,");
            strSql.Append("[Name]=@Name,");
            strSql.Append("[Description]=@Description,");
            strSql.Append("Barcode=@Barcode,");
            strSql.Append("CreatorID=@CreatorID,");
            strSql.Append("ScanMachineInfo=@ScanMachineInfo,");
            strSql.Append("CreateTime=@CreateTime,");
            strSql.Append("UpdateTime=@UpdateTime,");
            strSql.Append("URL=@URL,");
            strSql.Append("FileSize=@FileSize,");
            strSql.Append("LockUserID=@LockUserID,");
            strSql.Append("LastLockTime=@LastLockTime,");
            strSql.Append("SlideType=@SlideType,");
            strSql.Append("ImgScanObjective=@ImgScanObjective,");
            strSql.Append("ImgScanRegion=@ImgScanRegion,");
            strSql.Append("ImgSize=@ImgSize,");
            strSql.Append("Thumbnail=@Thumbnail,");
            strSql.Append("IsLocal=@IsLocal,");
            strSql.Append("ImportTime=@ImportTime,");
            strSql.Append("HasCategory=@HasCategory");
            strSql.Append(" where ID=@ID ");
            SqlParameter[] parameters = {
					new SqlParameter("@Guid", SqlDbType.VarChar,40),
					new SqlParameter("@Name", SqlDbType.NVarChar,256),
					new SqlParameter("@Description", SqlDbType.NVarChar,512),
					new SqlParameter("@Barcode", SqlDbType.VarChar,20),
					new SqlParameter("@CreatorID", SqlDbType.Int,4),
					new SqlParameter("@ScanMachineInfo", SqlDbType.NVarChar,256),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@URL", SqlDbType.NVarChar,512),
					new SqlParameter("@FileSize", SqlDbType.BigInt,8),
					new SqlParameter("@LockUserID", SqlDbType.Int,4),
					new SqlParameter("@LastLockTime", SqlDbType.DateTime),
					new SqlParameter("@SlideType", SqlDbType.Int,4),
					new SqlParameter("@ImgScanObjective", SqlDbType.Float,8),
					new SqlParameter("@ImgScanRegion", SqlDbType.VarChar,256),
					new SqlParameter("@ImgSize", SqlDbType.VarChar,256),
					new SqlParameter("@Thumbnail",SqlDbType.Binary),
					new SqlParameter("@IsLocal", SqlDbType.Bit,1),
					new SqlParameter("@ImportTime", SqlDbType.DateTime),
                    new SqlParameter("@HasCategory",SqlDbType.Bit,1),
					new SqlParameter("@ID", SqlDbType.Int,4)};
            // Indices follow the parameter array, with @ID last at index 20. Here URL and FileSize
            // are wrapped in DBHelper.SetParmValue while Name is not, the reverse of Add.
            parameters[0].Value = model.Guid;
            parameters[1].Value = model.Name;
            parameters[2].Value = DBHelper.SetParmValue(model.Description);
            parameters[3].Value = DBHelper.SetParmValue(model.Barcode);
            parameters[4].Value = DBHelper.SetParmValue(model.CreatorID);
            parameters[5].Value = DBHelper.SetParmValue(model.ScanMachineInfo);
            parameters[6].Value = model.CreateTime;
            parameters[7].Value = model.UpdateTime;
            parameters[8].Value = DBHelper.SetParmValue(model.URL);
            parameters[9].Value = DBHelper.SetParmValue(model.FileSize);
            parameters[10].Value = DBHelper.SetParmValue(model.LockUserID);
            parameters[11].Value = DBHelper.SetParmValue(model.LastLockTime);
            parameters[12].Value = model.SlideType;
            parameters[13].Value = model.ImgScanObjective;
            parameters[14].Value = DBHelper.SetParmValue(model.ImgScanRegion);
            parameters[15].Value = DBHelper.SetParmValue(model.ImgSize);
            parameters[16].Value = DBHelper.SetParmValue(model.Thumbnail);
            parameters[17].Value = model.IsLocal;
            parameters[18].Value = model.ImportTime;
            parameters[19].Value = model.HasCategory;
            parameters[20].Value = model.ID;

            return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int ID)
        {

            // Removes only the DSStore_Slide row; DSStore_SlideCategory rows that carry this
            // slide's ID are not touched by this statement.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DSStore_Slide ");
            strSql.Append(" where ID=@ID ");
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)
			};
            parameters[0].Value = ID;

            return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SlideInfo GetModel(int ID)
        {

            // Not part of ISlide. Selecting * lets ReaderToModel find each column it reads by
            // name, and top 1 limits the result to a single row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 * from DSStore_Slide ");
            strSql.Append(" where ID=@ID ");
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)
			};
            parameters[0].Value = ID;

            // The using block disposes the reader after the first row is mapped, or when no row is
            // found; no row gives null.
            using (var dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringDSStore, CommandType.Text, strSql.ToString(), parameters))
            {
                if (dataReader.Read())
                {
                    return ReaderToModel(dataReader);
                }
                else
                {
                    return null;
                }
            }
        }

        public SlideInfo GetSlide(string slideGuid)
        {
            StringBuilder strSql = new StringBuilder();
            // This explicit column list must keep every column ReaderToModel reads, because the
            // reader's name indexer throws IndexOutOfRangeException for a name missing from the
            // result set.
            strSql.Append("select  top 1 ID,Guid,Name,Description,Barcode,CreatorID,ScanMachineInfo,CreateTime,UpdateTime,URL,FileSize,LockUserID,LastLockTime,SlideType,ImgScanObjective,ImgScanRegion,ImgSize,Thumbnail,IsLocal,ImportTime,HasCategory from DSStore_Slide ");
            strSql.Append(" where Guid=@Guid ");
            SqlParameter[] parameters = {
					new SqlParameter("@Guid", SqlDbType.VarChar,40)
			};
            // If several rows share a Guid, top 1 without an ORDER BY returns one of them with no
            // defined choice.
            parameters[0].Value = slideGuid;

            using (var dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringDSStore, CommandType.Text, strSql.ToString(), parameters))
            {
                if (dataReader.Read())
                {
                    return ReaderToModel(dataReader);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps the reader's current row, so the caller must have called Read and got true first.
        /// </summary>
        private static SlideInfo ReaderToModel(System.Data.Common.DbDataReader reader)
        {
            SlideInfo model = new SlideInfo();
            model.ID = DBHelper.GetInt(reader["ID"]);
            // The name GUID still finds the Guid column, because the data reader falls back to a
            // case-insensitive name match when no exact-case column exists.
            model.Guid = DBHelper.GetString(reader["GUID"]);
            model.Name = DBHelper.GetString(reader["Name"]);
            // Text columns read with ToString turn NULL into an empty string, since
            // DBNull.ToString returns one; Guid and Name go through DBHelper.GetString instead.
            model.Description = reader["Description"].ToString();
            model.Barcode = reader["Barcode"].ToString();
            model.CreatorID = DBHelper.GetNullableInt(reader["CreatorID"]);
            model.ScanMachineInfo = reader["ScanMachineInfo"].ToString();
            model.CreateTime = DBHelper.GetDateTime(reader["CreateTime"]);
            model.UpdateTime = DBHelper.GetDateTime(reader["UpdateTime"]);
            model.URL = reader["URL"].ToString();
            model.FileSize = DBHelper.GetLong(reader["FileSize"]);
            model.LockUserID = DBHelper.GetNullableInt(reader["LockUserID"]);
            model.LastLockTime = DBHelper.GetNullableDateTime(reader["LastLockTime"]);
            model.SlideType = DBHelper.GetInt(reader["SlideType"]);
            model.ImgScanObjective = DBHelper.GetDecimal(reader["ImgScanObjective"]);
            model.ImgScanRegion = reader["ImgScanRegion"].ToString();
            model.ImgSize = reader["ImgSize"].ToString();
            // The as cast yields null for a NULL Thumbnail, because DBNull is not a byte array.
            model.Thumbnail = reader["Thumbnail"] as byte[];
            model.IsLocal = DBHelper.GetBool(reader["IsLocal"]);
            // ImportTime and UpdateTime are read here even though Add never writes them; Update
            // does.
            model.ImportTime = DBHelper.GetDateTime(reader["ImportTime"]);
            model.HasCategory = DBHelper.GetBool(reader["HasCategory"]);

            return model;
        }
        #endregion  BasicMethod
    }
}
