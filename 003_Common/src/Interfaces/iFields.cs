namespace Interfaces
{
    /// <summary>
    /// Поля/атрибуты интерфейса iElement,iFolders,iFolder
    /// </summary>
    public interface iFields
    {
        /// <summary>
        /// Кол-во дочерних объектов iField
        /// </summary>
        int Count {get;}

        /// <summary>
        /// Обращение к полям по индексу
        /// </summary>
        iField this[int index] {get; set;}

        /// <summary>
        /// Обращение к полям по имени
        /// </summary>
        iField this[string name] {get; set;}

        /// <summary>
        ///  Введение(добавление) поля в набор  
        /// </summary>
        void Add(iField field);

        /// <summary>
        /// Удаление поля из коллекции
        /// </summary>
        void Delete(iField field);

        /// <summary>
        /// Очистка набора полей
        /// </summary>
        void Clear();
    }
}
