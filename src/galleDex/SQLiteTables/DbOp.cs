/*
 * SQLite helpers over one generic schema. CreateTable builds fifteen identical tables, MainTable1
 * to MainTable15. SetSysNameValue upserts a value by Name into sValue1. GetValueByName creates the
 * database if its file is missing and reads sValue1 from the first row with that Name. The Table*
 * classes map their fields onto these generic columns.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using quadaDexDb;

namespace galleDex.SQLiteTables
{
    /// <summary>
    /// 用于操作SQLITE数据库
    /// </summary>
    public class DbOp
    {
        public static void CreateTable(String ConnStr)
        {
            CreateTable(ConnStr, true);
        }

        /// <summary>
        /// The connection string is split on '|', and its first part is the file path with
        /// "&lt;app&gt;" replaced by the startup folder. When failIfExist is set and that file
        /// exists, nothing is created, so tables missing from an existing file are not added.
        /// </summary>
        public static void CreateTable(String ConnStr, bool failIfExist)
        {
            if (ConnStr == null) return;
            string[] constr = ConnStr.Split('|');
            if ((constr.Length >= 1) && (failIfExist))
            {
                if (File.Exists(constr[0].Replace("<app>", Application.StartupPath)))//数据源中的文件存在时跳出函数
                    return;
            }

            IDbInterface db2 = new SQLiteDataProvider();
            if (db2.ConnDb(ConnStr) == RESULT_PARA.CONN_OK)
            {
                // Text columns use NOCASE, so a Name lookup matches regardless of ASCII letter
                // case.
                String TableSettinStr = "([ID] INTEGER PRIMARY KEY,[Name] TEXT COLLATE NOCASE,[sValue1] TEXT COLLATE NOCASE,[sValue2] TEXT COLLATE NOCASE,[TD1] TEXT COLLATE NOCASE, [TD2] TEXT COLLATE NOCASE, [TD3] TEXT COLLATE NOCASE, [TD4] TEXT COLLATE NOCASE, [TD5] TEXT COLLATE NOCASE, [IntData1] INTEGER DEFAULT 0, [IntData2] INTEGER DEFAULT 0, [IntData3] INTEGER DEFAULT 0, [floatData1] FLOAT DEFAULT 0, [floatData2] FLOAT DEFAULT 0, [floatData3] FLOAT DEFAULT 0, [floatData4] FLOAT DEFAULT 0, [floatData5] FLOAT, [date1] DATETIME, [date2] DATETIME, [date3] DATETIME, [date4] DATETIME, [date5] DATETIME);";
                // The loop bound i < 16 yields MainTable1 to MainTable15.
                for (int i = 1; i < 16; i++)
                {
                    db2.ExecuteNonQuery("CREATE TABLE MainTable" + i.ToString() + " " + TableSettinStr);
                }
            }
            db2.Free();
        }

        /// <summary>
        /// 修改SQLite系统设置值
        /// </summary>
        /// <param name="sql_connstr"></param>
        /// <param name="Name"></param>
        /// <param name="Value"></param>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public static int SetSysNameValue(String sql_connstr, string Name, string Value, string TableName)
        {
            IDbInterface db2 = new SQLiteDataProvider();
            if (db2.ConnDb(sql_connstr) == RESULT_PARA.CONN_OK)
            {
                RyQuickSQL rqs = new RyQuickSQL(TableName);
                rqs.AddField("sValue1", Value);
                // Each write stamps date2 with the current local time.
                rqs.AddField("date2", DateTime.Now);

                rqs.AddField("Name", Name);
                // The UPDATE changes every row with that Name. Only when no row is affected is a
                // new row inserted. The method returns 1 whenever the connection opens, whatever
                // the writes did, and 0 only when the connection fails.
                if (db2.ExecuteNonQuery(rqs.GetUpdateSQL() + " where Name=@Name", rqs) == 0)
                {
                    db2.ExecuteNonQuery(rqs.GetInsertSQL(), rqs);
                }
                db2.Free();
                return 1;
            }
            else
            {
                db2.Free();
                return 0;
            }
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="constr"></param>
        /// <param name="Name"></param>
        /// <param name="TableName"></param>
        /// <param name="defValue"></param>
        /// <returns></returns>
        public static string GetValueByName(String constr, string Name, string TableName, string defValue)
        {
            String tValue = defValue;

            // This creates the file and tables on first use, so a read against a new path finds no
            // row and returns defValue.
            CreateTable(constr);

            DataProvider dp = new DataProvider();

            quadaDexDb.IDbInterface db2 = new SQLiteDataProvider();
            if (db2.ConnDb(constr) == RESULT_PARA.CONN_OK)
            {
                RyQuickSQL qsql = new RyQuickSQL(TableName);
                qsql.AddParameter("@Name", Name);
                DataSet ds = db2.ReadData("select * from " + TableName + " where Name=@Name", qsql);
                if (dp.HaveData(ds))
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    // When several rows share the Name, the first row returned is used, and the
                    // query sets no order. A NULL sValue1 comes back as "", not as defValue.
                    tValue = dr["sValue1"].ToString();
                }
            }
            db2.Free();

            return tValue;
        }
    }
}
