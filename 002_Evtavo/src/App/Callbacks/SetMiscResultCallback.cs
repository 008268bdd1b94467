/*
 * Hands a set result's error code and message straight to the delegate supplied at construction.
 */
namespace App.Callbacks;

using clr.wrapper;

internal class SetMiscResultCallback(Action<int, string> callback) : ISetMiscCallback
{
    private readonly Action<int, string> _callback = callback;

    public override void OnResult(int errCode, string errMsg)
    {
        _callback(errCode, errMsg);
    }
}
