/*
 * Holds one actor entry for data binding: image, name, identity and a director flag. Only the
 * image and the avatar grid width raise PropertyChanged, and only when the new value differs from
 * the stored one.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Views
{
    public class RelatedActorInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private BitmapImage _actorImageSource;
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
        public string Name { get; set; }
        public string Identity { get; set; }
        public bool IsDirectorRule { get; set; } = false;
        /// <summary>
        /// Public backing property for ActorAvatarGridWidth; writing it directly changes the width
        /// without raising PropertyChanged.
        /// </summary>
        public double _actorAvatarGridWidth { get; set; }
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
}
