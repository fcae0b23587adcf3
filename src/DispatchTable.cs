/*
 * Runs a handler chosen by string key: each key is the method name of a delegate added earlier,
 * and an unknown key throws.
 */
using System;
using System.Collections.Generic;
 
public sealed class DispatchTable<T> {

    private readonly Dictionary<string, Action<T>> _table = new Dictionary<string, Action<T>>();
    
    public void AddAction( Action<T> action)
    {
        // A second delegate whose method has the same name replaces the first.
        this._table[action.Method.Name] = action;
    }
 
    public void Dispatch(string key, T jsonValue)
    {
        Action<T> action;
        if(this._table.TryGetValue(key, out action))
            action(jsonValue);
        else
            throw new InvalidOperationException("Action not supported: " + key);
    }
}
