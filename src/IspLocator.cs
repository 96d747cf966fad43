// The organization behind an IPv6 address, and the two IP range databases both address kinds read.
using System.Net;
using System.Net.Sockets;
using MaxMind.Db;

sealed class IspLocator : CodedText
{
	/// <summary>
	/// The shipped ranges; opening throws when the file is missing.
	/// </summary>
	public static readonly Reader PrimaryDatabase = new Reader(AppPaths.IpRangesFile, FileAccessMode.MemoryMapped);

	/// <summary>
	/// Asked first when present; null when its file is missing.
	/// </summary>
	public static readonly Reader FallbackDatabase = System.IO.File.Exists(AppPaths.GeoLite2CityFile) ? new Reader(AppPaths.GeoLite2CityFile, FileAccessMode.MemoryMapped) : null;

	private IspLocator()
	{
		Kind = 3;
	}

	/// <summary>
	/// False only for text that is not an IPv6 address; an address in no range gives an empty text.
	/// </summary>
	public static bool TryLocateIsp(string text, out CodedText value)
	{
		value = null;
		if (!IPAddress.TryParse(text, out IPAddress address) || address.AddressFamily != AddressFamily.InterNetworkV6)
		{
			return false;
		}
		CDRLib.IspRecord record = FallbackDatabase?.Find<CDRLib.IspRecord>(address);
		if (record == null || record.Organization == string.Empty)
		{
			record = PrimaryDatabase.Find<CDRLib.IspRecord>(address);
		}
		value = new IspLocator { Name = record != null ? record.Organization : string.Empty };
		return true;
	}

	public override string ToString()
	{
		return string.Format(LOCATION_AREA_CODE_RESULT_STRING, Code, Name);
	}

	/// <summary>
	/// Expects "code~text"; input without a tilde throws.
	/// </summary>
	public static IspLocator Parse(string text)
	{
		string[] parts = text.Split('~');
		return new IspLocator { Code = IntNumberParser.ParseInt(parts[0]), Name = parts[1] };
	}
}
