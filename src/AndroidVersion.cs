/// <summary>
/// The Android store a build is made for; SWProjectSettings picks keys and links by it.
/// </summary>
public enum AndroidVersion
{
	GooglePlay,
	Amazon
}
