/// <summary>
/// The side, left or right, that an attack is made with.
/// </summary>
public enum EAttackLimb
{
	Left,
	Right
}
