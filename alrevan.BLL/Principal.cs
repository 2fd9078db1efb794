/*
 * Wraps a GenericPrincipal and adds the application's user record, loaded by name for
 * Forms-authenticated identities and kept for the life of the principal object.
 */
using System.Security.Principal;
using alrevan.Model;

namespace alrevan.BLL
{
    /// <summary>
    /// 验证主体。
    /// </summary>
    public class Principal : GenericPrincipal, alrevan.Model.IPrincipal, System.Security.Principal.IPrincipal
    {
        // Fields...
        private Model.User user = null;

        // Constructors...
        /// <summary>
        /// 初始化 <see cref="Principal"/> 类的新实例。
        /// </summary>
        /// <param name="identity">验证标识接口。</param>
        /// <param name="roles">角色字符串。</param>
        public Principal(IIdentity identity, string[] roles)
            : base(identity, roles)
        {
        }

        // Properties...
        /// <summary>
        /// 取得实际用户。
        /// </summary>
        public Model.User User
        {
            get
            {
                IIdentity identity = this.Identity;
                // Anonymous and non-Forms identities return null, which is why Comment.Post checks
                // the authentication type before reading this.
                if (!identity.IsAuthenticated || identity.AuthenticationType != "Forms")
                    return null;

                // The lookup runs once per principal; a null result is not kept, so a missing user
                // is queried again on each access.
                if (user == null)
                    user = alrevan.DAL.User.GetByUserName(Identity.Name);
                return user;
            }
        }
    }
}
