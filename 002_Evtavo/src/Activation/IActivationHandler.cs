/*
 * A handler reports through CanHandle whether it accepts the activation arguments, and HandleAsync
 * processes them.
 */
using System.Threading.Tasks;

namespace Evtavo.Activation;

public interface IActivationHandler
{
    bool CanHandle(object args);

    Task HandleAsync(object args);
}
