
/*
 * Ten image source kinds numbered 0 to 9, from EmRecentPlay through EmFileTypeNull in declaration
 * order.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;


namespace Evtavo.Helpers;

public enum ImageFileSrcType
{
    EmRecentPlay =  0,
    EmEmby,
    EmJellyfin,
    EmFnos,
    EmZspace,

    EmFilm,
    EmTVSeries,
    EmOthers,

    EmCategory,
    EmFileTypeNull,
}
