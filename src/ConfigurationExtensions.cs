/*
 * Serializes a SharpConfig configuration to text by saving it into a memory stream and decoding
 * the bytes as UTF-8.
 */
using System.IO;
using System.Text;
using SharpConfig;

internal static class ConfigurationExtensions
{
	public static string ToIniString(this Configuration configuration)
	{
		MemoryStream stream = new MemoryStream();
		try
		{
			configuration.SaveToStream(stream);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
		finally
		{
			stream.Dispose();
		}
	}
}
