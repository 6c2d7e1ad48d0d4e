namespace Interfaces
{
    /// <summary>
    /// Задает структуру представления отдельного элемента в data-grid
    /// </summary>
    public interface iElementsViewerFormat
    {
        /// <summary>
        /// поля таблицы, к-е необходимо скрыть на контроле просмотра. Не включаются.
        /// </summary>
        iFields HideFields { get;}

        /// <summary>
        /// поля таблицы, к-е необходимо добавить к просмотру(колонки)
        /// </summary>
        iFields AdditionalFields { get;}

        /// <summary>
        /// Takes no element argument, so it acts on whatever the implementer treats as current.
        /// </summary>
        void ShowSubElementFunc();
    }
}
