/// <summary>
/// Static entry points for rating, version, email and sharing whose bodies are empty; GetVersion
/// returns an empty string, so callers receive a blank version.
/// </summary>
public class AVRatingsManagerBinding
{
	public static void AskToRate( string appName )
	{
	}
	
	public static string GetVersion()
	{
		return string.Empty;
	}

	public static void OpenEmail ( string sendTo, string subject, string contents )
	{
	}
	
	//---------------------------------
	// Share Email with Text

	public static void Share ( string subject, string contents )
	{
	}

	public static void ShareImageTwitter ( string subject, string file )
	{
	}
	
	public static void ShareImageFacebook ( string subject, string file )
	{
	}
}
