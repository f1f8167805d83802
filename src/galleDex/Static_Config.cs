/*
 * Process-wide static state. It holds the current department in two synchronized forms, the list
 * of extra departments, the private and group authority sets read by AuthList2, connection
 * settings, and a table of tasks under edit. IsInGroupDid and GetDidsSQL both derive a user's data
 * scope from DivisionDId_int together with DidGroups.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DyAPI.API;
using quadaDex;
using quadaDexDb;
using galleDex.SQLiteTables;

namespace galleDex
{
    public static class Static_Config
    {

        /// <summary>
        /// Each call returns a new provider, not a shared instance.
        /// </summary>
        public static IDbInterface DataProvider()
        {
            //直接实例化SqlDataProvider对象
            return new SqlDataProvider();
        }

        /// <summary>
        /// 当前工作部门ID
        /// </summary>
        public static DidAPI.DidEnum DivisionDId
        {
            get { return m_DivisionDId; }
            // Each setter also updates the other backing field, the int by cast and the enum
            // through DidAPI.GetDid, so the two views never disagree. Both start at -1.
            set
            {
                m_DivisionDId = value;
                m_DivisionDId_int = (int)value;
            }
        }
        /// <summary>
        /// 当前工作部门ID
        /// </summary>
        public static int DivisionDId_int
        {
            get { return m_DivisionDId_int; }
            set
            {
                m_DivisionDId_int = value;
                m_DivisionDId = DidAPI.GetDid(value);
            }
        }

        /// <summary>
        /// 判断给出的did是否属于自己管辖的did范围
        /// </summary>
        /// <param name="Did"></param>
        /// <returns></returns>
        public static Boolean IsInGroupDid(int Did)
        {
            // True for the current department or any id in DidGroups, delimited by any of
            // SplitStr. For example, DidGroups "3;5" matches 5 but not 50.
            if (Did == Static_Config.DivisionDId_int)
            {
                return true;
            }
            else if (VarExtension.IndexOfEx("," + Static_Config.DidGroups.Replace(';', ',').Replace('|', ',') + ",", "," + Did.ToString() + ",") >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取数据权限SQL，如果是超级管理员，则不使用group部门
        /// </summary>
        /// <param name="GroupField"></param>
        /// <returns></returns>
        public static string GetDidsSQL(string GroupField)
        {
            // Admins get an empty string, meaning no department filter at all.
            if (MyAuthPrivate.AdminAuth == 1) return "";
            string condition = "";
            // For example, with DidGroups "3;x;5", GroupField "did" and current department 7, the
            // result is " and ((did=3 or did=5) or did=7)". Non-numeric entries are skipped, so
            // only integers reach the SQL. An empty list gives " and (did=7)". The leading " and "
            // means the result must follow an existing WHERE clause.
            string[] dids = DidGroups.Split(SplitStr);
            for (int i = 0; i < dids.Length; i++)
            {
                if (dids[i].Length == 0) continue;
                if (!int.TryParse(dids[i], out _)) continue;
                if (condition.Length != 0) condition += " or ";
                condition += (GroupField + "=" + dids[i]);
            }
            if (condition.Length != 0)
                condition = " and ((" + condition + ") or " + GroupField + "=" + DivisionDId_int + ")";
            else
                condition = " and (" + GroupField + "=" + DivisionDId_int + ")";
            return condition;
        }

        public static string ProcessMemoryId { get; set; }

        #region 当前处于编辑状态的任务

        public static void AddTask(string name)
        {
            // A duplicate name is ignored, so the stored value stays the timestamp of the first
            // add.
            if (RunTasks.ContainsKey(name) == false) RunTasks.Add(name, VarExtension.ToInt64(DateTime.Now));
        }
        public static int RunTaskCount()
        {
            return RunTasks.Count;
        }
        public static void DelTask(string name)
        {
            if (RunTasks.ContainsKey(name)) RunTasks.Remove(name);
        }

        #endregion
        /// <summary>
        /// 默认的web服务器网址
        /// </summary>
        public static string WebServerSite = "http://web-server.example:8081";
        /// <summary>
        /// 重名新后台的web服务器，赛事服务器网址
        /// </summary>
        public static string WinServerSite = "http://web-server.example:1881";

        #region 2015-07-31 加入web系统的用户概念。
        public static int WebUserId { set; get; } = -1;
        private static DidAPI.DidEnum m_DivisionDId = (DidAPI.DidEnum)(-1);
        private static int m_DivisionDId_int = -1;
        public static string DidGroups { set; get; } = "";
        public static RyAuthority MyAuthGroup { set; get; } = new RyAuthority();
        #endregion

        #region 2018-01-15 踢人参数
        public static string Process_SQLCon { get; set; } = "Data Source=192.168.1.193;Initial Catalog=qoData;Persist Security Info=False;User ID=sa;Password=<password>;pooling=false";
        public static string Process_MySQLCon { get; set; } = "Database=process;Data Source=192.168.1.193;User Id=root;Password=<password>;pooling=false;CharSet=utf8mb4;port=3306;Allow User Variables=True;";

        public static string Hosts { set; get; } = "";
        public static RyAuthority MyAuthPrivate { set; get; } = new RyAuthority();

        /// <summary>
        /// GetDidsSQL splits on these characters, and IsInGroupDid converts the same three
        /// characters to commas.
        /// </summary>
        public static readonly Char[] SplitStr = new char[] { ',', ';', '|' };

        #endregion

        /// <summary>
        /// 记录正在执行的任务
        /// </summary>
        private static readonly Hashtable RunTasks = new Hashtable();
    }
    
}
