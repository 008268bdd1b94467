/*
 * Passes a request result's error code, message, trace id and response, in that order, to the
 * constructor's delegate.
 */
namespace App.Callbacks;

internal class RequestResultCallback(Action<int, string, string, string> callback) : clr.wrapper.IRequestCallback
{
    private readonly Action<int, string, string, string> _callback = callback;

    public override void OnResult(int errCode, string errMsg, string traceId, string response)
    {
        _callback(errCode, errMsg, traceId, response);
    }
}
