/*
 * Task kinds stored in the database; they choose the processing branch.
 */
namespace LanlaVio
{
    public enum TaskTypeId
    {
        ProcessInvoice = 1,
        ProcessWorkplaceRegistration = 2
    }
}
