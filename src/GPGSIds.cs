/// <summary>
/// Holds the achievement and leaderboard IDs as string constants, so other code refers to them by
/// name. Each const value is compiled into the code that uses it, so callers must be rebuilt after
/// a value changes.
/// </summary>
public static class GPGSIds
{
    public const string achievement_first_bronze_medal = "YOUR_ACHIEVEMENT_ID_FIRST_BRONZE_MEDAL";
    public const string achievement_first_silver_medal = "YOUR_ACHIEVEMENT_ID_FIRST_SILVER_MEDAL";
    public const string achievement_obtaining_100_medals = "YOUR_ACHIEVEMENT_ID_OBTAINING_100_MEDALS";
    public const string achievement_first_get_last_power_ball = "YOUR_ACHIEVEMENT_ID_FIRST_GET_LAST_POWER_BALL";
    public const string achievement_first_gold_medal = "YOUR_ACHIEVEMENT_ID_FIRST_GOLD_MEDAL";
    public const string leaderboard_the_best_score = "YOUR_LEADERBOARD_ID_THE_BEST_SCORE";
}
