/// <summary>
/// Holds a fixed table of field rules that the static constructor builds once. Each rule has a
/// label, required and visible flags, a priority and three allowed-flag slots. The private
/// constructor keeps creation inside this class.
/// </summary>
internal sealed class FieldRule
{
    public bool IsRequired;

    public bool[] AllowedFlags;

    public static FieldRule[] Rules;

    public string Label = string.Empty;

    public bool IsVisible = true;

    public int Priority = -1;

    private FieldRule()
    {
    }

    static FieldRule()
    {
        // Index 0 is never assigned and stays null, so code reading Rules[0] gets null.
        Rules = new FieldRule[11];
        // These arrays are shared between rules, so writing an element through one rule's
        // AllowedFlags changes it for every rule using that array.
        bool[] allFlags = new bool[] { true, true, true };
        bool[] lastFlagOnly = new bool[] { false, false, true };
        bool[] noFlags = new bool[3];
        // Fields left unset keep their defaults: an empty label, visible, not required and
        // priority -1.
        Rules[4] = new FieldRule { Priority = 5, AllowedFlags = allFlags };
        Rules[1] = new FieldRule { AllowedFlags = allFlags };
        Rules[3] = new FieldRule { AllowedFlags = allFlags };
        Rules[5] = new FieldRule { Label = StringDecoder.Decode(-1747112116), IsRequired = true, Priority = 5, AllowedFlags = lastFlagOnly };
        Rules[6] = new FieldRule { Label = StringDecoder.Decode(-1747112116), IsRequired = true, AllowedFlags = lastFlagOnly };
        Rules[2] = new FieldRule { Label = StringDecoder.Decode(-1747112116), IsRequired = true, AllowedFlags = lastFlagOnly };
        Rules[7] = new FieldRule { Label = StringDecoder.Decode(-1747112520), IsVisible = false, Priority = 1, AllowedFlags = noFlags };
        Rules[8] = new FieldRule { Label = StringDecoder.Decode(-1747112520), IsVisible = false, Priority = 4, AllowedFlags = noFlags };
        Rules[9] = new FieldRule { Label = StringDecoder.Decode(-1747112116), IsVisible = false, IsRequired = true, AllowedFlags = noFlags };
        Rules[10] = new FieldRule { Label = StringDecoder.Decode(-1747112116), IsRequired = true, Priority = 10, AllowedFlags = lastFlagOnly };
    }
}
