/*
 * Contract for a named element set navigated by a cursor with BOF and EOF flags and Move methods,
 * exposing the current element's fields plus create, add, delete, sort, clear and refresh
 * operations.
 */
namespace Interfaces
{
    /// <summary>
    /// Статический набор элементов
    /// </summary>
    public interface iStaticElements
    {
        string Name { get; set; }

        ElementsState State { get; }

        iField IDField { get; }

        int Count { get; }

        iFields Current { get; }

        bool BOF { get; }

        bool EOF { get; }

        bool MoveFirst();

        bool MoveNext();

        bool MovePrevious();

        bool MoveLast();

        bool Move();

        void Create(string name, iFields fields);

        void Add(iFields element);

        void Delete();

        void Sort(iField sortField);

        void Clear();

        void Refresh();
    }
}
