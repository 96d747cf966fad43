// Narrows a long letters-and-digits text to the sender ID it ends with.
static class TextParser
{
	/// <summary>
	/// True when the text ends in a run of at least six letters (a sender ID) after other
	/// characters; that run is the extracted part.
	/// </summary>
	public static bool TryExtract(string text, out string extracted)
	{
		int start = text.Length;
		while (start > 0 && CharClassifier.IsLetter(text[start - 1]))
		{
			start--;
		}
		extracted = text.Substring(start);
		return start > 0 && extracted.Length >= 6;
	}
}
