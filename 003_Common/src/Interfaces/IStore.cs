namespace Interfaces
{
    /// <summary>
    /// Поставщик данных
    /// </summary>
    public interface iStore
    {
        /// <summary>
        /// Удаление хранилища
        /// </summary>
        /// <param name="name"></param>
        void Delete(string name);
        
        /// <summary>
        /// Имя хранилица
        /// </summary>
        string Name { get; }

        /// <summary>
        /// переименование папки
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="newName"></param>
        void RenameFolder(iFolder folder, string newName);

        /// <summary>
        /// Состояние хранилища
        /// </summary>
        int State {get;}

        /// <summary>
        /// Корневая папка
        /// </summary>
        iFolder RootFolder {get;}

        /// <summary>
        /// Обращение к объекту iFolder по иденификатору
        /// </summary>
        iFolder this[int id] {get;}
        
        /// <summary>
        /// Введение новых атрибутов к iFolder
        /// </summary>
        void InsertAttributes(iFields fields);

        /// <summary>
        /// Создание хранилища
        /// </summary>
        void Create(string name);

        /// <summary>
        /// Подключение к хранилицу
        /// </summary>
        void Open(string name);

        /// <summary>
        /// Отключение от хранилица
        /// </summary>
        void Close();

        /// <summary>
        /// Введение папки в хранилище
        /// </summary>
        void AddFolder(iFolder parentFolder, iFolder newFolder);

        /// <summary>
        /// Удаление папки
        /// </summary>
        void RemoveFolder(iFolder folder);
        
        
    }
}
