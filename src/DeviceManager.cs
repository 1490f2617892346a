using UnityEngine;
using System.IO;

/// <summary>
/// What the device is: an iPad by its model name, rooted when a su binary is on the system, and
/// cracked when the engine says the build is not genuine.
/// </summary>
public class DeviceManager : SingletonScript<DeviceManager> {

	static readonly string[] suPaths = { "/system/bin/su", "/system/xbin/su", "/sbin/su" };

	public bool IsiPad () {
		return SystemInfo.deviceModel.Contains("iPad");
	}

	public bool IsJailbroken () {
		foreach (string path in suPaths) {
			if (File.Exists(path)) {
				return true;
			}
		}
		return false;
	}

	public bool IsCracked () {
		return Application.genuineCheckAvailable && !Application.genuine;
	}
}
