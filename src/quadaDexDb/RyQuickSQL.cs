using System.Collections.Generic;
using System.Text;

namespace quadaDexDb
{
    /// <summary>
    /// Builds the update and insert SQL of one table from its fields; the fields and the extra
    /// parameters are all bound when it is handed to a data provider.
    /// </summary>
    public class RyQuickSQL
    {
        public string TableName { get; }
        /// <summary>
        /// Fields, by name without '@', in the order they were added.
        /// </summary>
        public List<KeyValuePair<string, object>> Fields { get; } = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// Extra parameters, by name with '@'.
        /// </summary>
        public List<KeyValuePair<string, object>> Parameters { get; } = new List<KeyValuePair<string, object>>();

        public RyQuickSQL(string tableName)
        {
            TableName = tableName;
        }

        public void AddField(string name, object value)
        {
            Fields.Add(new KeyValuePair<string, object>(name.TrimStart('@'), value));
        }

        public void AddParameter(string name, object value)
        {
            Parameters.Add(new KeyValuePair<string, object>(name.StartsWith("@") ? name : "@" + name, value));
        }

        /// <summary>
        /// Every field and parameter, by name with '@'.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> AllParameters()
        {
            foreach (var f in Fields) yield return new KeyValuePair<string, object>("@" + f.Key, f.Value);
            foreach (var p in Parameters) yield return p;
        }

        /// <summary>
        /// update T set f=@f,...
        /// </summary>
        public string GetUpdateSQL()
        {
            var sb = new StringBuilder("update " + TableName + " set ");
            for (int i = 0; i < Fields.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(Fields[i].Key).Append("=@").Append(Fields[i].Key);
            }
            return sb.ToString();
        }

        /// <summary>
        /// insert into T (f,...) values (@f,...)
        /// </summary>
        public string GetInsertSQL()
        {
            var names = new List<string>();
            foreach (var f in Fields) names.Add(f.Key);
            return "insert into " + TableName + " (" + string.Join(",", names) + ") values (@" + string.Join(",@", names) + ")";
        }
    }
}
