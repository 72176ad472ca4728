using System;

/// <summary>
/// Simple enum repesting the status of a save/load.
/// </summary>
public enum SaveResult
{
    None = 0,
    InProgress,
    Success,
    Failed,
    NotFound
}

/// <summary>
/// Defines several targets to which the SaveData should be persisted/loaded
/// </summary>
[Flags]
public enum SaveTarget
{
    /// <summary>
    /// Values are powers of two so targets combine, for example Local | Cloud is 6. No named target
    /// uses 1.
    /// </summary>
    None = 0,
   
    Local = 2, 
    Cloud = 4, 
    GripNetwork = 8,    
    AppDefault = 16
}    
