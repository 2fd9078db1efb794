namespace alrevan.Theme.Template.Job
{
    /// <summary>
    /// 招聘页与应聘页模板基类
    /// </summary>
    public abstract class Template : TemplateBase<alrevan.Model.Job>
    {
    }
}
