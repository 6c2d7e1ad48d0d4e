namespace Interfaces
{
    /// <summary>
    /// События об изменении в наборе элементов
    /// </summary>
    public enum ElementChangeType
    {
        /// <summary>
        /// Clear is reported as its own kind of change, separate from Delete of single elements.
        /// </summary>
        Add, Delete, Update, Clear
    }

    /// <summary>
    /// Делегат, к к-му привязывается обработчик соб. об изменении
    /// </summary>
    public delegate void ChangeEventHandler(iElementChanges elementChanges); 
}
