/*
 * Keeps the current run's score, multiplier and pending tickets in static fields, and keeps the
 * high score, ticket and games-played totals through PlayerPrefsManager under fixed keys. Awake
 * zeroes the run state and creates an empty reward list, so ResetRewardInfo must fill that list
 * before GetNextReward is called. AddScore scales each gain by the multiplier, raises the stored
 * high score when it is beaten and refreshes the Scoreboard.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour {
    /// <summary>
    /// Shared by every instance; AddMultiplier raises it by one up to 9, and ResetScore returns it
    /// to 1.
    /// </summary>
    private static int myMultiplier = 1;

    [System.Serializable]
    public class GamesPlayedLevel {
        public int level;
        public int ticketBonus;
        public string prizeBonus;
    }

    [System.Serializable]
    public class RewardInfo {
        public int gamesPlayedLevel;
        public string thumbnail;
        public int ticketBonus;
    }
    /// <summary>
    /// Set in the Inspector; AddGamesPlayed pays the ticketBonus of each entry whose level equals
    /// the new games-played count.
    /// </summary>
    public GamesPlayedLevel[] gamesPlayedLevels;
    private Scoreboard scoreboard;
    private static int myScore;
    private static int myTickets;
    /// <summary>
    /// Holds RewardInfo entries; GetNextReward sorts it in place by level.
    /// </summary>
    private static ArrayList rewardInfo;
    void Awake() {
        myScore = 0;
        myTickets = 0;
        myMultiplier = 1;
        rewardInfo = new ArrayList();
    }
    public void AddScore(int score) {
        // Zero or negative gains are ignored, so they neither lower the score nor refresh the
        // scoreboard. Example: a gain of 50 at multiplier 3 adds 150.
        if (score > 0) {
            myScore += score*myMultiplier;
            if (myScore > GetHighScore()) {
                PlayerPrefsManager.SetSafeInt("HighScore", myScore);
            }
            // The Scoreboard component is looked up by object name once and then cached, so an
            // object named Scoreboard must exist when the first positive score arrives.
            if (scoreboard == null) {
                scoreboard = (Scoreboard)(GameObject.Find("Scoreboard").
                                          GetComponent(typeof(Scoreboard)));
            }
            scoreboard.SetScore();
        }        
    }
    public static int GetScore() {
        return myScore;        
    }
    public static void ResetScore() {
        myScore = 0;
        myTickets = 0;
        myMultiplier = 1;
    }
    public static int GetTickets() {
        return PlayerPrefsManager.GetSafeInt("Tickets");
    }
    public static void SetTickets(int num) {
        PlayerPrefsManager.SetSafeInt("Tickets", num);
    }
    public static void AddTickets(int num) {
        PlayerPrefsManager.SetSafeInt("Tickets", GetTickets() + num);
    }
    public static int GetHighScore() {
        return PlayerPrefsManager.GetSafeInt("HighScore");
    }
    /* Tickets earned that will be claimable during this game play */
    public static void AddCurrentGameTickets(int numTickets) {
        myTickets += numTickets;
    }
    public static int GetCurrentGameTickets() {
        return myTickets;
    }
    public static int GetGamesPlayed() {
        return PlayerPrefsManager.GetSafeInt("GamesPlayed");
    }
    public void AddGamesPlayed() {
        PlayerPrefsManager.SetSafeInt("GamesPlayed", GetGamesPlayed() + 1);
        /* Add bonus if necessary */
        for (int i = 0; i < gamesPlayedLevels.Length; i++) {
            // Compares against the count just saved, so a level of 10 pays out on the tenth game;
            // entries that share a level each pay.
            if (gamesPlayedLevels[i].level == GetGamesPlayed()) {
                AddTickets(gamesPlayedLevels[i].ticketBonus);
            }
        }
    }
    public static void SetRewardInfo(int gamesPlayedLevel, string thumbnail, int ticketBonus) {
        // Levels of zero or less are dropped, which keeps the top level that GetNextReward divides
        // by positive.
        if (gamesPlayedLevel > 0) {
            RewardInfo r = new RewardInfo();
            r.gamesPlayedLevel = gamesPlayedLevel;
            r.thumbnail = thumbnail;
            r.ticketBonus = ticketBonus;
            rewardInfo.Add(r);
        }
    }
    public static void ResetRewardInfo() {
        // Clearing first keeps repeated resets from duplicating milestones.
        rewardInfo.Clear();
        SetRewardInfo(10, "ticket", 25);
        SetRewardInfo(50, "ticket", 50);
        SetRewardInfo(200, "ticket", 75);
        SetRewardInfo(300, "ticket", 25);
        SetRewardInfo(400, "ticket", 50);
        SetRewardInfo(500, "ticket", 75);
        SetRewardInfo(700, "ticket", 25);
        SetRewardInfo(800, "ticket", 50);
        SetRewardInfo(900, "ticket", 75);
        SetRewardInfo(1250, "ticket", 50);
        SetRewardInfo(1500, "ticket", 75);
        SetRewardInfo(1750, "ticket", 100);
        SetRewardInfo(2000, "ticket", 50);
        SetRewardInfo(2500, "ticket", 75);
        SetRewardInfo(2750, "ticket", 100);
        SetRewardInfo(3000, "ticket", 75);
        SetRewardInfo(3250, "ticket", 100);
        SetRewardInfo(3500, "ticket", 125);
        SetRewardInfo(4000, "ticket", 75);
        SetRewardInfo(4250, "ticket", 100);
        SetRewardInfo(4500, "ticket", 125);
        SetRewardInfo(4750, "ticket", 75);
        SetRewardInfo(5000, "ticket", 100);
        SetRewardInfo(5250, "ticket", 125);
        SetRewardInfo(5750, "ticket", 75);
        SetRewardInfo(6000, "ticket", 100);
        SetRewardInfo(6250, "ticket", 125);
        SetRewardInfo(6500, "ticket", 75);
        SetRewardInfo(6750, "ticket", 100);
        SetRewardInfo(7000, "ticket", 75);        
        SetRewardInfo(7250, "ticket", 100);
        SetRewardInfo(7750, "ticket", 125);
        SetRewardInfo(8000, "ticket", 150);
        SetRewardInfo(8250, "ticket", 100);
        SetRewardInfo(8500, "ticket", 125);
        SetRewardInfo(8750, "ticket", 150);
        SetRewardInfo(9000, "ticket", 100);
        SetRewardInfo(9250, "ticket", 125);
        SetRewardInfo(9500, "ticket", 150);
        SetRewardInfo(9750, "ticket", 100);
    }
    public static RewardInfo GetNextReward() {
        RewardInfo result = null;
        // The list must not be empty, because the top level is read from the last entry after
        // sorting.
        rewardInfo.Sort(new StructComparer());
        int maxLevel = ((RewardInfo)(rewardInfo[rewardInfo.Count - 1])).gamesPlayedLevel;
        // Milestones repeat in cycles of maxLevel games. With the default table maxLevel is 9750;
        // at 9760 games, currentGames is 10 and numReplays is 1, so the first level above 10 is 50
        // and the result is 9750 + 50 = 9800.
        int currentGames = GetGamesPlayed() % maxLevel;
        int numReplays = GetGamesPlayed() / maxLevel;
        for (int i = 0; i < rewardInfo.Count; i++) {
            RewardInfo r = (RewardInfo)rewardInfo[i];
            if (r.gamesPlayedLevel > currentGames) {
                // Entries with no ticket bonus are offered only during the first cycle.
                if (r.ticketBonus == 0 && numReplays != 0) continue;
                // A copy, so the stored entry keeps its level for the next call.
                result = new RewardInfo();
                result.thumbnail = r.thumbnail;
                result.ticketBonus = r.ticketBonus;
                result.gamesPlayedLevel = numReplays*maxLevel + r.gamesPlayedLevel;
                return result;
            }
        }
        // Null only when every entry is skipped, which happens when the top entry has no ticket
        // bonus after the first cycle.
        return result;
    }
    public static void AddMultiplier() {
        myMultiplier += 1;
        if (myMultiplier > 9) {
            myMultiplier = 9;
        }
    }
    public static int GetMultiplier() {
        return myMultiplier;
    }
    public class StructComparer : IComparer {
        public int Compare(object x, object y) {
            // Items that are not RewardInfo compare as equal instead of throwing.
            if(!(x is RewardInfo) || !(y is RewardInfo)) return 0;
            RewardInfo a = (RewardInfo)x;
            RewardInfo b = (RewardInfo)y;
            return a.gamesPlayedLevel.CompareTo(b.gamesPlayedLevel);
        }
    }
}
