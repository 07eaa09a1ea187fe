/*
 * Reports player actions to Unity Analytics. Each static method sends one fixed event name through
 * Analytics.CustomEvent, with no data or with one or two named values. Callers get nothing back:
 * the AnalyticsResult is dropped, so a refused event goes unnoticed here.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sends what the player does as Unity Analytics custom events, one event per method.
/// </summary>
public static class UnityAnalyticsObrenexHelper
{
    public static void AnalyticUserBestScore(double score)
    {
        Analytics.CustomEvent("user_best_score", new Dictionary<string, object> { { "score", score } });
    }

    public static void AnalyticUserBestDistance(double distance)
    {
        Analytics.CustomEvent("user_best_distance", new Dictionary<string, object> { { "distance", distance } });
    }

    /// <summary>
    /// The coin count is sent as a double under "current_coin", so whole numbers arrive as floating
    /// values.
    /// </summary>
    public static void AnalyticUserOpenShop(double currentCoin)
    {
        Analytics.CustomEvent("user_open_shop", new Dictionary<string, object> { { "current_coin", currentCoin } });
    }

    public static void AnalyticUserBuyCharacter(string characterName)
    {
        Analytics.CustomEvent("user_buy_character", new Dictionary<string, object> { { "character_name", characterName } });
    }

    /// <summary>
    /// Events that carry no data still pass an empty dictionary rather than null.
    /// </summary>
    public static void AnalyticUserRate()
    {
        Analytics.CustomEvent("user_rate", new Dictionary<string, object>());
    }

    public static void AnalyticUserReviveWithGold(int coin)
    {
        Analytics.CustomEvent("user_revive_with_gold", new Dictionary<string, object> { { "coin", coin } });
    }

    public static void AnalyticUserReviveWithAds()
    {
        Analytics.CustomEvent("user_revive_with_ads", new Dictionary<string, object>());
    }

    public static void AnalyticUserCompleteAchievementQuest(string questId)
    {
        Analytics.CustomEvent("user_complete_achievement_quest", new Dictionary<string, object> { { "quest_id", questId } });
    }

    public static void AnalyticUserInDailyQuestGroup(int group)
    {
        Analytics.CustomEvent("user_in_daily_quest_group", new Dictionary<string, object> { { "group", group } });
    }

    public static void AnalyticUserCompleteDailyQuest()
    {
        Analytics.CustomEvent("user_complete_daily_quest", new Dictionary<string, object>());
    }

    public static void AnalyticUserBuySomething(string item)
    {
        Analytics.CustomEvent("user_buy_something", new Dictionary<string, object> { { "item", item } });
    }

    public static void AnalyticUserBuyTresureChest(string chestName)
    {
        Analytics.CustomEvent("user_buy_treasure_chest", new Dictionary<string, object> { { "chest_name", chestName } });
    }

    /// <summary>
    /// The only event with two values: the quest id together with the challenge number.
    /// </summary>
    public static void AnalyticUserSkipQuest(string questId, int challenge)
    {
        Analytics.CustomEvent("user_skip_quest", new Dictionary<string, object> { { "quest_id", questId }, { "challenge", challenge } });
    }
}
