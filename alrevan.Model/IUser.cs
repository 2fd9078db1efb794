namespace alrevan.Model
{
    /// <summary>
    /// 用户表接口
    /// </summary>
    public interface IUser
    {
    }
}
