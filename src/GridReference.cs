/// <summary>
/// Turns an integer code into a grid reference by looking it up in ValueLookup.Items, keeping the
/// matching CodePair as Slot and its label as Name, with Kind 10. The "Code~Name~Major~Minor" line
/// written by ToString is read back by Deserialize. Deserialize rebuilds Slot through CodePair.Of,
/// so the shared instance, and with it reference equality, is restored.
/// </summary>
sealed class GridReference : CodedText
{
    public CodePair Slot;

    private GridReference() : base()
    {
        Kind = 10;
    }

    public static bool TryParse(string text, out CodedText result)
    {
        int code = IntNumberParser.ParseInt(text, 0, 8);
        CodePair pair;
        // A code with no entry in the lookup fails with a null result.
        if (ValueLookup.Items.TryGetValue(code, out pair) == false)
        {
            result = null;
            return false;
        }
        result = new GridReference()
        {
            Code = code,
            Name = pair.ToString(),
            Slot = pair
        };
        return true;
    }

    public override string ToString()
    {
        return System.String.Format("{0}~{1}~{2}~{3}", Code, Name, Slot.Major, Slot.Minor);
    }

    public static GridReference Deserialize(string line)
    {
        string[] parts = line.Split(new char[]{'~'});
        return new GridReference()
        {
            Code = IntNumberParser.ParseInt(parts[0]),
            Name = parts[1],
            Slot = CodePair.Of(IntNumberParser.ParseInt(parts[2]), IntNumberParser.ParseInt(parts[3]))
        };
    }
}
