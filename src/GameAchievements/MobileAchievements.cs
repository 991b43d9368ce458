/*
 * Mobile variant of the achievement manager that routes everything through the GameServices
 * singleton instead of the base class's Social API calls. It fills a table from game achievement
 * keys to AchievementNames values. Each show, score or unlock call checks login first: when logged
 * out it calls LogIn and repeats the action in the success callback, otherwise it acts at once.
 * Failed logins only log a message. The class stays abstract, so a concrete subclass still has to
 * supply leaderBoardID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace GameAchievements
{
    public abstract class MobileAchievements : AchievementManager
    {
        readonly string leaderboardName = "FlowerLeaderboard";
       
        /// <summary>
        /// This class's BuildAchievments fills only this table, not the base class's string table,
        /// and the UnlockTheAchievement override below reads from this one.
        /// </summary>
        protected Dictionary<GameAchievement, AchievementNames> allAchievementNames = new Dictionary<GameAchievement, AchievementNames>();

        /// <summary>
        /// Uses Add, so a second run would throw ArgumentException on the duplicate keys; the base
        /// AuthenticateUser prevents that with its instantiated flag. The entries fall into world
        /// progress, per-world three_rank entries and single events.
        /// </summary>
        protected override void BuildAchievments()
        {
            //Progress
            allAchievementNames.Add(GameAchievement.world_0, AchievementNames.World1);
            // Keys count worlds from 0 and values from 1: world_0 pairs with World1 and world_7
            // with World8. The three_rank entries below follow the same shift, so three_rank_w0
            // maps to AllFlowersWorld1.
            allAchievementNames.Add(GameAchievement.world_1, AchievementNames.World2);
            allAchievementNames.Add(GameAchievement.world_2, AchievementNames.World3);
            allAchievementNames.Add(GameAchievement.world_3, AchievementNames.World4);
            allAchievementNames.Add(GameAchievement.world_4, AchievementNames.World5);
            allAchievementNames.Add(GameAchievement.world_5, AchievementNames.World6);
            allAchievementNames.Add(GameAchievement.world_6, AchievementNames.World7);
            allAchievementNames.Add(GameAchievement.world_7, AchievementNames.World8);

            allAchievementNames.Add(GameAchievement.three_rank_w0, AchievementNames.AllFlowersWorld1);
            allAchievementNames.Add(GameAchievement.three_rank_w1, AchievementNames.AllFlowersWorld2);
            allAchievementNames.Add(GameAchievement.three_rank_w2, AchievementNames.AllFlowersWorld3);
            allAchievementNames.Add(GameAchievement.three_rank_w3, AchievementNames.AllFlowersWorld4);
            allAchievementNames.Add(GameAchievement.three_rank_w4, AchievementNames.AllFlowersWorld5);
            allAchievementNames.Add(GameAchievement.three_rank_w5, AchievementNames.AllFlowersWorld6);
            allAchievementNames.Add(GameAchievement.three_rank_w6, AchievementNames.AllFlowersWorld7);
            allAchievementNames.Add(GameAchievement.three_rank_w7, AchievementNames.AllFlowersWorld8);

            // Event entries that are not tied to any world.
            allAchievementNames.Add(GameAchievement.statue_tap, AchievementNames.MakeEmDance);
            allAchievementNames.Add(GameAchievement.mushroom_tap, AchievementNames.OneWithNature);


            allAchievementNames.Add(GameAchievement.tortevo_blush, AchievementNames.TortevoBlush);
            allAchievementNames.Add(GameAchievement.tortevo, AchievementNames.AnAwakening);
        }

        protected override void ShowTheAchievements()
        {
            // LogIn is asynchronous, so when logged out the UI opens only from the callback after
            // a successful login. If the login fails, the call only logs.
            if (!GameServices.Instance.IsLoggedIn())
            {
                //sign in and try again
                GameServices.Instance.LogIn((success) =>
                {
                    Debug.Log("authenticated: " + success);
                    if (success)
                    {
                        Debug.Log("AuthenticateCallback: Open Achievements " + success);
                        GameServices.Instance.ShowAchievementsUI();
                    }
                    else
                    {
                        Debug.Log("authenticated: failed: " + success);
                    }
                });
            }
            else
                GameServices.Instance.ShowAchievementsUI();

        }

        protected override void ShowTheLeaderBoard()
        {
            // Same login-then-retry flow as ShowTheAchievements, but it opens the leaderboards UI.
            if (!GameServices.Instance.IsLoggedIn())
            {
                //sign in and try again
                GameServices.Instance.LogIn((success) =>
                {
                    Debug.Log("authenticated: " + success);
                    if (success)
                    {
                        Debug.Log("AuthenticateCallback: Open leaderboard " + success);
                        GameServices.Instance.ShowLeaderboadsUI();
                    }
                    else
                    {
                        Debug.Log("authenticated: failed: " + success);
                    }

                });
            }
            else
                GameServices.Instance.ShowLeaderboadsUI();

        }

        /// <summary>
        /// Unlike the base version, which drops the score when not signed in, this one logs in
        /// first and submits from the callback. The target is the fixed
        /// LeaderboardNames.FlowerLeaderboard value, not the leaderBoardID property.
        /// </summary>
        protected override void SaveOnTheLeaderboard(int val)
        {
            if (!GameServices.Instance.IsLoggedIn())
            {
                // The lambda captures val, so the score submitted after login is the one passed to
                // this call.
                GameServices.Instance.LogIn((success) =>
                {
                    if (success)
                    {
                        GameServices.Instance.SubmitScore(val, LeaderboardNames.FlowerLeaderboard);
                    }
                    else
                    {
                        Debug.Log("authenticated: failed: " + success);
                    }

                });
            }
            else
            {
                GameServices.Instance.SubmitScore(val, LeaderboardNames.FlowerLeaderboard);
            }
        }

        /// <summary>
        /// The lookup appears in both branches because the logged-out path must wait for the LogIn
        /// callback before it can submit.
        /// </summary>
        protected override void UnlockTheAchievement(GameAchievement ach)
        {
            if (!GameServices.Instance.IsLoggedIn())
            {
                GameServices.Instance.LogIn((success) =>
                {
                    if (success)
                    {
                        // A key missing from the table is only logged, and by then the login has
                        // already happened.
                        if (allAchievementNames.TryGetValue(ach, out var achName))
                        {
                            Debug.Log(achName);
                            GameServices.Instance.SubmitAchievement(achName);
                        }
                        else
                        {
                            Debug.Log("Achievement Key Not Found");
                        }
                    }
                    else
                    {
                        Debug.Log("authenticated: failed: " + success);
                    }

                });

            }
            else
            {
                if (allAchievementNames.TryGetValue(ach, out var achName))
                {
                    Debug.Log(achName);
                    GameServices.Instance.SubmitAchievement(achName);
                }
                else
                {
                    Debug.Log("Achievement Key Not Found");
                }
            }

        }





    }
}
