/*
 * Base for platform achievement handling built on Unity's Social API. AuthenticateUser builds the
 * achievement table once and signs the local user in, and subclasses can react to a successful
 * login through AuthenticateCallback. The show methods sign in first when needed, while score and
 * unlock calls are dropped when the user is not signed in. Subclasses supply the table through
 * BuildAchievments and the leaderboard id through leaderBoardID.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;


namespace GameAchievements
{
    public abstract class AchievementManager : MonoBehaviour
    {
        /// <summary>
        /// Maps each achievement to the id string passed to Social.ReportProgress; a missing key
        /// only logs a message.
        /// </summary>
        protected Dictionary<GameAchievement, string> allAchievements = new Dictionary<GameAchievement, string>();

        /// <summary>
        /// Set before sign-in starts, so a second AuthenticateUser call skips both building and
        /// sign-in, even if the first sign-in failed.
        /// </summary>
        protected bool instantiated;

        protected virtual void AuthenticateUser()
        {
            if (!instantiated)
            {
                // Runs at most once per instance, which matters for subclasses that fill their
                // tables with Dictionary.Add and would throw on duplicate keys.
                BuildAchievments();
                instantiated = true;

                Social.localUser.Authenticate((bool success) =>
                {
                    // handle success or failure
                    Debug.Log("authenticated: " + success);
                    if (success)
                    {
                        AuthenticateCallback();
                    }
                });
            }
        }

        protected virtual void AuthenticateCallback()
        {

        }

        /// <summary>
        /// Opens the achievements UI at once when signed in; otherwise it signs in and opens the UI
        /// only if that succeeds.
        /// </summary>
        protected virtual void ShowTheAchievements()
        {

            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        Social.ShowAchievementsUI();
                    }
                });
            }
        }

        /// <summary>
        /// Id that SaveOnTheLeaderboard reports scores to; ShowTheLeaderBoard opens the general
        /// leaderboard UI without it.
        /// </summary>
        abstract protected string leaderBoardID { get; }
        protected virtual void ShowTheLeaderBoard()
        {
            if (Social.localUser.authenticated)
            {
                Debug.Log("ShowLeaderboard");

                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        Social.ShowLeaderboardUI();
                    }
                });
            }
        }

        /// <summary>
        /// When the user is not signed in, the score is neither sent nor kept for later.
        /// </summary>
        protected virtual void SaveOnTheLeaderboard(int val)
        {

            if (Social.localUser.authenticated)
            {
                Social.ReportScore(val, leaderBoardID, (bool success) =>
                {
                    // handle success or failure
                    Debug.Log("pushed score success: " + success);
                });
            }
        }

        protected virtual void UnlockTheAchievement(GameAchievement ach)
        {

            if (Social.localUser.authenticated)
            {
                if (allAchievements.TryGetValue(ach, out var achName))
                {
                    Debug.Log(achName);
                    // A progress of 100.0 marks the achievement complete in a single report.
                    Social.ReportProgress(achName, 100.0, (bool success) =>
                    {
                        // handle success or failure
                        Debug.Log("achievement success: " + success);

                    });
                }
                else
                {
                    Debug.Log("Achievement Key Not Found");
                }
            }

        }
    

    protected abstract void BuildAchievments();
    }





}
