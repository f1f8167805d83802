/*
 * Column map onto MainTable2, the same table TableSet uses for settings. These rows therefore
 * share the Name column read by DbOp.GetValueByName.
 */
namespace galleDex.SQLiteTables
{
    public class TableRestore
    {
        public const string TableName = "MainTable2";

        public const string Name = "Name";
        public const string XML = "sValue1";
        public const string isLock = "IntData1";//是否锁定功能
        public const string sType = "sValue2";
        public const string Html = "TD1";
        public const string Record_Num = "TD2";
        public const string addTime = "date1";
        public TableRestore()
        {

        }
    }
}
