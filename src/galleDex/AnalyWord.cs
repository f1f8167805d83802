/*
 * Strips a name down to its core and pulls out known words from two word lists. The constructor
 * loads the long-word and short-word lists once from the user database folder. GetMatchName first
 * narrows the name to the text inside 《》 when there is any. It then cuts at the first space and at
 * the first parenthesis. Finally it removes every listed word that occurs in the name and reports
 * the words it found.
 */
using System;
using System.Collections.Generic;
using quadaDex;
using quadaDex.Config;

namespace galleDex
{
    /// <summary>
    /// 用于解析词库
    /// </summary>
    public class AnalyWord
    {
        #region 成员变量
        private string[] split_longword = null;
        private string[] split_shortword = null;
        #endregion

        public AnalyWord()
        {
            split_longword = RyFiles.ReadAllLines(RySet.UserDbFolderPath + "\\split_longword.dat");
            split_shortword = RyFiles.ReadAllLines(RySet.UserDbFolderPath + "\\split_shortword.dat");
        }

        /// <summary>
        /// Word matching tests the whole lowercased original name, not the narrowed text, but
        /// removals apply only to the narrowed text. So a word found outside 《》 is still reported.
        /// When either list is null, both outputs stay empty and only the narrowed name is
        /// returned.
        /// </summary>
        public string GetMatchName(string name, out string longword, out List<string> shortword)
        {
            longword = "";
            shortword = new List<string>();

            string tempStr;
            int n;

            String newStr = name;

            tempStr = VarExtension.GetStr(name, "《", "》", 0, out n, "");
            if(tempStr.Length != 0)
            {
                newStr = tempStr;
            }

            int i = VarExtension.IndexOfEx(newStr, " ");
            // The cut needs the space at index 1 or later, because a leading space is not a cut
            // point. For example, with the space at index 5, "[abc] (d)" becomes "[abc]", and
            // trimming the brackets leaves "abc".
            if (i > 0)//前后空格分解
            {
                newStr = newStr.Substring(0, i).Trim(new char[] { '[' }).Trim(new char[] { ']' });
            }

            i = VarExtension.IndexOfEx(newStr, "(");
            if (i > 0)//去掉小括号及之后的东东
            {
                newStr = newStr.Substring(0, i).Trim(new char[] { '[' }).Trim(new char[] { ']' });
            }

            String test = name.ToLower();

            if (split_longword != null && split_shortword != null)
            {
                //先找长词，再找短词，找到的词都从结果中去掉。
                String line;
                for (int j = 0; j < split_longword.Length; j++)
                {
                    line = split_longword[j].ToLower();
                    // Blank list lines are skipped. Without this, an empty line would match any
                    // name and the first-match rule would keep it as the long word.
                    if (line.Trim().Length == 0) continue;
                    if (VarExtension.IndexOfEx(test, line) >= 0)
                    {
                        // Later long-word matches are still removed from the result, but only the
                        // first one found in list order is reported.
                        if (longword.Length == 0) longword = line;//保存第一个匹配的长词。
                        newStr = VarExtension.ReplaceEx(newStr, line, "");
                    }
                }

                //去掉longword首尾的空格。
                longword = longword.Trim();
                //同样的处理方法，处理短参list
                for (int j = 0; j < split_shortword.Length; j++)
                {
                    line = split_shortword[j].ToLower();
                    if (line.Trim().Length == 0) continue;
                    if (VarExtension.IndexOfEx(test, line) >= 0)
                    {
                        // Short words are kept as lowercased but untrimmed list lines. Every match
                        // is added, so duplicate list lines give duplicate entries.
                        shortword.Add(line);
                        newStr = VarExtension.ReplaceEx(newStr, line, "");
                    }
                }
            }

            return newStr;

        }
    }
}
