namespace Interfaces
{
    /// <summary>
    /// Набор отдельных элементов с извещением об их изменении.
    /// </summary>
    public interface iElementsWithChangesNotification : iElementsWithOper, iElementsBasic
    {
        /// <summary>
        /// Событие(может несколько обработчиков вешаться)
        /// </summary>
        event ChangeEventHandler ChangeEvent;

        /// <summary>
        /// Инициализация зависимого объекта
        /// </summary>
        void InitializeOn(iElementsWithOper elemNavigOper);   
    }
}
