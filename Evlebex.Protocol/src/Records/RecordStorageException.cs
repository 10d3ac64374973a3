/*
 * A sealed exception that passes its message and optional inner exception straight to Exception.
 */
namespace Evlebex.Protocol.Records;

public sealed class RecordStorageException : Exception
{
    /// <summary>
    /// Omitting the inner exception leaves InnerException null.
    /// </summary>
    public RecordStorageException(string message, Exception? innerException = null)
        : base(message, innerException)
    {
    }
}
