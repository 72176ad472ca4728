/// <summary>
/// Four exclusivity modes, Never (0) through UseStateMetadata (3); the default is Never.
/// </summary>
public enum StateMachineInputExclusivity { Never, Always, IfNotDefaultState, UseStateMetadata };
