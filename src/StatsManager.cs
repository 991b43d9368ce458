/*
 * Extends StatsBase with leaderboard and achievement buttons. MStart runs the base setup and then
 * destroys both buttons. ShowLeaderBoard and ShowAchievements fade both buttons out, and
 * MakeInteractable brings them back two seconds later.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GenericUI;
using UnityEngine.Analytics;

public class StatsManager : StatsBase {

    [SerializeField] private GenericUIButton LeaderboardBtn;
    [SerializeField] private GenericUIButton AchievementBtn;

    internal override void MStart() {

        base.MStart();
        Destroy(LeaderboardBtn.gameObject);
        Destroy(AchievementBtn.gameObject);

    }


    void ShowLeaderBoard() {
        LeaderboardBtn.SetFadedShow(false);
        AchievementBtn.SetFadedShow(false);
       // Pressing again within two seconds queues another restore, and each one just shows the
       // buttons again.
       Invoke(nameof(MakeInteractable), 2f);
    }

    void ShowAchievements() {
        LeaderboardBtn.SetFadedShow(false);
        AchievementBtn.SetFadedShow(false);
       Invoke(nameof(MakeInteractable), 2f);
    }
    void MakeInteractable() {
        LeaderboardBtn.SetFadedShow(true);
        AchievementBtn.SetFadedShow(true);
    }

    internal override void MenuOpen() {
        base.MenuOpen();
    }
}
