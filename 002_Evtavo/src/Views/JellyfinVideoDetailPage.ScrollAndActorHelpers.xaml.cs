/*
 * Holder objects carry state for the detail page's deferred work: two scroll the episode viewer
 * horizontally to an episode's offset, either at once or after a brief delay, and one adds a
 * related actor to the page's list and queues an image loader on the UI dispatcher.
 */
using System.Threading.Tasks;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;

public sealed partial class JellyfinVideoDetailPage : Page
{
    private sealed class EpisodeGridSizeState
    {
        public JellyfinVideoDetailPage Page;
        public int Index;

        /// <summary>
        /// Null vertical offset and zoom leave those unchanged, so only the horizontal position
        /// moves.
        /// </summary>
        internal void ScrollToIndex()
        {
            double offset = Page.GetSeasonEpisodeOffset(Index);
            Page.episodeScrollViewer.ChangeView(offset, null, null);
        }
    }

    private sealed class DelayedScrollState
    {
        public JellyfinVideoDetailPage Page;
        public int Index;

        internal async void ScheduleScroll()
        {
            // The offset is computed after the 10 ms wait, not at scheduling time.
            await Task.Delay(10);
            double offset = Page.GetSeasonEpisodeOffset(Index);
            Page.episodeScrollViewer.ChangeView(offset, null, null);
        }
    }

    private sealed class ActorImageClosure
    {
        public JellyfinRelatedActorInfo actor;
        public bool insertAtStart;
        public JellyfinRelatedActorInfo newActor;
        public JellyfinVideoDetailPage page;

        internal void EnqueueAddActor(string actorName)
        {
            var loader = new ActorImageLoader
            {
                owner = this,
                actorName = actorName
            };
            // The loader reaches this closure again through its owner field.
            UIDispatcher.TryEnqueue(loader.StartLoadImage);
        }

        internal void AddActorToList()
        {
            // True places the actor first in the list; otherwise it goes at the end.
            if (insertAtStart)
            {
                page.GetRelatedActors().Insert(0, newActor);
                return;
            }
            page.GetRelatedActors().Add(newActor);
        }
    }

    private sealed partial class ActorImageLoader
    {
        public string actorName;
        public ActorImageClosure owner;
    }
}
