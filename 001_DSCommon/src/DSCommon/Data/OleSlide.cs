/*
 * Maps SlideInfo objects to and from rows of the DSStore_Slide table through the OleDbHelper and
 * DBHelper utilities. Each method builds one SQL statement with OleDb parameters and runs it.
 * Depending on the method, it returns a scalar result, an affected-row count, or a SlideInfo
 * filled by the shared ReaderToModel. Add writes the new identity back into the model, so a caller
 * such as SlideManager can use model.ID right after inserting. GetSlide returns null when no row
 * has the Guid, and SlideManager uses that to choose between Add and Update.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;

namespace DSCommon
{
    /// <summary>
    /// 数据访问类:OleSlide
    /// </summary>
    class OleSlide : ISlide
    {
        public OleSlide()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ID)
        {
            // count(1) gives the number of rows with this ID. Any count above zero is reported as
            // existing.
            string strSql = @"select count(1) from DSStore_Slide Where ID=@ID";


            // OleDb binds parameters by their position in the collection, not by name, so the
            // array order must follow the order of placeholders in the SQL text; this holds for
            // every statement in this class.
            OleDbParameter[] parameters = {
					new OleDbParameter("@ID", OleDbType.Integer,4)			};
            parameters[0].Value = ID;

            // This overload opens its own connection and hands it to the helper; the using block
            // disposes the connection once the scalar has been read.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.ConnectionStringDSStore))
            {
                object obj = OleDbHelper.ExecuteScalar(conn, CommandType.Text, strSql, parameters);
                // A null or DBNull scalar is treated as not found, so Convert.ToInt32 is never
                // called on it.
                return ((obj != null) && obj != DBNull.Value && Convert.ToInt32(obj) > 0);
            }
        }

        /// <summary>
        /// Determines whether the specified slide guid exists.
        /// </summary>
        /// <param name="slideGuid">The slide GUID.</param>
        /// <returns>
        /// 	<c>true</c> if the specified slide GUID exists; otherwise, <c>false</c>.
        /// </returns>
        public bool Exists(string slideGuid)
        {
            string strSql = @"Select count(1) from DSStore_Slide Where Guid=@Guid";

            // The parameter type is inferred from the string value here, while GetSlide binds the
            // same column through an explicit 40-character VarChar.
            OleDbParameter[] parameters = { new OleDbParameter("@Guid",slideGuid) };
            return OleDbHelper.Exists(strSql, parameters);
        }

        /// <summary>
        /// 获取一张幻灯片的URL
        /// </summary>
        /// <param name="slideGuid">幻灯片GUID</param>
        /// <returns>幻灯片URL</returns>
        public string GetURL(string slideGuid)
        {
            string strSql = @"Select URL from DSStore_Slide Where Guid=@Guid";
            OleDbParameter[] parameters = { new OleDbParameter("@Guid", slideGuid) };
            object obj = OleDbHelper.ExecuteScalar(strSql, parameters);

            // A null scalar gives null. A DBNull URL is not null at this point, so DBNull.ToString
            // turns it into an empty string.
            if (obj != null)
            {
                return obj.ToString();
            }

            return null;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <exception cref="OleDbException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public int Add(SlideInfo model)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DSStore_Slide(");
            strSql.Append("[Guid],[Name],[Description],Barcode,CreatorID,ScanMachineInfo,URL,FileSize,LockUserID,LastLockTime,SlideType,ImgScanObjective,ImgScanRegion,ImgSize,Thumbnail,IsLocal,HasCategory,CreateTime)");
            strSql.Append(" values (");
            // The column list and the VALUES list pair up by position, so these 18 placeholders
            // must stay in the same order as the column names above and the parameter array below.
            // ID, UpdateTime and ImportTime are not listed, so the table supplies them.
            strSql.Append("@Guid,@Name,@Description,@Barcode,@CreatorID,@ScanMachineInfo,@URL,@FileSize,@LockUserID,@LastLockTime,@SlideType,@ImgScanObjective,@ImgScanRegion,@ImgSize,@Thumbnail,@IsLocal,@HasCategory,@CreateTime)");

            OleDbParameter[] parameters = {
					new OleDbParameter("@Guid", OleDbType.VarChar,40),
					new OleDbParameter("@Name", OleDbType.VarChar,256),
					new OleDbParameter("@Description", OleDbType.VarChar,512),
					new OleDbParameter("@Barcode", OleDbType.VarChar,20),
					new OleDbParameter("@CreatorID", OleDbType.Integer,4),
					new OleDbParameter("@ScanMachineInfo", OleDbType.VarChar,256),
					new OleDbParameter("@URL", OleDbType.VarChar,512),
					new OleDbParameter("@FileSize", OleDbType.BigInt,8),
					new OleDbParameter("@LockUserID", OleDbType.Integer,4),
					new OleDbParameter("@LastLockTime", OleDbType.Date),
					new OleDbParameter("@SlideType", OleDbType.Integer,4),
					new OleDbParameter("@ImgScanObjective", OleDbType.Single,8),
					new OleDbParameter("@ImgScanRegion", OleDbType.VarChar,256),
					new OleDbParameter("@ImgSize", OleDbType.VarChar,256),
					new OleDbParameter("@Thumbnail",OleDbType.Binary),
                    new OleDbParameter("@IsLocal",OleDbType.Boolean,1),
                    new OleDbParameter("@HasCategory",OleDbType.Boolean,1),
                    new OleDbParameter("@CreateTime", OleDbType.Date)
                    };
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
            // The decimal ImgScanObjective is sent as a Single parameter and read back as a
            // decimal in ReaderToModel, so it round-trips at single precision.
            parameters[11].Value = model.ImgScanObjective;
            parameters[12].Value = DBHelper.SetParmValue(model.ImgScanRegion);
            parameters[13].Value = DBHelper.SetParmValue(model.ImgSize);
            parameters[14].Value = DBHelper.SetParmValue(model.Thumbnail);
            parameters[15].Value = model.IsLocal;
            parameters[16].Value = model.HasCategory;
            parameters[17].Value = model.CreateTime;

            // ExecuteIdentity returns the new row's identity. Storing it in model.ID lets the same
            // object go straight to Update or be used for category links, as SlideManager does.
            model.ID=OleDbHelper.ExecuteIdentity(strSql.ToString(), parameters);
            return model.ID;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <exception cref="OleDbException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public int Update(SlideInfo model)
        {
            // Rewrites every column except ID, including UpdateTime and ImportTime, which Add
            // leaves out.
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
            // ID is the only filter, and all listed columns of that row are overwritten with the
            // model's values. The model must therefore carry every field, as one loaded by
            // GetSlide does.
            strSql.Append(" where ID=@ID ");

            // There are 21 parameters: the first 20 follow the SET order, and @ID comes last to
            // match the WHERE clause. A new column needs its parameter inserted at the same
            // position.
            OleDbParameter[] parameters = {
					new OleDbParameter("@Guid", OleDbType.VarChar,40),
					new OleDbParameter("@Name", OleDbType.VarChar,256),
					new OleDbParameter("@Description", OleDbType.VarChar,512),
					new OleDbParameter("@Barcode", OleDbType.VarChar,20),
					new OleDbParameter("@CreatorID", OleDbType.Integer,4),
					new OleDbParameter("@ScanMachineInfo", OleDbType.VarChar,256),
					new OleDbParameter("@CreateTime", OleDbType.Date),
					new OleDbParameter("@UpdateTime", OleDbType.Date),
					new OleDbParameter("@URL", OleDbType.VarChar,512),
					new OleDbParameter("@FileSize", OleDbType.BigInt,8),
					new OleDbParameter("@LockUserID", OleDbType.Integer,4),
					new OleDbParameter("@LastLockTime", OleDbType.Date),
					new OleDbParameter("@SlideType", OleDbType.Integer,4),
					new OleDbParameter("@ImgScanObjective", OleDbType.Single,8),
					new OleDbParameter("@ImgScanRegion", OleDbType.VarChar,256),
					new OleDbParameter("@ImgSize", OleDbType.VarChar,256),
					new OleDbParameter("@Thumbnail", OleDbType.Binary),
                    new OleDbParameter("@IsLocal", OleDbType.Boolean,1),
                    new OleDbParameter("@ImportTime", OleDbType.Date),
                    new OleDbParameter("@HasCategory", OleDbType.Boolean,1),
					new OleDbParameter("@ID", OleDbType.Integer,4)};
            parameters[0].Value = model.Guid;
            parameters[1].Value = model.Name;
            parameters[2].Value = DBHelper.SetParmValue(model.Description);
            parameters[3].Value = DBHelper.SetParmValue(model.Barcode);
            parameters[4].Value = DBHelper.SetParmValue(model.CreatorID);
            parameters[5].Value = DBHelper.SetParmValue(model.ScanMachineInfo);
            parameters[6].Value = model.CreateTime;
            parameters[7].Value = model.UpdateTime;
            parameters[8].Value = DBHelper.SetParmValue(model.URL);
            parameters[9].Value = model.FileSize;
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
            
            // Returns the affected-row count, which is 0 when no row has model.ID.
            return OleDbHelper.ExecuteNonQuery(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <exception cref="OleDbException"></exception>
        public int Delete(int ID)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from DSStore_Slide ");
            strSql.Append(" where ID=@ID ");
            OleDbParameter[] parameters = {
					new OleDbParameter("@ID", OleDbType.Integer,4)
			};
            parameters[0].Value = ID;

            // Returns the number of deleted rows, 0 when no row has this ID. Rows in
            // DSStore_SlideCategory that refer to the slide are not touched by this statement.
            return OleDbHelper.ExecuteNonQuery(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Loads the slide with the given ID, or returns null when none matches; top 1 limits the
        /// reader to at most one row.
        /// </summary>
        public DSCommon.SlideInfo GetModel(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            // select * must still return every column that ReaderToModel reads by name.
            strSql.Append("select  top 1 * from DSStore_Slide ");
            strSql.Append(" where ID=@ID ");
            OleDbParameter[] parameters = {
					new OleDbParameter("@ID", OleDbType.Integer,4)			};
            parameters[0].Value = ID;

            using (DbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.ConnectionStringDSStore, CommandType.Text, strSql.ToString(), parameters))
            {
                if (reader.Read())
                {
                    return ReaderToModel(reader);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Looks a slide up by its Guid and returns null when no row has it. SlideManager calls
        /// this first so an existing row is reused instead of inserted again.
        /// </summary>
        public SlideInfo GetSlide(string slideGuid)
        {
            StringBuilder strSql = new StringBuilder();
            // ReaderToModel indexes each of these columns by name, and a data reader throws for a
            // name missing from the result. A column dropped from this list must also be dropped
            // there.
            strSql.Append("select  top 1 ID,Guid,Name,Description,Barcode,CreatorID,ScanMachineInfo,CreateTime,UpdateTime,URL,FileSize,LockUserID,LastLockTime,SlideType,ImgScanObjective,ImgScanRegion,ImgSize,Thumbnail,IsLocal,ImportTime,HasCategory from DSStore_Slide ");
            strSql.Append(" where Guid=@Guid ");

            OleDbParameter[] parameters = {
					new OleDbParameter("@Guid", OleDbType.VarChar,40)			};
            parameters[0].Value = slideGuid;

            // ReaderToModel copies every value before the using block disposes the reader, so the
            // returned model does not depend on the open reader.
            using (DbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.ConnectionStringDSStore, CommandType.Text, strSql.ToString(), parameters))
            {
                if (reader.Read())
                {
                    return ReaderToModel(reader);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Copies the current reader row into a new SlideInfo. Callers must first have called
        /// Read() and received true.
        /// </summary>
        static private SlideInfo ReaderToModel(DbDataReader reader)
        {
            SlideInfo model = new SlideInfo();


            model.ID = DBHelper.GetInt(reader["ID"]);
            model.Guid = DBHelper.GetString(reader["GUID"]);
            model.Name = DBHelper.GetString(reader["Name"]);
            // These text columns use ToString directly, so a DBNull becomes an empty string rather
            // than null; Guid and Name instead go through DBHelper.GetString.
            model.Description = reader["Description"].ToString();
            model.Barcode = reader["Barcode"].ToString();
            model.CreatorID = DBHelper.GetNullableInt(reader["CreatorID"]);
            model.ScanMachineInfo = reader["ScanMachineInfo"].ToString();
            model.CreateTime = DBHelper.GetDateTime(reader["CreateTime"]);
            model.UpdateTime = DBHelper.GetDateTime(reader["UpdateTime"]);
            model.URL = reader["URL"].ToString();
            model.FileSize = DBHelper.GetLong(reader["FileSize"]);
            // CreatorID, LockUserID and LastLockTime map to nullable properties, which keeps a
            // missing value distinct from 0 or DateTime.MinValue.
            model.LockUserID = DBHelper.GetNullableInt(reader["LockUserID"]);
            model.LastLockTime = DBHelper.GetNullableDateTime(reader["LastLockTime"]);
            model.SlideType = DBHelper.GetInt(reader["SlideType"]);
            model.ImgScanObjective = DBHelper.GetDecimal(reader["ImgScanObjective"]);
            model.ImgScanRegion = reader["ImgScanRegion"].ToString();
            model.ImgSize = reader["ImgSize"].ToString();
            // The as cast yields null when the column holds DBNull, so a slide without a thumbnail
            // gets a null array.
            model.Thumbnail = reader["Thumbnail"] as byte[];
            model.IsLocal = DBHelper.GetBool(reader["IsLocal"]);
            model.ImportTime = DBHelper.GetDateTime(reader["ImportTime"]);
            model.HasCategory = DBHelper.GetBool(reader["HasCategory"]);

            return model;
        }
        #endregion  BasicMethod

    }
}
