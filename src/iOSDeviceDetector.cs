/*
 * Classifies the iOS device; this getter always logs and returns Unknown.
 */
using UnityEngine;

public enum iOSDevice
{
	Unknown,
	iPhone,
	iPad
}

public class iOSDeviceDetector
{
	public static iOSDevice device
	{
		get
		{
			Debug.Log("iOSDeviceDetector: Not Android, Alex");
			return iOSDevice.Unknown;
		}
	}
}
