namespace Evtavo.Activation;

/// <summary>
/// Base of the activation handlers that handle one kind of activation arguments.
/// </summary>
public abstract class ActivationHandler<T> : IActivationHandler
    where T : class
{
    protected virtual bool CanHandleInternal(T args) => true;

    protected abstract Task HandleInternalAsync(T args);

    public bool CanHandle(object args) => args is T typedArgs && CanHandleInternal(typedArgs);

    public async Task HandleAsync(object args) => await HandleInternalAsync((args as T)!);
}
