/*
 * A static event bus: game code calls a Trigger method, which raises the matching static event for
 * whatever subscribers are attached at that moment. When no subscriber is attached, the
 * null-conditional invoke makes the call do nothing. In the code shown, only the mini-game success
 * trigger is called, by the matching game with the id "DefinitionMatch".
 */
using System;
using UnityEngine;

namespace Telrotor.Events
{
    public static class GameEventManager
    {
        /// <summary>
        /// These events are static, so a subscriber's handler stays attached across scene loads
        /// until that subscriber removes it itself.
        /// </summary>
        public static event Action<string> OnMiniGameSuccess;
        public static event Action<int> OnQuizStreakChanged;
        public static event Action<int> OnActivityMetricsUpdated;
        public static event Action<string, bool> OnDecisionOutcome;
        public static event Action<bool> OnFoodChoiceMade;
        public static event Action<string, bool> OnEmergencyScenario;
        public static event Action<bool> OnVitalsStabilized;

        public static void TriggerMiniGameSuccess(string miniGameId)
        {
            OnMiniGameSuccess?.Invoke(miniGameId);
        }

        public static void TriggerQuizStreakChanged(int streak)
        {
            OnQuizStreakChanged?.Invoke(streak);
        }

        public static void TriggerActivityMetricsUpdated(int steps)
        {
            OnActivityMetricsUpdated?.Invoke(steps);
        }

        public static void TriggerDecisionOutcome(string decisionId, bool success)
        {
            OnDecisionOutcome?.Invoke(decisionId, success);
        }

        public static void TriggerFoodChoiceMade(bool isBalanced)
        {
            OnFoodChoiceMade?.Invoke(isBalanced);
        }

        public static void TriggerEmergencyScenario(string scenarioId, bool success)
        {
            OnEmergencyScenario?.Invoke(scenarioId, success);
        }

        public static void TriggerVitalsStabilized(bool stabilized)
        {
            OnVitalsStabilized?.Invoke(stabilized);
        }
    }
}
