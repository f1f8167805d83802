namespace quadaDex.API
{
    /// <summary>
    /// Holds one AI call's token usage and output; every field has a default, so a failed call
    /// still yields empty strings and zero counts rather than nulls.
    /// </summary>
    public class GPTResult
    {
        /// <summary>
        /// 请求耗费的总检验计数
        /// </summary>
        public int Prompt_tokens { get; set; } = 0;
        /// <summary>
        /// 生成回答耗费的总检验计数
        /// </summary>
        public int Completion_tokens { get; set; } = 0;
        /// <summary>
        /// 总检验计数，等于 prompt_tokens 与 completion_tokens 之和
        /// </summary>
        public int Total_tokens { get; set; } = 0;

        /// <summary>
        /// gpt返回的文章内容
        /// </summary>
        public string Content { get; set; } = "";

        /// <summary>
        /// 转换后的文章内容
        /// </summary>
        public string ConvertContent { get; set; } = "";


        /// <summary>
        /// 0正式文章1内部节选文章
        /// </summary>
        public int ContentType { get; set; } = 0;

        /// <summary>
        /// 此次返回是否正常
        /// </summary>
        public bool IsOK { get; set;} = false;

        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrMsg { set; get; } = "";

        /// <summary>
        /// 使用的参数
        /// </summary>
        public string PostData { set; get; } = "";
    }
}
