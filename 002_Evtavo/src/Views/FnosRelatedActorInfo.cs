/*
 * Carries one related person's display data for a bound view. Only the image and grid width raise
 * PropertyChanged; name, identity and the director flag are plain fields whose later changes
 * notify nobody.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views
{
    public class FnosRelatedActorInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private BitmapImage? _actorImageSource;
        public BitmapImage? ActorImageSource
        {
            get { return _actorImageSource; }
            set
            {
                // Compares by reference, so reassigning the same image instance raises no event.
                if (_actorImageSource != value)
                {
                    _actorImageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorImageSource)));
                }
            }
        }
        public string? Name { get; set; }
        public string? Identity { get; set; }
        public bool IsDirectorRule { get; set; } = false;

        /// <summary>
        /// Public backing value; writing it directly skips the ActorAvatarGridWidth change event.
        /// </summary>
        public double _actorAvatarGridWidth { get; set; }
        public double ActorAvatarGridWidth
        {
            get { return _actorAvatarGridWidth; }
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
}
