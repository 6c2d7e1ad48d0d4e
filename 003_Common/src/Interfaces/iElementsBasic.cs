namespace Interfaces
{
    /// <summary>
    /// Набор элементов (без связи с дочерними объектами и без возможности модификации)
    /// </summary>
    public interface iElementsBasic
    {   
        /// <summary>
        /// Имя набора
        /// </summary>
        string Name {get; set;}
        
        /// <summary>
        /// Перечень возможных состояний набора
        /// </summary>
        ElementsState State { get;}

        /// <summary>
        /// Поле идентификации элемента
        /// </summary>
        iField IDField {get;}

        /// <summary>
        /// Количество элементов в наборе
        /// </summary>
        int Count {get;}        

        /// <summary>
        /// Текущий активный элемент
        /// </summary>
        iFields Current {get;}

        /// <summary>
        /// Если поток указывает в начало
        /// </summary>
        bool BOF {get;}

        /// <summary>
        /// Если поток указывает в конец
        /// </summary>
        bool EOF {get;}

        /// <summary>
        /// Переход к первому элементу
        /// </summary>
        bool MoveFirst();

        /// <summary>
        /// Переход к следующему элементу
        /// </summary>
        bool MoveNext();

        /// <summary>
        /// Переход к пред. элементу
        /// </summary>
        bool MovePrevious();              

        /// <summary>
        /// Переход к крайнему элементу
        /// </summary>
        bool MoveLast();   
    }
}
