using System;

namespace Interfaces
{
    /// <summary>
    /// Дочерние объекты Fields
    /// </summary>
    public interface iField
    {
        /// <summary>
        /// Имя поля 
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// Тип данных поля
        /// </summary>
        Type Type {get;}

        /// <summary>
        /// Значение поля в объекте
        /// </summary>
        object Value { get; set; }
    }
}
