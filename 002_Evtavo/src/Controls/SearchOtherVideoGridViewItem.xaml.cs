/*
 * Displays one search result card for a plain video, made of five string properties and a list of
 * search words. The caption is rebuilt through SearchCommonVideoGridViewItem's shared highlighting
 * routine in three cases: when Caption changes, when HighlightWords changes, or when the control
 * loads. The other four properties have no change callback and only hold values for the control's
 * bindings.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;
using System.Linq;

namespace Evtavo.Controls;

/// <summary>
/// A search result card for a plain video file: caption with the search words highlighted, size,
/// duration, resolution and path.
/// </summary>
public sealed partial class SearchOtherVideoGridViewItem : UserControl
{
    /// <summary>
    /// Caption and HighlightWords share OnCaptionChanged, so a change to either one rebuilds the
    /// highlighted runs.
    /// </summary>
    public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register(nameof(Caption), typeof(string), typeof(SearchOtherVideoGridViewItem), new PropertyMetadata(string.Empty, OnCaptionChanged));

    public static readonly DependencyProperty VideoSizeProperty =
        DependencyProperty.Register(nameof(VideoSize), typeof(string), typeof(SearchOtherVideoGridViewItem), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoTotalTimeProperty =
        DependencyProperty.Register(nameof(VideoTotalTime), typeof(string), typeof(SearchOtherVideoGridViewItem), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoResolutionProperty =
        DependencyProperty.Register(nameof(VideoResolution), typeof(string), typeof(SearchOtherVideoGridViewItem), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoPathProperty =
        DependencyProperty.Register(nameof(VideoPath), typeof(string), typeof(SearchOtherVideoGridViewItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// The default is null, which reaches ShowHighlightedCaption as a null list.
    /// </summary>
    public static readonly DependencyProperty HighlightWordsProperty =
        DependencyProperty.Register(nameof(HighlightWords), typeof(List<string>), typeof(SearchOtherVideoGridViewItem), new PropertyMetadata(null, OnCaptionChanged));

    public string Caption
    {
        get => (string)GetValue(CaptionProperty);
        set => SetValue(CaptionProperty, value);
    }

    public string VideoSize
    {
        get => (string)GetValue(VideoSizeProperty);
        set => SetValue(VideoSizeProperty, value);
    }

    public string VideoTotalTime
    {
        get => (string)GetValue(VideoTotalTimeProperty);
        set => SetValue(VideoTotalTimeProperty, value);
    }

    public string VideoResolution
    {
        get => (string)GetValue(VideoResolutionProperty);
        set => SetValue(VideoResolutionProperty, value);
    }

    public string VideoPath
    {
        get => (string)GetValue(VideoPathProperty);
        set => SetValue(VideoPathProperty, value);
    }

    /// <summary>
    /// The list is held by reference, so adding words to the same list raises no change; only
    /// assigning a different list does.
    /// </summary>
    public List<string> HighlightWords
    {
        get => (List<string>)GetValue(HighlightWordsProperty);
        set => SetValue(HighlightWordsProperty, value);
    }

    public SearchOtherVideoGridViewItem()
    {
        InitializeComponent();
        // Repeats the update on load, which covers values that were set while CaptionTextBlock was
        // still null.
        Loaded += (_, _) => UpdateCaption();
    }

    /// <summary>
    /// Static because dependency-property callbacks receive the owner as d; the cast holds because
    /// only this class registers the callback.
    /// </summary>
    private static void OnCaptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((SearchOtherVideoGridViewItem)d).UpdateCaption();
    }

    /// <summary>
    /// Shows the caption with each search word in its own highlighted run, as the common card does;
    /// empty words are left out, so they never hide the others.
    /// </summary>
    private void UpdateCaption()
    {
        // The text block is null before InitializeComponent has created it; in that case the
        // Loaded handler catches up.
        if (CaptionTextBlock == null)
            return;

        // Example: the words ["cat", "", null] become ["cat"], while a null HighlightWords stays
        // null.
        SearchCommonVideoGridViewItem.ShowHighlightedCaption(CaptionTextBlock, Caption, HighlightWords?.Where(w => !string.IsNullOrEmpty(w)).ToList());
    }
}
