/// <summary>
/// Which bounds a SimpleFilter was given.
/// </summary>
[System.Flags]
internal enum FilterKind
{
    From = 1,
    To = 2
}
