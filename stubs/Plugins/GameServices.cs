// Stand-in for the Gley "Easy Achievements and Leaderboards" (GameServices) sign-in plug-in: no sign-in
// service is rebuilt. It reports not logged in, LogIn answers false, and the show and submit calls print
// what was asked.
using UnityEngine;
using UnityEngine.Events;

public enum AchievementNames { World1, World2, World3, World4, World5, World6, World7, World8, AllFlowersWorld1, AllFlowersWorld2, AllFlowersWorld3, AllFlowersWorld4, AllFlowersWorld5, AllFlowersWorld6, AllFlowersWorld7, AllFlowersWorld8, MakeEmDance, OneWithNature, TortevoBlush, AnAwakening }

public enum LeaderboardNames { FlowerLeaderboard }

public class GameServices
{
    static GameServices instance;
    public static GameServices Instance { get { return instance ?? (instance = new GameServices()); } }

    public bool IsLoggedIn() { return false; }
    public void LogIn(UnityAction<bool> LoginResult = null) { Debug.Log("GameServices: log in refused"); LoginResult?.Invoke(false); }
    public void ShowAchievementsUI() { Debug.Log("GameServices: show achievements"); }
    public void ShowLeaderboadsUI() { Debug.Log("GameServices: show leaderboards"); }
    public void SubmitAchievement(AchievementNames achievementName) { Debug.Log("GameServices: submit achievement " + achievementName); }
    public void SubmitScore(long score, LeaderboardNames leaderboardName) { Debug.Log("GameServices: submit score " + score + " to " + leaderboardName); }
}
