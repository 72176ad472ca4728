/*
 * Records a device's identifier, its name and the time of its save.
 */
using System;

public class DeviceDataEntry
{
	public string ID;
	public string DeviceName;
	public DateTime SaveTime;
}
