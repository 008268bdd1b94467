/*
 * Notification contract with setup and teardown, Show for a payload that returns a bool, and
 * ParseArguments, which returns name-value pairs.
 */
using System.Collections.Specialized;
using System.Web;

namespace Evtavo.Contracts.Services;

public interface IAppNotificationService
{
    void Initialize();

    bool Show(string payload);

    NameValueCollection ParseArguments(string arguments);

    void Unregister();
}
