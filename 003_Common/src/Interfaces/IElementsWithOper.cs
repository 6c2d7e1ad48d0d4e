namespace Interfaces
{
    /// <summary>
    /// Набор элементов (с г/з на дочерний объект) с возможнос. модифик-и
    /// </summary>
    public interface iElementsWithOper : iElementsBasic
    {
        /// <summary>
        /// Создание элемента с указ-м имени и значений полей
        /// </summary>
        void Create(string name, iFields fields);

        /// <summary>
        /// Введение элемента с указ-ми значениями полей
        /// </summary>
        void Add(iFields element);

        /// <summary>
        /// Удаление текущего элемента в наборе
        /// </summary>
        void Delete();

        /// <summary>
        /// Сортировка
        /// </summary>
        void Sort(iField sortField);    

        /// <summary>
        /// Удаление всех элементов
        /// </summary>
        void Clear();

        /// <summary>
        /// Takes and returns nothing; any reload shows only through Count, Current and the cursor
        /// members.
        /// </summary>
        void Refresh();
    }
}
