/*
 * Forwards an update-start result code and error message to the delegate captured at construction.
 */
namespace App.Callbacks;

using clr.wrapper;

internal class StartUpdateResultCallback(Action<int , string> callback) : IStartUpdateCallback
{
    private readonly Action<int, string> _callback = callback;

    public override void OnResult(int result, string errMsg)
    {
        _callback(result, errMsg);
    }
}
