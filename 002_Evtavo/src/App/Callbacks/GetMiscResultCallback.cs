/*
 * Relays a get result's code, error message and value unchanged to the delegate given at
 * construction.
 */
namespace App.Callbacks;

using clr.wrapper;

internal class GetMiscResultCallback(Action<int, string, string> callback) : IGetMiscCallback
{
    private readonly Action<int, string, string> _callback = callback;

    public override void OnResult(int result, string errMsg, string value)
    {
        _callback(result, errMsg, value);
    }
}
