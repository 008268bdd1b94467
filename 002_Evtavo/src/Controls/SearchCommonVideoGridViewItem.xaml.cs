using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Evtavo.Controls;

/// <summary>
/// A control that represents an item in the common video grid view for search results.
/// </summary>
public sealed partial class SearchCommonVideoGridViewItem : UserControl
{
    /// <summary>
    /// Dependency property for the caption of the video item.
    /// </summary>
    public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register(nameof(Caption), typeof(string), typeof(SearchCommonVideoGridViewItem), new PropertyMetadata(string.Empty, OnCaptionChanged));

    /// <summary>
    /// Dependency property for the video score.
    /// </summary>
    public static readonly DependencyProperty VideoScoreProperty =
        DependencyProperty.Register(nameof(VideoScore), typeof(string), typeof(SearchCommonVideoGridViewItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Dependency property for the video release time.
    /// </summary>
    public static readonly DependencyProperty VideoReleaseTimeProperty =
        DependencyProperty.Register(nameof(VideoReleaseTime), typeof(string), typeof(SearchCommonVideoGridViewItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Dependency property for the video origin country.
    /// </summary>
    public static readonly DependencyProperty VideoOriginCountryProperty =
        DependencyProperty.Register(nameof(VideoOriginCountry), typeof(string), typeof(SearchCommonVideoGridViewItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Dependency property for the video type logo image.
    /// </summary>
    public static readonly DependencyProperty VideoTypeLogoImageProperty =
        DependencyProperty.Register(nameof(VideoTypeLogoImage), typeof(ImageSource), typeof(SearchCommonVideoGridViewItem), new PropertyMetadata(null));

    /// <summary>
    /// Dependency property for the list of words to highlight in the caption.
    /// </summary>
    public static readonly DependencyProperty HighlightWordsProperty =
        DependencyProperty.Register(nameof(HighlightWords), typeof(List<string>), typeof(SearchCommonVideoGridViewItem), new PropertyMetadata(null, OnHighlightWordsChanged));

    /// <summary>
    /// Gets or sets the caption of the video item.
    /// </summary>
    public string Caption
    {
        get => (string)GetValue(CaptionProperty);
        set => SetValue(CaptionProperty, value);
    }

    /// <summary>
    /// Gets or sets the video score.
    /// </summary>
    public string VideoScore
    {
        get => (string)GetValue(VideoScoreProperty);
        set => SetValue(VideoScoreProperty, value);
    }

    /// <summary>
    /// Gets or sets the video release time.
    /// </summary>
    public string VideoReleaseTime
    {
        get => (string)GetValue(VideoReleaseTimeProperty);
        set => SetValue(VideoReleaseTimeProperty, value);
    }

    /// <summary>
    /// Gets or sets the video origin country.
    /// </summary>
    public string VideoOriginCountry
    {
        get => (string)GetValue(VideoOriginCountryProperty);
        set => SetValue(VideoOriginCountryProperty, value);
    }

    /// <summary>
    /// Gets or sets the video type logo image.
    /// </summary>
    public ImageSource VideoTypeLogoImage
    {
        get => (ImageSource)GetValue(VideoTypeLogoImageProperty);
        set => SetValue(VideoTypeLogoImageProperty, value);
    }

    /// <summary>
    /// Gets or sets the list of words to highlight in the caption.
    /// </summary>
    public List<string> HighlightWords
    {
        get => (List<string>)GetValue(HighlightWordsProperty);
        set => SetValue(HighlightWordsProperty, value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SearchCommonVideoGridViewItem"/> class.
    /// </summary>
    public SearchCommonVideoGridViewItem()
    {
        InitializeComponent();

        // Values set before the control loaded are applied here, since an early change callback
        // may have returned without drawing anything.
        Loaded += (_, _) => UpdateCaption();
    }

    private static void OnCaptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((SearchCommonVideoGridViewItem)d).UpdateCaption();
    }

    /// <summary>
    /// Replacing the list triggers a redraw; adding to or removing from the same list instance does
    /// not.
    /// </summary>
    private static void OnHighlightWordsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((SearchCommonVideoGridViewItem)d).UpdateCaption();
    }

    /// <summary>
    /// Updates the caption text and applies highlighting to the specified words.
    /// </summary>
    private void UpdateCaption()
    {
        // Change callbacks can fire before InitializeComponent has assigned the named parts; the
        // Loaded handler repeats the update once the text block exists.
        if (CaptionTextBlock == null)
            return;

        ShowHighlightedCaption(CaptionTextBlock, Caption, HighlightWords);
    }

    /// <summary>
    /// Shows the caption in the text block with each of the words in its own highlighted run; the
    /// search cards share it.
    /// </summary>
    internal static void ShowHighlightedCaption(TextBlock captionTextBlock, string? caption, List<string>? highlightWords)
    {
        caption ??= string.Empty;
        // Inlines are cleared before both paths so runs from an earlier highlight never stay
        // behind when the caption or words change.
        captionTextBlock.Inlines.Clear();

        // With nothing to highlight, the plain caption is shown as a single text value and no
        // regex is built.
        if (string.IsNullOrEmpty(caption) || highlightWords == null || highlightWords.Count == 0)
        {
            captionTextBlock.Text = caption;
            return;
        }

        // Each word is escaped so characters like "." or "(" match literally; alternatives are
        // tried in list order, so when one word is a prefix of another at the same spot, the
        // earlier one wins (with "star" before "stars", only "star" is highlighted). An empty
        // entry makes the pattern match empty strings.
        var pattern = string.Join("|", highlightWords.Select(Regex.Escape));
        // Matches never overlap and come back in left-to-right order, which the loop below relies
        // on to slice the caption without gaps or repeats.
        var matches = Regex.Matches(caption, pattern, RegexOptions.IgnoreCase);

        if (matches.Count == 0)
        {
            captionTextBlock.Text = caption;
            return;
        }

        var lastIndex = 0;
        foreach (Match match in matches)
        {
            // Skips an empty plain run when a match starts at the very beginning or right after
            // the previous one.
            if (match.Index > lastIndex)
            {
                captionTextBlock.Inlines.Add(new Run { Text = caption.Substring(lastIndex, match.Index - lastIndex) });
            }

            captionTextBlock.Inlines.Add(new Run { Text = match.Value, Foreground = new SolidColorBrush(Microsoft.UI.Colors.Blue) });
            // A zero-length match leaves lastIndex where it was, so nothing is skipped or
            // repeated.
            lastIndex = match.Index + match.Length;
        }

        // The tail after the last match is added only if text remains; a match ending at the last
        // character adds nothing.
        if (lastIndex < caption.Length)
        {
            captionTextBlock.Inlines.Add(new Run { Text = caption.Substring(lastIndex) });
        }
    }
}
