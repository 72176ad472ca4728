/*
 * A dictionary of device entries keyed by string, with a copying constructor.
 */
using System.Collections.Generic;

public class DeviceData : Dictionary<string, DeviceDataEntry>
{
	public DeviceData()
	{
	}

	public DeviceData(DeviceData other) : base(other)
	{
	}
}
