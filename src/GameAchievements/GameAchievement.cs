namespace GameAchievements
{
    /// <summary>
    /// The game's achievements, mapped to each platform's own ids.
    /// </summary>
    public enum GameAchievement
    {
        world_0, world_1, world_2, world_3, world_4, world_5, world_6, world_7,
        three_rank_w0, three_rank_w1, three_rank_w2, three_rank_w3, three_rank_w4, three_rank_w5, three_rank_w6, three_rank_w7,
        statue_tap,
        mushroom_tap,
        tortevo_blush,
        tortevo
    }
}
