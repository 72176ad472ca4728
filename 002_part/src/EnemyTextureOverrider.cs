using System.Collections.Generic;

// Texture overrides chosen by the enemy's difficulty personality.
public class EnemyTextureOverrider
{
	[System.Serializable]
	public class DifficultyTextureOverride
	{
		public EEnemyMovePersonalityTypes type = EEnemyMovePersonalityTypes.Very_Easy;
		public List<TextureOverrideUtil.TextureOverride> overrides = new List<TextureOverrideUtil.TextureOverride>();
	}
}
