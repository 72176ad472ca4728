/// <summary>
/// A contract pairing a read-only string Identifier with Save and Load methods that take
/// SaveDataEventArgs.
/// </summary>
public interface ISaveHandler
{
    string Identifier
    {
        get;
    }

    void Save(SaveDataEventArgs args);

    void Load(SaveDataEventArgs args);
}
