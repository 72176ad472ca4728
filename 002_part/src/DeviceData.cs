using System.Collections.Generic;

// The devices that wrote a save, by device ID.
public class DeviceData : Dictionary<string, DeviceDataEntry>
{
	public DeviceData()
	{
	}

	public DeviceData(DeviceData other) : base(other)
	{
	}
}
