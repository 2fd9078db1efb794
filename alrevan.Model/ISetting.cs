namespace alrevan.Model
{
    /// <summary>
    /// 配置信息接口
    /// </summary>
    public interface ISetting
    {
    }
}
