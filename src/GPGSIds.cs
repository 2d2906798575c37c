/// <summary>
/// Holds achievement and leaderboard identifiers as compile-time string constants, so callers can
/// refer to each ID by a named field instead of repeating the literal string.
/// </summary>
public static class GPGSIds
{
  public const string achievement_achievement_5 = "YOUR_ACHIEVEMENT_5_ID";
  public const string leaderboard_top_player = "YOUR_LEADERBOARD_TOP_PLAYER_ID";
  public const string achievement_achievement_1 = "YOUR_ACHIEVEMENT_1_ID";
  public const string achievement_achievement_2 = "YOUR_ACHIEVEMENT_2_ID";
  public const string achievement_achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
  public const string achievement_achievement_4 = "YOUR_ACHIEVEMENT_4_ID";
}
