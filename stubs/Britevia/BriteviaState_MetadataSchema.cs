// Stands in for the Britevia UI framework's state metadata: how a state's object takes the input.
public static class BriteviaState_MetadataSchema
{
	public enum InputLayerType { Normal, Exclusive }
}
