namespace Interfaces
{
    /// <summary>
    /// Elements
    /// </summary>
    public interface iElement
    {
        /// <summary>
        /// Значение поля идентификации
        /// </summary>
        int Id { get; set; } 
               
         /// <summary>
         /// Родительский урвоень объектов
         /// </summary>
        iElementsBasic Parent { get; set; }     

        /// <summary>
        /// Поля элемента
        /// </summary>
        iFields Fields { get; set; }
    }
}
