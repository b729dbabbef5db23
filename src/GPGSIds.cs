/// <summary>
/// Ten compile-time string constants, each an identifier for one achievement and referenced by
/// field name. Because they are const, callers compile the values into their own code, so any
/// assembly that uses them must be rebuilt when a value changes.
/// </summary>
public static class GPGSIds
{
    public const string achievement_gem_hunter = "ACHIEVEMENT_ID_GEM_HUNTER";
    public const string achievement_graceful = "ACHIEVEMENT_ID_GRACEFUL";
    public const string achievement_explorer = "ACHIEVEMENT_ID_EXPLORER";
    public const string achievement_unstoppable = "ACHIEVEMENT_ID_UNSTOPPABLE";
    public const string achievement_finisher = "ACHIEVEMENT_ID_FINISHER";
    public const string achievement_stacked = "ACHIEVEMENT_ID_STACKED";
    public const string achievement_one_life_left = "ACHIEVEMENT_ID_ONE_LIFE_LEFT";
    public const string achievement_its_a_me = "ACHIEVEMENT_ID_ITS_A_ME";
    public const string achievement_poi = "ACHIEVEMENT_ID_POI";
    public const string achievement_graduate = "ACHIEVEMENT_ID_GRADUATE";
}
