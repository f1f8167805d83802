/*
 * Column map onto generic MainTable3, which TableWebTip also maps. Sort is the integer column
 * IntData1, addTime and editTime are DATETIME columns, and the other fields are text.
 */
namespace galleDex.SQLiteTables
{
    public class TablePaiban
    {
        public const string TableName = "MainTable3";

        public const string Name = "Name";
        public const string HTML = "sValue1";
        public const string Content = "sValue2";
        public const string Note = "TD1";
        public const string Record_Num = "TD2";
        public const string Sort = "IntData1";
        public const string addTime = "date1";
        public const string editTime = "date2";
        public TablePaiban()
        {

        }
    }
}
