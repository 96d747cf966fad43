/// <summary>
/// The kind of value a StringTables resource holds.
/// </summary>
internal enum ResourceKind
{
    Text,
    Number
}
