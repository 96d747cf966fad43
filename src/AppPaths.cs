/*
 * Builds a fixed set of file and folder locations once, in the static constructor, starting from
 * the folder that holds the entry assembly. Paths are joined by plain string concatenation with
 * backslashes. Each directory value therefore ends in a separator, and file names are appended to
 * it directly. DataDirectory, AdministrativeDirectory and GeoLite2Directory are built first and
 * then reused as bases, so they must be assigned before the files under them. Other classes, such
 * as ItemRegistry and TableRuleEngine, read these static fields.
 */
using System;
using System.IO;

static class AppPaths
{
	public static string DataDirectory;
	public static string ConfigDirectory;
	public static string AdministrativeDirectory;
	public static string GeoLite2Directory;
	public static string CountryHistoryTextDirectory;
	public static string CountryHistoryPdfDirectory;
	public static string PhoneNumbersDirectory;
	public static string InvalidLocationsFile;
	public static string TelephonyFile;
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
	public static string AdministrativeDataFile;
	public static string AreaSDatabaseFile;
	public static string AreaSDirectory;
	public static string RulesFile;
	public static string CellTowerFile;
	public static string GeoLite2CountryFile;
	public static string GeoLite2CityFile;
	public static string IpRangesFile;
	public static string PluginConfigFile;
	public static string PluginDataFile;
	public static string BaseDirectory;
	public static string PersonalDirectory;

	static AppPaths()
	{
		// Path.GetDirectoryName gives the folder without a trailing separator, which is why every
		// literal appended to BaseDirectory begins with a backslash.
		BaseDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
		PersonalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		// If BaseDirectory is C:\App, DataDirectory becomes C:\App\Data\App\, and later file names
		// are added straight onto that.
		DataDirectory = BaseDirectory + @"\Data\App\";
		ConfigDirectory = BaseDirectory + @"\Config\";
		AdministrativeDirectory = BaseDirectory + @"\Data\Administrative\";
		GeoLite2Directory = BaseDirectory + @"\GeoLite2\";
		CountryHistoryTextDirectory = BaseDirectory + @"\Country History Text\";
		CountryHistoryPdfDirectory = BaseDirectory + @"\Country History PDF\";
		PhoneNumbersDirectory = BaseDirectory + @"\Phone Numbers\";
		InvalidLocationsFile = BaseDirectory + @"\Invalid Locations.xml";
		// TelephonyFile sits directly in the Data folder, not in DataDirectory, which is the
		// Data\App subfolder.
		TelephonyFile = BaseDirectory + @"\Data\telephony.dat";
		// From here on, files are built on DataDirectory, so this must follow its assignment
		// above.
		DataBackupFile = DataDirectory + "Data.lvdb";
		AdministrativeDataFile = DataDirectory + "Administrative Data.sqlite";
		AreaSDatabaseFile = DataDirectory + "Area S.mdb";
		// Unlike the files beside it, AreaSDirectory ends in a separator so that names can be
		// appended to it.
		AreaSDirectory = DataDirectory + @"Area S\";
		RulesFile = DataDirectory + @"Data Sorting.ini";
		// This file name includes the subfolder World Data beneath DataDirectory.
		CellTowerFile = DataDirectory + @"World Data\Cell Tower.csv";
		ReportsFile = AdministrativeDirectory + "Reports.sqlite";
		ItemsTableFile = AdministrativeDirectory + "Items.sqlite";
		CategoriesFile = AdministrativeDirectory + "Categories.sqlite";
		UnitsFile = AdministrativeDirectory + "Units.sqlite";
		StatusFile = AdministrativeDirectory + "Status.sqlite";
		SettingsFile = AdministrativeDirectory + "Settings.ini";
		LayoutFile = AdministrativeDirectory + "Layout.xml";
		ThemeFile = AdministrativeDirectory + "Theme.xml";
		KeymapFile = AdministrativeDirectory + "Keymap.ini";
		TemplateFile = AdministrativeDirectory + "Template.xml";
		LogFile = AdministrativeDirectory + "Log.txt";
		ErrorLogFile = AdministrativeDirectory + "Error Log.txt";
		CacheFile = AdministrativeDirectory + "Cache.dat";
		PluginConfigFile = AdministrativeDirectory + "Plugin.ini";
		PluginDataFile = AdministrativeDirectory + "Plugin.dat";
		// The GeoLite2 file paths depend on GeoLite2Directory having been set earlier in this
		// constructor.
		GeoLite2CountryFile = GeoLite2Directory + "GeoLite2-Country.mmdb";
		GeoLite2CityFile = GeoLite2Directory + "GeoLite2-City.mmdb";
		IpRangesFile = GeoLite2Directory + "ip-ranges.mmdb";
	}
}
