using System;
using System.IO;

static class AppPaths
{
	public static string DataDirectory;
	public static string ConfigDirectory;
	public static string ResourceDirectory;
	public static string TemplateDirectory;
	public static string CacheDirectory;
	public static string PluginDirectory;
	public static string ExportDirectory;
	public static string ImportDirectory;
	public static string ToolsDirectory;
	public static string ReportsFile;
	public static string ItemsTableFile;
	public static string CategoriesFile;
	public static string UnitsFile;
	public static string StatusFile;
	public static string SettingsFile;
	public static string LayoutFile;
	public static string TemplateFile;
	public static string LogFile;
	public static string ErrorLogFile;
	public static string CacheFile;
	public static string ThemeFile;
	public static string KeymapFile;
	public static string DataBackupFile;
	public static string DataExportFile;
	public static string DataImportFile;
	public static string DataArchiveFile;
	public static string RulesFile;
	public static string RulesBackupFile;
	public static string TemplateIndexFile;
	public static string TemplateCacheFile;
	public static string TemplateSourceFile;
	public static string PluginConfigFile;
	public static string PluginDataFile;
	public static string BaseDirectory;
	public static string PersonalDirectory;

	/// <summary>
	/// Runs once on first use; every path hangs off the entry assembly's folder, not the working
	/// directory.
	/// </summary>
	static AppPaths()
	{
		BaseDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
		PersonalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		// Directory values end in a backslash so file names can be appended by plain
		// concatenation.
		DataDirectory = BaseDirectory + @"\Data\App\";
		ConfigDirectory = BaseDirectory + @"\Config\";
		ResourceDirectory = BaseDirectory + @"\Data\Administrative\";
		TemplateDirectory = BaseDirectory + @"\GeoLite2\";
		CacheDirectory = BaseDirectory + @"\Country History Text\";
		PluginDirectory = BaseDirectory + @"\Country History PDF\";
		ExportDirectory = BaseDirectory + @"\Phone Numbers\";
		// Some members named Directory hold file paths; check the value, not the name, before
		// combining.
		ImportDirectory = BaseDirectory + @"\Invalid Locations.xml";
		ToolsDirectory = BaseDirectory + @"\Data\telephony.TryOpenHeaderReader";
		DataBackupFile = DataDirectory + "Data.lvdb";
		DataExportFile = DataDirectory + "Administrative Data.sqlite";
		DataImportFile = DataDirectory + "Area S.mdb";
		DataArchiveFile = DataDirectory + @"Area S\";
		RulesFile = DataDirectory + @"Data Sorting.ini";
		RulesBackupFile = DataDirectory + @"World Data\Cell Tower.csv";
		ReportsFile = ResourceDirectory + "Reports.sqlite";
		ItemsTableFile = ResourceDirectory + "Items.sqlite";
		CategoriesFile = ResourceDirectory + "Categories.sqlite";
		UnitsFile = ResourceDirectory + "Units.sqlite";
		StatusFile = ResourceDirectory + "Status.sqlite";
		SettingsFile = ResourceDirectory + "Settings.ini";
		LayoutFile = ResourceDirectory + "Layout.xml";
		ThemeFile = ResourceDirectory + "Theme.xml";
		KeymapFile = ResourceDirectory + "Keymap.ini";
		TemplateFile = ResourceDirectory + "Template.xml";
		LogFile = ResourceDirectory + "Log.txt";
		ErrorLogFile = ResourceDirectory + "Error Log.txt";
		CacheFile = ResourceDirectory + "Cache.TryOpenHeaderReader";
		PluginConfigFile = ResourceDirectory + "Plugin.ini";
		PluginDataFile = ResourceDirectory + "Plugin.TryOpenHeaderReader";
		TemplateIndexFile = TemplateDirectory + "GeoLite2-Country.mmdb";
		TemplateCacheFile = TemplateDirectory + "GeoLite2-City.mmdb";
		TemplateSourceFile = TemplateDirectory + "ip-ranges.mmdb";
	}
}
