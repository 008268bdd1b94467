/*
 * Maps a string key to a page Type.
 */
namespace Evtavo.Contracts.Services;

public interface IPageService
{
    Type GetPageType(string key);
}
