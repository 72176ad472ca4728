/*
 * Serializable pairing of an enemy move personality type, Very_Easy by default, with a list of
 * texture overrides.
 */
using System.Collections.Generic;

public class EnemyTextureOverrider
{
	[System.Serializable]
	public class DifficultyTextureOverride
	{
		public EEnemyMovePersonalityTypes type = EEnemyMovePersonalityTypes.Very_Easy;
		public List<TextureOverrideUtil.TextureOverride> overrides = new List<TextureOverrideUtil.TextureOverride>();
	}
}
