using System.IO;
using SharpConfig;

internal static class DataPathResolver
{
	public static string DataDirectory = string.Concat(AppPaths.TemplateDirectory, "FileBrowserSetting.cfg");

	public static string ResolveDataDirectory()
	{
		string text = string.Empty;
		if (File.Exists(DataPathResolver.DataDirectory))
		{
			try
			{
				text = Configuration.LoadFromFile(DataPathResolver.DataDirectory)["MainSelect"]["FilterPath"].StringValue;
			}
			catch
			{
			}
		}
		if (!Directory.Exists(text))
		{
			return AppPaths.ExportDirectory;
		}
		return text;
	}
}
