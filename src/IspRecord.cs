// The record an IP range database holds for a range: its organization.
using MaxMind.Db;

namespace CDRLib
{
	internal sealed class IspRecord
	{
		/// <summary>
		/// Empty, not null, when the record has no organization key.
		/// </summary>
		public readonly string Organization;

		[Constructor]
		public IspRecord([MapKey("organization")] string organization)
		{
			Organization = organization ?? string.Empty;
		}
	}
}
