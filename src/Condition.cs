/// <summary>
/// Five internal condition values: in array, in object, property, not a property, value.
/// </summary>
internal enum Condition
{
    InArray,
    InObject,
    NotAProperty,
    Property,
    Value
}
