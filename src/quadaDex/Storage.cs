/*
 * Parses XML text once and answers attribute lookups against one selected element, which
 * SelectNode2 must choose before GetAttrValue is called.
 */
using System.Xml;

namespace quadaDex
{
    /// <summary>
    /// 读取带属性节点的XML文本：先用SelectNode2选中节点，再读其属性。
    /// </summary>
    public class Storage
    {
        private readonly XmlDocument doc = new XmlDocument();
        private XmlElement selected = null;

        public Storage(string xml)
        {
            // Unparsable text leaves an empty document, so SelectNode2 finds nothing and every
            // read returns its default.
            try { doc.LoadXml(xml); } catch { }
        }

        /// <summary>
        /// 选中第一个属性attr等于value的节点，找到返回true。
        /// </summary>
        public bool SelectNode2(string attr, string value)
        {
            // The selection is cleared first, so a failed search makes later GetAttrValue calls
            // return the default rather than the previous node's values; elements are scanned in
            // document order, root included.
            selected = null;
            foreach (XmlElement el in doc.GetElementsByTagName("*"))
            {
                if (el.HasAttribute(attr) && el.GetAttribute(attr) == value)
                {
                    selected = el;
                    return true;
                }
            }
            return false;
        }

        public string GetAttrValue(string name, string def)
        {
            if (selected == null || !selected.HasAttribute(name)) return def;
            return selected.GetAttribute(name);
        }

        public int GetAttrValue(string name, int def)
        {
            // A missing attribute reads as "" and, like non-numeric text, falls back to def.
            return GetAttrValue(name, "").ToInt(def);
        }
    }
}
