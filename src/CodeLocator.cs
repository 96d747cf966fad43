/// <summary>
/// Recognises short code strings as locators, using the character-class count supplied by the
/// caller to pick a rule. It attaches a name from ReferenceMap.Entries when the whole code, or the
/// part after a dash at index 2, converts through EncodeBase36 to a known key. Locators always
/// carry Kind 6, and ToString and Deserialize turn them into and back from a "Code~Name" line.
/// </summary>
sealed class CodeLocator : CodedText
{
    private CodeLocator() : base()
    {
        Kind = 6;
    }

    /// <summary>
    /// Returns false, with empty normalized text and a null result, when no rule accepts the input.
    /// Class 3 gets two early paths. Text of 12 or more characters that TextParser.TryExtract
    /// accepts is replaced by the extracted part and reclassified. Otherwise, text under 4
    /// characters is rejected, and text ending in a letter whose other characters form one class is
    /// passed to ValueClassifier.TryParseDigits.
    /// </summary>
    public static bool TryParse(string text, int charClass, out string normalized, out CodedText result)
    {
        normalized = string.Empty;
        result = null;

        int length;
        string extracted, prefix;

        if (charClass == 3)
        {
            length = text.Length;
            if (length >= 12 && TextParser.TryExtract(text, out extracted) == true)
            {
                text = extracted;
                charClass = ValueClassifier.CountCharClasses(extracted);
            }
            else
            {
                if (length < 4)
                {
                    return false;
                }
                length--;
                if (char.IsLetter(text[length]) == true)
                {
                    prefix = text.Substring(0, length);
                    if (ValueClassifier.CountCharClasses(prefix) == 1)
                    {
                        return ValueClassifier.TryParseDigits(prefix, out normalized, out result);  // Fast track.
                    }
                }
            }
        }
        string reference = string.Empty;
        string found;

        // Classes 2, 6 and 7 only look up a name before jumping to the accepting case, and a
        // failed lookup leaves the name empty.
        switch (charClass)
        {
            case 2:
            {
                if (ReferenceMap.Entries.TryGetValue(EncodeBase36(text), out found) == true)
                {
                    reference = found;
                }
                goto case 3;
            }
            case 6:
            case 7:
            {
                // For "AB-XYZ" the dash is at index 2, so only "XYZ" is encoded and looked up;
                // without that dash, text is still accepted unnamed unless it ends with '-'.
                if (text.Length > 3 && text[2] == '-')
                {
                    if (ReferenceMap.Entries.TryGetValue(EncodeBase36(text.Substring(3)), out found) == true)
                    {
                        reference = found;
                    }
                    goto case 3;
                }
                if (text.EndsWith("-") == false)
                {
                    goto case 3;
                }
                return false;
            }
            case 3:
            case 5:
            {
                normalized = text;
                // Code is left unset here; only the name is filled.
                CodeLocator locator = new CodeLocator();
                locator.Name = reference;
                result = locator;
                return true;
            }
            default:
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Folds the text into a base-36 number. Letters count down from 25 for 'A' or 'a' to 0 for 'Z'
    /// or 'z', and digits map to 26 to 35, so "B2" gives 24*36 + 28 = 892. Any other character
    /// returns -1 at once.
    /// </summary>
    private static long EncodeBase36(string text)
    {
        long value = 0;
        for (int position = 0; position < text.Length; position++)
        {
            char character = text[position];
            int digit;
            if (character >= 'A' && character <= 'Z')
            {
                digit = 90 - character;
            }
            else
            {
                if (character >= '0' && character <= '9')
                {
                    digit = character - 22;
                }
                else
                {
                    if (character >= 'a' && character <= 'z')
                    {
                        digit = 122 - character;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            value = (value * 36) + digit;
        }
        return value;
    }

    public override string ToString()
    {
        return System.String.Format("{0}~{1}", this.Code, this.Name);
    }

    /// <summary>
    /// Expects the "Code~Name" form written by ToString, with at least one '~' so that parts[1]
    /// exists.
    /// </summary>
    public static CodeLocator Deserialize(string line)
    {
        string[] parts = line.Split(new char[]{'~'});
        CodeLocator locator = new CodeLocator();
        locator.Code = IntNumberParser.ParseInt(parts[0]);
        locator.Name = parts[1];
        return locator;
    }
}
