using System.Collections.Concurrent;

namespace Evtavo.Helpers;

/// <summary>
/// Collects the disposable objects of the player (view models and helpers register themselves by
/// a unique id) so they can be disposed together when the player closes.
/// </summary>
public class DisposeCollectHelper
{
    private readonly ConcurrentDictionary<string, IDisposable> _disposeObjects = new();

    /// <summary>
    /// An object added again under the same id replaces the earlier one.
    /// </summary>
    public void AddDisposeObject(IDisposable disposeObject, string uniqueId)
    {
        _disposeObjects[uniqueId] = disposeObject;
    }

    /// <summary>
    /// Disposes every collected object once and empties the collection.
    /// </summary>
    public void DisposeObjects()
    {
        foreach (var key in _disposeObjects.Keys)
        {
            if (_disposeObjects.TryRemove(key, out var disposeObject))
            {
                disposeObject.Dispose();
            }
        }
    }
}
