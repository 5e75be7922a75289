/*
 * Task state codes stored in the database task rows.
 */
namespace LanlaVio
{
    public enum TaskStatus
    {
        Unprocessed = 0,
        Processed = 2,
        Error = 9
    }
}
