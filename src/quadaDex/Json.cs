/*
 * Wraps a Newtonsoft JObject to build or read a flat set of named values, with Text giving the
 * compact JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace quadaDex
{
    /// <summary>
    /// 简单的Json对象读写。
    /// </summary>
    public class Json
    {
        private readonly JObject jo;
        public Json()
        {
            jo = new JObject();
        }
        /// <summary>
        /// 解析文本，空文本或无效文本得到空对象。
        /// </summary>
        public Json(string text)
        {
            // Any parse failure, including null text or text that is a JSON array such as "[1]",
            // leaves an empty object.
            try { jo = JObject.Parse(text); }
            catch { jo = new JObject(); }
        }

        /// <summary>
        /// 加入或覆盖一个值。
        /// </summary>
        public void Add(string name, object value)
        {
            jo[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        /// <summary>
        /// 取值，不存在时返回""。
        /// </summary>
        public string GetJsonValue(string name)
        {
            JToken t = jo[name];
            if (t == null || t.Type == JTokenType.Null) return "";
            // Strings come back without quotes; other values come back as compact JSON, e.g. 5
            // gives "5" and an array gives "[1,2]"; a null stored by Add reads back as "".
            return t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
        }

        public string Text => jo.ToString(Formatting.None);
    }
}
