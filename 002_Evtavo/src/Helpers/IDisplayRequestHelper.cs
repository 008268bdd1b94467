/*
 * Activates or releases a display request, each call returning bool, and exposes the current
 * state.
 */
namespace Evtavo.Helpers;

public interface IDisplayRequestHelper
{
    bool IsRequestActived { get; }

    bool ReleaseDisplayRequest();

    void Dispose();

    bool ActiveDisplayRequest();
}
