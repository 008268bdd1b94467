/*
 * Holds one related person's display data for a bound view and reports changes through
 * INotifyPropertyChanged. Only the image and avatar width setters raise PropertyChanged, and only
 * when the new value differs from the stored one. The other setters store their value without
 * notifying.
 */
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;

namespace Evtavo.Views
{
    public class EmbyRelatedActorInfo : global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Single multicast delegate behind the event. The add and remove accessors rebuild it with
        /// Delegate.Combine and Delegate.Remove, so it is null while nothing is subscribed, which
        /// is why every raise uses ?.Invoke.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChangedEventHandler;
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChangedEventHandler =
                    (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(_propertyChangedEventHandler, value);

            }
            remove
            {
                _propertyChangedEventHandler = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(_propertyChangedEventHandler, value);

            }
        }
        private global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage _ActorImageSource;
        public global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage ActorImageSource
        {
            get
            {
                return _ActorImageSource;
            }
            set
            {

                // BitmapImage compares by reference, so assigning the same instance again raises
                // nothing, while a different instance of the same picture does.
                if (_ActorImageSource != value)
                {
                    _ActorImageSource = value;

                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.HI()));

                }
            }
        }

        /// <summary>
        /// The Name, Identity and IsDirectorRule setters raise no notification, so a binding sees
        /// only the values present when it reads them.
        /// </summary>
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        private string _Identity;
        public string Identity
        {
            get
            {
                return _Identity;
            }
            set
            {
                _Identity = value;
            }
        }
        private bool _IsDirectorRule;
        public bool IsDirectorRule
        {
            get
            {
                return _IsDirectorRule;
            }
            set
            {
                _IsDirectorRule = value;
            }
        }
        private double _actorAvatarGridWidthValue;
        /// <summary>
        /// Public wrapper over the backing field with no notification. ActorAvatarGridWidth reads
        /// and writes through it, so writing this property directly changes the width silently.
        /// </summary>
        public double _actorAvatarGridWidth
        {
            get { return _actorAvatarGridWidthValue; }
            set { _actorAvatarGridWidthValue = value; }
        }
        public double ActorAvatarGridWidth
        {
            get { return _actorAvatarGridWidth; }
            set
            {
                // Doubles compare with !=, and NaN never equals itself, so assigning NaN raises
                // PropertyChanged every time.
                if (_actorAvatarGridWidth != value)
                {
                    _actorAvatarGridWidth = value;
                    _propertyChangedEventHandler?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(global::Resources.StringPool.HK()));
                }
            }
        }
    }
}
