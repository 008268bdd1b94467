/*
 * Holds one actor entry for a data-bound view. The image source and avatar grid width raise
 * PropertyChanged when they change, while name, identity and the director flag are stored without
 * notifying.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views;

public class ZspaceRelatedActorInfo : INotifyPropertyChanged
{
    private BitmapImage _actorImageSource;
    private string _name;
    private string _identity;
    private bool _isDirectorRule;
    private double _actorAvatarGridWidthValue;
    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// Raises an event only when the new image differs from the stored one, so assigning the same
    /// image again stays silent.
    /// </summary>
    public BitmapImage ActorImageSource
    {
        get => _actorImageSource;
        set
        {
            if (_actorImageSource != value)
            {
                _actorImageSource = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorImageSource)));
            }
        }
    }
    
    /// <summary>
    /// Name, Identity and IsDirectorRule raise no event, so changes made after binding do not reach
    /// the view.
    /// </summary>
    public string Name
    {
        get => _name;
        set => _name = value;
    }

    public string Identity
    {
        get => _identity;
        set => _identity = value; 
    }

    public bool IsDirectorRule
    {
        get => _isDirectorRule;
        set => _isDirectorRule = value;
    }
    /// <summary>
    /// Public wrapper over the width field; writing it directly stores the width without raising
    /// PropertyChanged.
    /// </summary>
    public double _actorAvatarGridWidth
    {
        get => _actorAvatarGridWidthValue;
        set => _actorAvatarGridWidthValue = value;
    }
    public double ActorAvatarGridWidth
    {
        get => _actorAvatarGridWidth;
        set
        {
            if (_actorAvatarGridWidth != value)
            {
                _actorAvatarGridWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorAvatarGridWidth)));
            }
        }
    }
}
