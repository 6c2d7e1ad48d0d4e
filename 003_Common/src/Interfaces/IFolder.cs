using System;

namespace Interfaces
{
    /// <summary>
    /// iFolder
    /// </summary>
    public interface iFolder
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        int Id {get; set;}

        /// <summary>
        /// Имя папки
        /// </summary>
        string Name {get; set;}

        /// <summary>
        /// Атрибуты
        /// </summary>
        iFields Attributes {get; set;}

        /// <summary>
        /// Поставщик данных
        /// </summary>
        iStore Store {get; set;}

        /// <summary>
        /// Родительская папка
        /// </summary>
        iFolders Parent {get; set;}
        
        /// <summary>
        /// Дочерние папки
        /// </summary>
        iFolders Folders {get;}

        /// <summary>
        /// Элементы папки
        /// </summary>
        iFolderElements Elements {get;}

        /// <summary>
        /// Состояние папки
        /// </summary>
        Int32 Status {get;}

        /// <summary>
        /// Получение копии элементов папки
        /// </summary>
        iElementsWithOper GetCopyForOperation();

        /// <summary>
        /// Удаление папки
        /// </summary>
        void Destructor();

        /// <summary>
        /// Загрузка данных о папках и элементов
        /// </summary>
        void LoadFoldersAndElements();

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        void FreeFoldersAndElements();
    }
}
