/*
 * Negative sentinel codes -99990, -99991 and -99992 for no-need-cache, no-cache and parse-response
 * errors.
 */
using System.Net.Http;

namespace Evtavo.Services.Cache;

public enum APICacheErrorCode
{
    NoNeedCache = -99990,
    NoCache = -99991,
    ParseResponseError = -99992,
}
