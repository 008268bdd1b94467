/*
 * Holds one cast or crew entry as a bindable item: its image, name, identity, a director flag and
 * the width of its avatar grid. Only the image and width setters raise PropertyChanged, and only
 * when the new value differs. That means these two can be changed after the item is bound and the
 * view will follow.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using System.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;
using Evtavo.Helpers;

namespace Evtavo.Views
{
    public class JellyfinRelatedActorInfo : INotifyPropertyChanged
    {
        // 显式声明 PropertyChanged 事件
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The explicit add/remove accessors store subscribers in _propertyChanged. The notifying
        /// setters invoke it with ?., so raising with no subscribers does nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        // 演职员图片源
        private BitmapImage actorImageSource;
        public BitmapImage ActorImageSource
        {
            get { return actorImageSource; }
            set
            {
                // This is a reference comparison, so assigning the same BitmapImage instance again
                // raises nothing.
                if (actorImageSource != value)
                {
                    actorImageSource = value;
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorImageSource)));
                }
            }
        }

        // 演职员名字
        private string jellyfinActorInfoName;
        /// <summary>
        /// Unlike the image and width, this setter raises no PropertyChanged, so a later change is
        /// not pushed to a bound view. Identity and IsDirectorRule behave the same way.
        /// </summary>
        public string Name
        {
            get { return jellyfinActorInfoName; }
            set
            {
                jellyfinActorInfoName = value;
            }
        }

        private string jellyfinActorInfoId;
        public string Identity
        {
            get { return jellyfinActorInfoId; }
            set
            {
                jellyfinActorInfoId = value;
            }
        }


        private bool jellyfinActorInfoIsDirector;
        public bool IsDirectorRule
        {
            get { return jellyfinActorInfoIsDirector; }
            set
            {
                jellyfinActorInfoIsDirector = value;
            }
        }

        /// <summary>
        /// This public backing store for ActorAvatarGridWidth can be written directly, which skips
        /// the change notification.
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
                    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActorAvatarGridWidth)));
                }
            }
        }

        public JellyfinRelatedActorInfo()
        {
        }
    }
}
