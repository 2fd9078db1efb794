using alrevan.Model;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 定义泛型模板页对象基接口
    /// </summary>
    /// <typeparam name="TModel">数据实体类型</typeparam>
    public interface ITemplate<TModel> : ITemplate
    {
        /// <summary>
        /// 获取或设置获取数据实体
        /// </summary>
        TModel Model { get; set; }
    }
}
