namespace alrevan.Model
{
    /// <summary>
    /// 评论排序方式（配置信息 CommentSort 的值）
    /// </summary>
    public enum CommentSort
    {
        /// <summary>
        /// 旧的在前
        /// </summary>
        OldestFirst = 0,
        /// <summary>
        /// 新的在前
        /// </summary>
        NewestFirst = 1
    }
}
