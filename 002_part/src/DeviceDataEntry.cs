using System;

// When and on which device a save was last written.
public class DeviceDataEntry
{
	public string ID;
	public string DeviceName;
	public DateTime SaveTime;
}
