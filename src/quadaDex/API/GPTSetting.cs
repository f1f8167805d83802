using DyAPI.API;
using RaUI;
using System;
using System.Collections.Generic;

namespace quadaDex.API
{
    /// <summary>
    /// AI设置
    /// </summary>
    public class GPTSetting
	{
        /// <summary>
        /// did
        /// </summary>
        public int Did { get; set; } = -1;

        /// <summary>
        /// resid
        /// </summary>
		public int ResId { get; set; } = -1;

        /// <summary>
        /// 指定原始内容
        /// </summary>
		public string Content { get; set; } = "";

        /// <summary>
        /// 指定游戏名称
        /// </summary>
		public string GameName { get; set; } = "";

        /// <summary>
        /// 指定样式
        /// </summary>
		public string StyleValue { get; set; } = "";

        /// <summary>
        /// Ending content that, like the other settings fields, is empty by default instead of
        /// null.
        /// </summary>
        public string EndHtml { get; set; } = "";
        /// <summary>
        /// 文章结构json配置
        /// </summary>
        public Json json_gpt { get; set; } = null;

        /// <summary>
        /// 当前使用的token信息
        /// </summary>
		public TokenInfo cur_token_info { get; set; } = null;
    }

    /// <summary>
    /// TOKEN信息
    /// </summary>
    public class TokenInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; } = 0;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 对接AI类型
        /// </summary>
        public string AIType { get; set; }

        /// <summary>
        /// Display label for AIType: "web_yh" and "multi" map to fixed labels, any other value,
        /// including null, is returned as it stands.
        /// </summary>
        public string AITypeStr
        {
            get
            {
                switch (AIType)
                {
                    case "web_yh":
                        return "web油猴";
                    case "multi":
                        return "聚合角色";
                    default:
                        return AIType;
                }
            }
        }

        /// <summary>
        /// TOKEN Json
        /// </summary>
		public string token_json { get; set; }

        /// <summary>
        /// 提示词ID
        /// </summary>
        public int CueTipId { get; set; } = 0;
        /// <summary>
        /// 提示词名称
        /// </summary>
        public string CueTipName { get; set; } = "";

        /// <summary>
        /// 调用次数
        /// </summary>
        public int TipCount { get; set; } = 0;

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// 加入时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// Formats AddTime with the long weekday name, so the text depends on the current culture;
        /// an unset value prints as 0001-01-01.
        /// </summary>
        public string AddTimeStr
        {
            get { return this.AddTime.ToString("yyyy-MM-dd dddd HH:mm:ss"); }
        }
        /// <summary>
        /// 编辑时间
        /// </summary>
        public DateTime EditTime { get; set; }

        /// <summary>
        /// Same format as AddTimeStr; an EditTime never assigned shows the DateTime minimum.
        /// </summary>
        public string EditTimeStr
        {
            get { return this.EditTime.ToString("yyyy-MM-dd dddd HH:mm:ss"); }
        }

        /// <summary>
        /// 连续写=0关闭=1开启
        /// </summary>
        public int ContinueWrite { get; set; } = 0;

        /// <summary>
        /// 默认对接的Did
        /// </summary>
        public List<int> DidList { get; set; } = new List<int>();

        /// <summary>
        /// didlist 名称
        /// </summary>
        public string DidListName { get; set; } = "";


        /// <summary>
        /// 当前自定义targetid列表使用的targetid
        /// </summary>
        public int DidIndex { get; set; } = 0;

        /// <summary>
        /// 上推的结构格式
        /// 0标准
        /// 1文章上推
        /// </summary>
        public int SubmitFormat { get; set; } = 0;

        /// <summary>
        /// Returns Name, which has no default and may be null, so list controls bound to this type
        /// can show blank entries.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// 转GPT信息
    /// </summary>
    public class ToGPTInfo
    {
		/// <summary>
		/// 使用的token，为空不使用
		/// </summary>
		public Dictionary<int, TokenInfo> dict_tokens_json { get; set; } = null;

        /// <summary>
        /// 原Did
        /// </summary>
		public int Did { get; set; } = -1;

        /// <summary>
        /// 目标did
        /// </summary>
        public int ToDid { get; set; } = -1;

        /// <summary>
        /// resid
        /// </summary>
        public int ResId { get; set; } = 0;

        /// <summary>
        /// 使用的tokenId
        /// </summary>
        public int UseTokenId { get; set; } = 0;

        /// <summary>
        /// 提示词ID
        /// </summary>
        public int UseCueTipId { get; set; } = 0;

        /// <summary>
        /// 使用的模板ID
        /// </summary>
        public int UseStyleId { get; set; } = 0;

        /// <summary>
        /// 模型名
        /// </summary>
        public string ModelName { get; set; } = "";

        /// <summary>
        /// KeyName
        /// </summary>
        public string KeyName { get; set; } = "";

        /// <summary>
        /// KeyUrl
        /// </summary>
        public string KeyUrl { get; set; } = "";

        /// <summary>
        /// 自定义targetlist
        /// </summary>
        public string TargetUrlList { get; set; } = "";

        /// <summary>
        /// 给AI的内容
        /// </summary>
        public string ToAiContent { get; set; } = "";

        /// <summary>
        /// 给AI的结尾内容
        /// </summary>
        public string ToAiEndHtml { get; set; } = "";


        /// <summary>
        /// 文章结构json配置
        /// </summary>
        public Json ResJson = new Json();

        /// <summary>
        /// AI设置Json配置
        /// </summary>
        public Json Json_AiSetting = new Json();
    }

    /// <summary>
    /// APIKey信息
    /// </summary>
    public class APIKeyInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; } = 0;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// 来自token的ID
        /// </summary>
        public int FromTokenId { get; set; } = 0;
        /// <summary>
        /// API
        /// </summary>
        public string APIKey { get; set; } = "";
        /// <summary>
        /// 平台
        /// </summary>
        public int Platform { get; set; } = 0;

        /// <summary>
        /// 描述
        /// </summary>
        public string Des { get; set; } = "";

        /// <summary>
        /// Free-text field defaulting to empty; nothing here parses or checks its contents.
        /// </summary>
        public string Token_UseList { get; set; } = "";

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled { get; set; } = false;

        /// <summary>
        /// 加入时间
        /// </summary>
        public long AddTime { get; set; } = 0;


        /// <summary>
        /// 编辑时间
        /// </summary>
        public long EditTime { get; set; } = 0;

        /// <summary>
        /// 评分
        /// </summary>
        public decimal Score { get; set; } = -100;


        /// <summary>
        /// Returns Name, which defaults to empty rather than null.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// 解析信息
    /// </summary>
    public class AnalyInfo
    {
        /// <summary>
        /// 资源标题
        /// </summary>
        public string Title { get; set; } = "";

        /// <summary>
        /// 来源网址
        /// </summary>
        public string Url { get; set; } = "";
        /// <summary>
        /// 当前规则名称
        /// </summary>
        public string RuleName { get; set; } = "";
        /// <summary>
        /// 规则模型ID
        /// </summary>
        public int RuleId { get; set; } = 0;
        /// <summary>
        /// json规则字符串
        /// </summary>
        public string RuleJson { get; set; } = "";

        /// <summary>
        /// 原文内容json字符串
        /// </summary>
        public string ContentJson { get; set; } = "";

        /// <summary>
        /// Stays null until assigned, unlike the string fields, so readers must check for null
        /// before indexing.
        /// </summary>
        public string[] ContentArray { get; set; } = null;
        /// <summary>
        /// 未挖坑的原文字符串，用于查看原文使用
        /// </summary>
        public string NoAIContent { get; set; } = "";
    }
}
