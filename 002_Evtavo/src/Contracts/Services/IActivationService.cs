/*
 * Single entry point that receives activation arguments as an untyped object.
 */
using System.Threading.Tasks;

namespace Evtavo.Contracts.Services;

public interface IActivationService
{
    Task ActivateAsync(object activationArgs);
}
