namespace Interfaces
{
    /// <summary>
    /// Integration interface of iElementsWithChangesNotification and iElementsWithOper. 
    /// One of child object of iFolder interface.
    /// </summary>
    public interface iFolderElements : iElementsWithChangesNotification, iElementsWithOper, iElementsBasic
    {
        /// <summary>
        /// Родительская папка
        /// </summary>
        iFolder Parent {get; set;}

    }
}
