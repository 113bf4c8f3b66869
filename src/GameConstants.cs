/// <summary>
/// Float constants shared across the game: speed thresholds, lane spacing and count, the wait after
/// death, and SPEEDO_MOD.
/// </summary>
public class GameConstants {
	public const float HIGH_SPEED_MIN = 100f;
	public const float ONCOMING_SPEED_MIN = 60f;
	public const float SPEED_BEFORE_SCORE_MIN = 60f;
	public const float LANE_SPACING = 4f;
	public const float NUMBER_OF_LANES = 4f;
	public const float TIME_TO_WAIT_AFTER_DEATH = 1f;
	public const float SPEEDO_MOD = 100f;
}
