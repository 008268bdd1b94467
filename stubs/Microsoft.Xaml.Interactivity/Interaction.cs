// Stand-in for the Microsoft.Xaml.Behaviors.WinUI package (not served): Behavior<T>,
// BehaviorCollection and the Interaction.Behaviors attached property, as NavigationViewHeaderBehavior
// and ShellPage.xaml use them.
using Microsoft.UI.Xaml;
using Windows.Foundation.Collections;

namespace Microsoft.Xaml.Interactivity;

public abstract class Behavior : DependencyObject
{
    public DependencyObject? AssociatedObject { get; private set; }

    /// <summary>
    /// Unlike the library, which throws when the behavior is already attached to another object,
    /// this stub just replaces it.
    /// </summary>
    public void Attach(DependencyObject associatedObject)
    {
        AssociatedObject = associatedObject;
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        AssociatedObject = null;
    }

    protected virtual void OnAttached()
    {
    }

    protected virtual void OnDetaching()
    {
    }
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    public new T AssociatedObject => (T)base.AssociatedObject!;
}

/// <summary>The behaviors of one element; each behavior is attached to it when added.</summary>
public sealed class BehaviorCollection : DependencyObjectCollection
{
    private readonly List<Behavior> _attached = new();

    public DependencyObject? AssociatedObject { get; private set; }

    public BehaviorCollection()
    {
        VectorChanged += OnVectorChanged;
    }

    public void Attach(DependencyObject associatedObject)
    {
        AssociatedObject = associatedObject;
        foreach (var behavior in this.OfType<Behavior>())
        {
            AttachOne(behavior);
        }
    }

    private void AttachOne(Behavior behavior)
    {
        if (AssociatedObject != null && !_attached.Contains(behavior))
        {
            behavior.Attach(AssociatedObject);
            _attached.Add(behavior);
        }
    }

    private void OnVectorChanged(IObservableVector<DependencyObject> sender, IVectorChangedEventArgs e)
    {
        // Behaviors that left the collection are detached, new ones attached.
        foreach (var gone in _attached.Where(b => !Contains(b)).ToList())
        {
            gone.Detach();
            _attached.Remove(gone);
        }
        foreach (var behavior in this.OfType<Behavior>())
        {
            AttachOne(behavior);
        }
    }
}

public static class Interaction
{
    /// <summary>
    /// Unlike the library, no change callback is registered: a collection set by SetValue is not
    /// attached, and a replaced one stays attached.
    /// </summary>
    public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "Behaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

    /// <summary>The element's behaviors, created and attached to it on first use.</summary>
    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        if (obj.GetValue(BehaviorsProperty) is not BehaviorCollection behaviors)
        {
            behaviors = new BehaviorCollection();
            obj.SetValue(BehaviorsProperty, behaviors);
            behaviors.Attach(obj);
        }
        return behaviors;
    }

    public static void SetBehaviors(DependencyObject obj, BehaviorCollection value)
    {
        obj.SetValue(BehaviorsProperty, value);
        value.Attach(obj);
    }
}
