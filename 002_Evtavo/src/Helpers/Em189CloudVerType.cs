/*
 * Version kinds with explicit values: NULL is 0, PERSONALVER is 1, HOMEVER is 2.
 */
namespace Evtavo.Helpers
{
    public enum  Em189CloudVerType
    {
        Em189CloudType_NULL = 0,
        Em189CloudType_PERSONALVER = 1,
        Em189CloudType_HOMEVER = 2,
    }
}
