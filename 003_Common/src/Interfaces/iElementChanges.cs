namespace Interfaces
{
    /// <summary>
    /// Сведения об изменении элемента
    /// </summary>
    public interface iElementChanges
    {
        /// <summary>
        /// Поля идентификации изменённого элемента
        /// </summary>
        iFields IDFields { get; }

        /// <summary>
        /// Изменённые поля
        /// </summary>
        iFields ChangedFields { get; }

        /// <summary>
        /// Набор, в котором произошло изменение
        /// </summary>
        iElementsWithChangesNotification Sender { get; }
    }
}
