/// <summary>
/// Cipher parameters handed to ICipherTransform.Configure; a marker with no members.
/// </summary>
internal interface ICipherParameters
{
}
