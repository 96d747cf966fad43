/// <summary>
/// Interns all 408 pairs of a major value 0 to 23 and a minor value 0 to 16, so each pair exists
/// exactly once. Because of that, equality can use object identity and the hash can be the slot
/// index. The text is the major label, "x", then the minor label.
/// </summary>
sealed class CodePair : System.IEquatable<CodePair>
{
    private static readonly CodePair[] allPairs;

    public static readonly CodePair Origin;

    public readonly int Major;

    public readonly int Minor;

    private readonly string text;

    private readonly int index;

    static CodePair()
    {
        allPairs = new CodePair[17*24];
        int position = 0;
        for (int major = 0; major < 24; major++)
        {
            for (int minor = 0; minor < 17; minor++)
            {
                allPairs[position] = new CodePair(major, minor, position);
                position = position + 1;
            }
        }
        Origin = allPairs[0];
    }

    private CodePair(int major, int minor, int index)
    {
        this.Major = major;
        this.Minor = minor;
        this.index = index;
        this.text = LabelTables.PrimaryLabels[major] + "x" + CodeLabelTables.ShortLabels[minor];
    }

    /// <summary>
    /// Of(2, 5) reads slot 2*17 + 5 = 39, matching the major-then-minor order in which the static
    /// constructor filled the array.
    /// </summary>
    public static CodePair Of(int major, int minor)
    {
        return allPairs[(major * 17) + minor];
    }

    public bool Equals(CodePair other)
    {
        return System.Object.ReferenceEquals(this, other);
    }

    public override bool Equals(object other)
    {
        return System.Object.ReferenceEquals(this, other);
    }

    public override string ToString()
    {
        return text;
    }

    public override int GetHashCode()
    {
        return index;
    }
}
