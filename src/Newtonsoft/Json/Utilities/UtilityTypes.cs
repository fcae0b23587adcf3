/*
 * Delegates for parameterless creation and for method calls with loose arguments, plus collection,
 * list and dictionary wrapper interfaces, each exposing the object it wraps through one property.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    public delegate object D1();

    internal interface IWrappedCollection : IEnumerable, IList, ICollection
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IEnumerable, ICollection, IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IEnumerable, IList, ICollection
    {
        object UnderlyingList { get; }
    }

    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
