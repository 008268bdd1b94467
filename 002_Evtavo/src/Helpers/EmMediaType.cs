
/*
 * Media kinds with explicit values: NULL 0, OTHERS 1, FILM 2, TVEPISODE 3.
 */
namespace Evtavo.Helpers
{
    public enum EmMediaType
    {
        EmMediaType_NULL = 0,
        EmMediaType_OTHERS = 1,
        EmMediaType_FILM = 2,
        EmMediaType_TVEPISODE = 3,
    }
}
