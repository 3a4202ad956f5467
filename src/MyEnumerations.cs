/*
 * Container file formats and result codes of the worker operations.
 */
namespace MelreLix
{
    public enum ContainerType
    {
        DDD, DLC, TGD, C1B_V1B
    }

    public enum Errors 
    {
        SUCCESS, UNKNOWN, LIMIT, ACCESS_DENIED, STILL_RUNNING, INVALID_CREDENTIALS
    }
}
