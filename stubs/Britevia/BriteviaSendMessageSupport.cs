// Stands in for the Britevia UI framework's message support: the argument a button sends with its message.
public static class BriteviaSendMessageSupport
{
	public class Argument
	{
		public readonly object Value;

		public Argument(string value) { Value = value; }
		public Argument(int value) { Value = value; }

		public static implicit operator Argument(int value) { return new Argument(value); }
	}
}
