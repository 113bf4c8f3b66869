/// <summary>
/// Reports that the device is never an iPad, since the check always returns false.
/// </summary>
internal class AVIPhoneInterface
{
	public static bool iOSDeviceIsIpad()
	{
		return false;
	}
}
