/// <summary>
/// The scramble that PlayerData's secure values are stored under.
/// </summary>
public class AVUtility
{
	/// <summary>
	/// Flips the string: "Coins" is stored under "snioC".
	/// </summary>
	public static string ScrambleStringFlip(string value)
	{
		char[] chars = value.ToCharArray();
		System.Array.Reverse(chars);
		return new string(chars);
	}
}
