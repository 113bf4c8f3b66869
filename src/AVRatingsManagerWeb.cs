/// <summary>
/// Adds nothing, so every call uses the AVRatingsManager base behaviour.
/// </summary>
public class AVRatingsManagerWeb : AVRatingsManager 
{
}
