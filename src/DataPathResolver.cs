/*
 * Picks the starting data folder. It uses the FilterPath value from the MainSelect section of a
 * settings file, and falls back to the phone numbers directory when the file is missing, cannot be
 * read, or names a folder that does not exist.
 */
using System.IO;
using SharpConfig;

internal static class DataPathResolver
{
	public static string FileBrowserSettingFile = string.Concat(AppPaths.GeoLite2Directory, "FileBrowserSetting.cfg");

	public static string ResolveDataDirectory()
	{
		string text = string.Empty;
		if (File.Exists(DataPathResolver.FileBrowserSettingFile))
		{
			try
			{
				text = Configuration.LoadFromFile(DataPathResolver.FileBrowserSettingFile)["MainSelect"]["FilterPath"].StringValue;
			}
			catch
			{
			}
		}
		if (!Directory.Exists(text))
		{
			return AppPaths.PhoneNumbersDirectory;
		}
		return text;
	}
}
