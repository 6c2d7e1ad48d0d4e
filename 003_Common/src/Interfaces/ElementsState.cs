namespace Interfaces
{
    /// <summary>
    /// Состояние набора элементов
    /// </summary>
    public enum ElementsState
    {
        /// <summary>
        /// Closed is zero, so an unset state reads as Closed.
        /// </summary>
        Closed,
        Opened,
        Using
    }
}
