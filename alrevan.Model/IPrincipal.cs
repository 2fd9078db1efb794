/*
 * Extends the framework principal so callers can also reach this application's User record.
 */
namespace alrevan.Model {
    public interface IPrincipal: System.Security.Principal.IPrincipal {

        User User { get; }

    }

}
