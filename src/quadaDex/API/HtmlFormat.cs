/*
 * Cleans and reshapes HTML with HtmlAgilityPack. FormatHtml trims attributes on p and img
 * elements. It then alternates a recursive attribute pass, RemoveAttr, with a tag pass, RemoveTag.
 * RemoveTag rebuilds the markup keeping whitelisted tags and certain links, and unwraps other
 * elements into their content. FormatHtml2 edits one parsed tree for a target platform: it drops
 * listed attributes, renames headings and divs, and filters inline styles through the two
 * DelSection overloads. GetSection splits markup into named parts at headings found by a caller's
 * XPath.
 */
using DyAPI.API;
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Security.Policy;
using static DyAPI.API.DidAPI;

namespace quadaDex.API
{
    /// <summary>
    /// 对HTML内容进行重建整理
    /// </summary>
    public static class HtmlFormat
    {
        /// <summary>
        /// 对html格式化
        /// </summary>
        /// <param name="html"></param>
        /// <param name="delAlt">默认删除所有的alt属性，需要保留alt属性时传false</param>
        /// <returns></returns>
        public static string FormatHtml(string html, bool delAlt = true)
        {
            // The steps run in a fixed order: per-element trimming on the parsed tree, a recursive
            // class/alt/style pass, the tag whitelist rebuild, a top-level class pass, and a final
            // recursive attribute pass. With delAlt false, alt survives both RemoveAttr passes;
            // the img step keeps alt either way.
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            //去掉p标签的所有属性
            var nodes = doc.DocumentNode.SelectNodes("//p");
            if (nodes != null)
            {
                // Attributes are removed from the last index down, so indexes not yet visited do
                // not shift. For example, with three attributes, indexes 2, 1 and 0 are removed in
                // that order.
                for (int i = nodes.Count - 1; i >= 0; i--)
                {
                    for (int j = nodes[i].Attributes.Count - 1; j >= 0; j--)
                    {
                        nodes[i].Attributes[j].Remove();
                    }
                }
            }
            nodes = doc.DocumentNode.SelectNodes("//img");
            if (nodes != null)
            {
                //移除多余属性，移除后必须倒序，否则会出错
                for (int i = nodes.Count - 1; i >= 0; i--)
                {
                    // data-src is read before the loop below deletes it, since it is not on the
                    // keep list. It becomes src only when src is missing or empty, e.g. <img
                    // data-src="a.jpg"> ends as <img src="a.jpg">.
                    var data_src = nodes[i].GetAttributeValue("data-src", "");
                    for (int j = nodes[i].Attributes.Count - 1; j >= 0; j--)
                    {
                        var attrName = nodes[i].Attributes[j].Name.ToLower();
                        // Names are wrapped in semicolons so that only whole names match. "src"
                        // finds ";src;", while "srcset" looks for ";srcset;", finds nothing and is
                        // removed.
                        if (";alt;title;src;height;width;".IndexOf(";" + attrName + ";") < 0) nodes[i].Attributes[j].Remove();
                    }
                    if (data_src.Length > 0 && nodes[i].GetAttributeValue("src", "").Length == 0)
                    {
                        nodes[i].SetAttributeValue("src", data_src);
                    }
                }
            }
            // Serialises the edited tree so the string passes below start from it.
            html = doc.DocumentNode.OuterHtml;
            html = RemoveAttr(html, delAlt);
            //去掉白名单以外的标签
            html = RemoveTag(html, ";img;embed;object;p;br;table;tr;td;th;tbody;h4;h3;strong;");
            doc.LoadHtml(html);
            //去掉class属性
            nodes = doc.DocumentNode.SelectNodes("*");
            if (nodes != null)
            {
                //移除多余属性，移除后必须倒序，否则会出错
                for (int i = nodes.Count - 1; i >= 0; i--)
                {
                    for (int j = nodes[i].Attributes.Count - 1; j >= 0; j--)
                    {
                        var attrName = nodes[i].Attributes[j].Name.ToLower();
                        if (attrName == "class") nodes[i].Attributes[j].Remove();
                    }
                }
            }
            html = doc.DocumentNode.OuterHtml;
            // A second recursive pass, this time over the markup that RemoveTag rebuilt from
            // source text.
            html = RemoveAttr(html, delAlt);
            return html;
        }

        /// <summary>
        /// 解析 分段:段落内容
        /// </summary>
        /// <param name="content_html"></param>
        /// <returns></returns>
        public static Dictionary<string,string> GetSection(string content_html,string xpath_section)
        {
            // One dictionary is shared by the helper and all its recursive calls. The text after
            // the last heading is added here under that heading's name, unless the name is already
            // a key. If no element matches, all content is stored under the empty name. With
            // "//h3" and <p>a</p><h3>X</h3><p>b</p>, the result maps "总览" to "\r\n<p>a</p>" and
            // "X" to "\r\n<p>b</p>".
            Dictionary<string, string> dict_section = new Dictionary<string, string>();
            var output = _class_getSection(content_html, xpath_section, out string section_name, ref dict_section);
            if (!dict_section.ContainsKey(section_name))
            {
                dict_section.Add(section_name, output);
            }
            return dict_section;
        }
        /// <summary>
        /// Walks the top-level nodes of content in order, building the text of the current section.
        /// Each element is reparsed on its own, so section_xpath is tested only against that
        /// element and its descendants.
        /// </summary>
        static string _class_getSection(string content, string section_xpath, out string section_name, ref Dictionary<string, string> dict_section)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(content);
            var node = doc.DocumentNode.FirstChild;
            HtmlNode nextNode;
            string output_section = "";
            section_name = "";
            for (; node != null; node = nextNode)
            {
                nextNode = node.NextSibling;
                if (node.NodeType == HtmlNodeType.Element)
                {
                    var subDoc = new HtmlDocument();
                    subDoc.LoadHtml(node.OuterHtml);
                    var sectionNode = subDoc.DocumentNode.SelectNodes(section_xpath);
                    if (sectionNode != null && sectionNode.Count > 0)
                    {
                        // A match whose parent is the document node is the element itself, so it
                        // is a heading at this level. A deeper match means the heading is nested
                        // and goes to the recursive branch.
                        if (sectionNode[0].ParentNode == null || sectionNode[0].ParentNode.NodeType == HtmlNodeType.Document)
                        {
                            // Content before the first heading is filed under "总览".
                            if (section_name.Length == 0)
                            {
                                section_name = "总览";
                            }
                            // A repeated heading name overwrites the text stored for the earlier
                            // section.
                            if (dict_section.ContainsKey(section_name))
                            {
                                dict_section[section_name] = output_section;
                            }
                            else
                            {
                                dict_section.Add(section_name, output_section);
                            }
                            // The heading's trimmed text names the section that starts now. The
                            // heading's own markup is not added to any section.
                            section_name = sectionNode[0].InnerText.Trim();
                            output_section = "";
                        }
                        else
                        {
                            // Descends into the element holding the nested heading, with the same
                            // dictionary. The inner result is returned at once, so later siblings
                            // at this level are not visited, and text gathered here before this
                            // element is not part of the return value.
                            return _class_getSection(node.InnerHtml, section_xpath, out section_name, ref dict_section);
                        }
                    }
                    else
                    {
                        // Each br becomes "\r\n" and each p is preceded by one, so paragraphs
                        // start on new lines. Other elements are copied as full markup.
                        if (node.Name.ToLower() == "br")
                        {
                            output_section += "\r\n";
                        }
                        else if (node.Name.ToLower() == "p")
                        {
                            output_section += "\r\n" + node.OuterHtml;
                        }
                        else
                        {
                            output_section += node.OuterHtml;
                        }
                    }
                }
                else if (node.NodeType == HtmlNodeType.Text)
                {
                    // Text nodes are copied as they are. Comment nodes match neither branch and
                    // are dropped.
                    output_section += node.OuterHtml;
                }
            }
            return output_section;
        }

        /// <summary>
        /// 移除不在范围内的节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="white_tag"></param>
        /// <param name="html"></param>
        static string class_remove_node(HtmlNode node, string white_tag, string html)
        {
            // Rebuilds the children of node as a string. Text is copied, whitelisted elements keep
            // their tags, and other elements are replaced by their cleaned content, with
            // exceptions for links and childless elements. white_tag holds lowercase names, each
            // wrapped in semicolons. html must be the exact string node was parsed from, because
            // opening tags are cut from it by position.
            var nextNode = node.FirstChild;
            string newContent = "";
            while (nextNode != null)
            {
                if (nextNode.NodeType == HtmlNodeType.Text)
                {
                    newContent += nextNode.OuterHtml;
                    nextNode = nextNode.NextSibling;
                }
                else if (white_tag.IndexOfEx(";" + nextNode.Name.ToLower() + ";") >= 0)
                {
                    // The opening tag is copied from the source string, from StreamPosition
                    // through the first '>' after it, so its attributes stay as written. The
                    // children are cleaned recursively and a closing tag is added by name. E.g. <p
                    // style="x">hi</p> yields <p style="x">, then hi, then </p>.
                    if (nextNode.HasChildNodes)
                    {
                        int start = nextNode.StreamPosition;
                        int end = html.IndexOfEx(">", start);
                        newContent += html.Substring(start, end - start + 1) + class_remove_node(nextNode, white_tag, html) + "</" + nextNode.Name + ">";
                    }
                    else
                    {
                        // Childless whitelisted elements such as <br> or <img> are copied whole.
                        newContent += nextNode.OuterHtml;
                    }
                    nextNode = nextNode.NextSibling;
                }
                else
                {
                    // Nodes that are neither elements nor documents, such as comments, add nothing
                    // and are skipped.
                    if (nextNode.NodeType == HtmlNodeType.Element || nextNode.NodeType == HtmlNodeType.Document)
                    {
                        if (nextNode.HasChildNodes)
                        {
                            // A link with children keeps its own tags in two cases. Either its
                            // lowercased href contains one of the listed host fragments after
                            // position 0, as in an absolute URL, or the href starts with "/", as
                            // in "/news".
                            if (nextNode.Name.ToLower() == "a")
                            {
                                string href = nextNode.GetAttributeValue("href", "").ToLower();
                                if (href.IndexOfEx("games-a.example") > 0 || href.IndexOfEx("games-b.example") > 0 || href.IndexOfEx("downloads-a.example") > 0 || href.IndexOfEx("downloads-b.example") > 0 || href.IndexOfEx("downloads-c.example") > 0 || href.IndexOfEx("/") == 0)
                                {
                                    int start = nextNode.StreamPosition;
                                    int end = html.IndexOfEx(">", start);
                                    newContent += html.Substring(start, end - start + 1) + class_remove_node(nextNode, white_tag, html) + "</" + nextNode.Name + ">";
                                    nextNode = nextNode.NextSibling;
                                    continue;
                                }
                            }
                            // Other elements with children are unwrapped. The recursive result
                            // replaces the element's inner markup in the tree and is appended
                            // without the element's own tags.
                            nextNode.InnerHtml = class_remove_node(nextNode, white_tag, html);
                            newContent += nextNode.InnerHtml;
                        }
                        else
                        {
                            // A childless link is kept whole only for the first three host
                            // fragments, and the "/" rule does not apply here. Otherwise its inner
                            // markup, which is empty without children, is added, so the link
                            // disappears.
                            if (nextNode.Name.ToLower() == "a")
                            {
                                string href = nextNode.GetAttributeValue("href", "").ToLower();
                                if (href.IndexOfEx("games-a.example") > 0 || href.IndexOfEx("games-b.example") > 0 || href.IndexOfEx("downloads-a.example") > 0)
                                {
                                    newContent += nextNode.OuterHtml;
                                }
                                else
                                {
                                    newContent += nextNode.InnerHtml;
                                }
                            }
                            else
                            {
                                // Any other childless element outside the whitelist is kept whole,
                                // e.g. an empty <span></span>.
                                newContent += nextNode.OuterHtml;
                            }
                        }
                    }
                    nextNode = nextNode.NextSibling;
                }
            }
            return newContent;
        }

        /// <summary>
        /// 移除html中不再白名单的元素
        /// </summary>
        /// <param name="html"></param>
        /// <param name="white_tag"></param>
        /// <returns></returns>
        private static string RemoveTag(string html, string white_tag = ";p;br;img;embed;")
        {
            // Parses html and passes that same string to the walker, so its source positions stay
            // valid. Only the document node's rebuilt children are returned.
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            return class_remove_node(doc.DocumentNode, white_tag, html);
        }
        /// <summary>
        /// 移除html中除了class、alt之外其他属性
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static string RemoveAttr(string html, bool delAlt = true)
        {
            // Edits the parsed tree in place and then serialises it.
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            class_removeattr(doc.DocumentNode, delAlt);
            return doc.DocumentNode.OuterHtml;

            // Visits every descendant element. On each one, class is always removed, alt only when
            // _delAlt is true, and style only on img, h4 and th. Attributes are checked from the
            // last index down so that removals do not shift those still to check.
            static void class_removeattr(HtmlNode node,bool _delAlt = true)
            {
                for (var nextNode = node.FirstChild; nextNode != null; nextNode = nextNode.NextSibling)
                {
                    if (nextNode.NodeType == HtmlNodeType.Element || nextNode.NodeType == HtmlNodeType.Document)
                    {
                        string tag_name = nextNode.Name.ToLower();
                        for (int j = nextNode.Attributes.Count - 1; j >= 0; j--)
                        {
                            bool is_remove = false;
                            string attrName = nextNode.Attributes[j].Name.ToLower();
                            if (attrName == "class" || (_delAlt && attrName == "alt"))
                            {
                                is_remove = true;
                            }
                            else if (tag_name == "img")
                            {
                                if (attrName == "style")
                                {
                                    is_remove = true;
                                }
                            }
                            else if (tag_name == "h4")
                            {
                                if (attrName == "style")
                                {
                                    is_remove = true;
                                }
                            }
                            else if (tag_name == "th")
                            {
                                if (attrName == "style")
                                {
                                    is_remove = true;
                                }
                            }
                            if (is_remove) nextNode.Attributes[j].Remove();
                        }
                        if (nextNode.HasChildNodes) class_removeattr(nextNode, _delAlt);
                    }
                }
            }
        }


        /// <summary>
        /// 格式化为特定平台支持的html
        /// </summary>
        /// <param name="Did"></param>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string FormatHtml2(DidEnum Did,string html)
        {
            // Null or empty input gives an empty string, and so does any exception during the
            // rewrite.
            if (html == null || html.Length == 0) return "";
            try
            {
                HtmlDocument doc1 = new HtmlDocument();
                doc1.LoadHtml(html);
                // Every element in the tree is edited in place, from last to first.
                var nodes = doc1.DocumentNode.SelectNodes("//*");
                if (nodes != null)
                {
                    //移除多余属性，移除后必须倒序，否则会出错
                    for (int i = nodes.Count - 1; i >= 0; i--)
                    {
                        if (nodes[i].Attributes.Contains("class")) { 
                            nodes[i].Attributes["class"].Remove();
                        }
                        if(nodes[i].Attributes.Contains("lang"))
                        {
                            nodes[i].Attributes["lang"].Remove();
                        }
                        if (nodes[i].Attributes.Contains("data-click"))
                        {
                            nodes[i].Attributes["data-click"].Remove();
                        }
                        if (nodes[i].Attributes.Contains("dir"))
                        {
                            nodes[i].Attributes["dir"].Remove();
                        }
                        // The style is read with &quot; turned back into quotes, so values compare
                        // as written. The rest of this branch runs only when the element has a
                        // non-empty style.
                        string style = nodes[i].GetAttributeValue("style", "").Replace("&quot;","\"");
                        if (style.Length > 0)
                        {
                            var tag = nodes[i].Name.ToLower();
                            // Headings lose their style. For dzdso every styled h4 becomes h3; for
                            // any other target every styled h3 becomes h4. Headings without a
                            // style keep their name.
                            if (tag == "h3" || tag == "h4")
                            {
                                if (nodes[i].Attributes.Contains("style"))
                                {
                                    nodes[i].Attributes["style"].Remove();
                                }
                                if(Did == DidEnum.dzdso)
                                {
                                    if (tag == "h4")
                                    {
                                        nodes[i].Name = "h3";
                                    }
                                }
                                else
                                {
                                    if (tag == "h3")
                                    {
                                        nodes[i].Name = "h4";
                                    }
                                }
                            }
                            else if (tag == "div")
                            {
                                // A styled div drops its style and becomes a p; a div without a
                                // style stays a div.
                                if (nodes[i].Attributes.Contains("style"))
                                {
                                    nodes[i].Attributes["style"].Remove();
                                }
                                nodes[i].Name = "p";
                            }
                            else
                            {
                                // The first filter drops every declaration whose property is on
                                // this list, e.g. "font-size: 14px; text-align: center" becomes
                                // "text-align: center;".
                                style = DelSection(style, ";max-width;overflow-x;text-decoration-thickness;font-size;color;background-color;display;float;margin-top;margin-right;zoom;position;line-height;min-height;margin-bottom;overflow-wrap;word-break;margin;padding;list-style;font-variant-ligatures;font-variant-caps;font-family;font-weight;letter-spacing;orphans;text-transform;white-space;widows;word-spacing;-webkit-text-stroke-width;text-decoration-style;text-decoration-color;border;clear;");
                                if (style.Length > 0)
                                {
                                    // The second filter drops declarations whose value is a listed
                                    // default for their property. E.g. "text-align: left; height:
                                    // 20px" becomes "height: 20px;", because left is listed for
                                    // text-align and 20px is not auto.
                                    Dictionary<string, string> section = new Dictionary<string, string>();
                                    section.Add("color", "|rgb(0,0,0)|rgb(0, 0, 0)|");
                                    section.Add("background-color", "|rgb(255,255,255)|rgb(255, 255, 255)|");
                                    section.Add("background", "|rgb(255,255,255)|rgb(255, 255, 255)|");
                                    section.Add("font-family", "|monospace|");
                                    section.Add("font-style", "|normal|");
                                    section.Add("text-align", "|start|left|");
                                    section.Add("height", "|auto|");
                                    section.Add("border-top", "|none|");
                                    section.Add("border-right", "|none|");
                                    section.Add("border-bottom", "|none|");
                                    section.Add("text-decoration", "|none|");
                                    section.Add("outline", "|0px|0 px|");
                                    section.Add("text-indent", "|0px|0 px|");

                                    style = DelSection(style, section);
                                    if (style.Length > 0)
                                    {
                                        // Writes the filtered style back with quotes encoded again
                                        // as &quot;, matching the decoding above.
                                        nodes[i].SetAttributeValue("style", style.Replace("\"","&quot;"));
                                    }
                                    else
                                    {
                                        // The style attribute is removed when nothing survives the
                                        // filters.
                                        nodes[i].Attributes["style"].Remove();
                                    }
                                }
                                else
                                {
                                    nodes[i].Attributes["style"].Remove();
                                }
                            }
                        }
                    }
                }
                // When the markup has a body, only its inner HTML is returned, so a full page
                // loses its html, head and body wrappers. A fragment comes back whole.
                nodes = doc1.DocumentNode.SelectNodes("//body");
                if(nodes != null && nodes.Count > 0)
                {
                    return nodes[0].InnerHtml;
                }
                else
                {
                    return doc1.DocumentNode.OuterHtml;
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Keeps each semicolon-separated declaration whose trimmed property name is not in
        /// section, which holds names each wrapped in semicolons. Empty pieces are skipped, and a
        /// piece with no colon is kept as it is. Each kept piece is followed by ';', and the joined
        /// text is trimmed at both ends.
        /// </summary>
        public static string DelSection(string text, string section)
        {
            var sects = text.Split(';');
            string output = "";
            for (int i = 0; i < sects.Length; i++)
            {
                if (sects[i].Length == 0) continue;
                var items = sects[i].Split(':');
                if (items.Length == 1)
                {
                    output += sects[i] + ";";
                }
                else
                {
                    if (section.IndexOfEx(";"+items[0].Trim() + ";") >= 0)
                    {

                    }
                    else
                    {
                        output += sects[i] + ";";
                    }
                }
            }
            return output.Trim();
        }

        public static string DelSection(string text, Dictionary<string,string> section)
        {
            var sects = text.Split(';');
            string output = "";
            for (int i = 0; i < sects.Length; i++)
            {
                if (sects[i].Length == 0) continue;
                var items = sects[i].Split(':');
                if (items.Length == 1)
                {
                    output += sects[i] + ";";
                }
                else
                {
                    if (section.ContainsKey(items[0].Trim()))
                    {
                        var values = section[items[0].Trim()];
                        if (values.IndexOfEx("|" + items[1].Trim() + "|") >= 0)
                        {

                        }
                        else
                        {
                            output += sects[i] + ";";
                        }
                    }
                    else
                    {
                        output += sects[i] + ";";
                    }
                }
            }
            return output.Trim();
        }
    }
}
