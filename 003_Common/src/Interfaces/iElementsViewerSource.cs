namespace Interfaces
{
    /// <summary>
    /// Источник данных(набор отображаемых элементов) для контрола просмотра
    /// </summary>
    public interface iElementsViewerSource : iElementsBasic, iElementsViewerFormat
    {
        /// <summary>
        /// Установка указателя потока на первый элемент
        /// </summary>
        void Correct();

        /// <summary>
        /// Подсчет кол-ва элементов
        /// </summary>
        /// <returns></returns>
        int CalcCount();

        /// <summary>
        /// Поиск 
        /// </summary>
        int CursorPos { get; set; }

        /// <summary>
        /// Передвижение указателя 
        /// </summary>
        bool Move(int newpos);        
    }
}
