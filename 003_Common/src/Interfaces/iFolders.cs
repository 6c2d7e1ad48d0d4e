namespace Interfaces
{
    /// <summary>
    /// Набор дочерних объектов iFolder
    /// </summary>
    public interface iFolders
    {
        /// <summary>
        /// Кол-во папок
        /// </summary>
        int Count {get;}

        /// <summary>
        /// Поставщик данных
        /// </summary>
        iStore Store {get; set;}

        /// <summary>
        /// Родительская папка
        /// </summary>
        iFolder Parent {get; set;}

        /// <summary>
        /// Обращение к отдельной папке по идентификатору
        /// </summary>
        iFolder this[int id] {get; set;}

        /// <summary>
        /// Обращение к отдельной папке по имени
        /// </summary>
        iFolder this[string name] {get; set;}
        
        /// <summary>
        /// Введение папки в набор
        /// </summary>
        void Add(iFolder folder);

        /// <summary>
        /// Удаление папки из набора
        /// </summary>
        void Remove(iFolder folder);

        /// <summary>
        /// Перемещение папки из одного места в другое
        /// </summary>
        void Move(iFolder fodler, iFolder toFolder);   
    }
}
