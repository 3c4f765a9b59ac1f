/*
 * Lists start and completion statuses for transactions and for data imports.
 */
namespace Peldetix.Toolbox.Library.MVVM.Command
{
    public enum StatusMessages
    {
        TransactionStarted,
        TransactionCompleted,
        ImportDataStarted,
        ImportDataCompleted
    }
}
