/*
 * Draws a debug panel with IMGUI, but only while the static toggle flipped by Activate is on. Its
 * buttons call the scene controller, the faction and progress services and the campaign and
 * mission environments to reset progress, unlock factions, start test campaigns and force mission
 * results, and its labels show campaign, faction and progress values. A text field takes a command
 * made of a key and one argument; pressing Return runs ProcessInputString, which dispatches on the
 * key and then resets the field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.LevelEditorScope;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain;
using SteamIntegration;
using UnityEngine;
using SVGImporter;
using static Core.CampaignEnvironment;
using static Core.MissionEnvironment;

namespace Utils
{
    public class ShowPlayerData : MonoBehaviour
    {
        private const string MedievalFractionCode = "medieval";
        private const string ArabianFractionCode = "arabian";
        private const string AddCardKey = "_addCard";
        private const string AddQuestionKey = "_addQuestion";
        private const string AddInitiativeKey = "_addInitiative";
        private const string DamageAllBravator = "_damageAllBravator";
        /// <summary>
        /// Shows the expected command format: a key, one space, then a single argument.
        /// </summary>
        private static readonly string _defaultInputStringValue = "_addCard bastion_revenge";

        /// <summary>
        /// Static, so Activate can toggle it without an instance, and every ShowPlayerData shares
        /// the state.
        /// </summary>
        private static bool _isActive;

        public void OnGUI()
        {
            // While inactive nothing is drawn, including the command field, so no commands can
            // run.
            if (!_isActive)
                return;
            
            int hight = Screen.height;
            var style = new GUIStyle();
            style.alignment = TextAnchor.UpperLeft;
            // Integer math scales the font to 2% of screen height; 1080 pixels gives 2160 / 100 =
            // 21.
            style.fontSize = hight * 2 / 100;
            style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            
            
            if (GUILayout.Button($"<<< Reset All >>>", style))
            {
                SceneStateController.Instance.ResetProgressAndLoadMenu(true);
            }
            
            if (GUILayout.Button($"<<< SendScore >>>", style))
            {
                var script = new SteamScoreIntegration();
                script.SendScore(FactionCode.Medieval, 1);
            }

            if (GUILayout.Button("<<< Unlock Arabian Faction >>>", style))
            {
                GlobalScope.FractionService
                    .TryUnlockFaction(ArabianFractionCode);

                SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, false);
            }
            
            if (GUILayout.Button("<<< Unlock Slav Faction >>>", style))
            {
                GlobalScope.FractionService
                    .TryUnlockFaction("slav");

                SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, false);
            }
            
            if (GUILayout.Button("<<< Start PERFORMANCE Test Campaign>>>", style))
            {
                // Adds 100 progress points to the medieval faction before starting the campaign
                // scope. It then starts the performance campaign and loads the menu.
                CampaignScope.ProgressPointsService.TryAddProgressPoints(100, MedievalFractionCode, GlobalScope.FractionService.GetFractionIndexOfNextCardUnlockRareType(MedievalFractionCode), out var _);
                CampaignScope.Start();
                
                CampaignService.StartCampaign("campaign_test_performance", MedievalFractionCode, "medieval_default", new List<string>(), true);

                SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
            }

            if (GUILayout.Button("<<< Start Medieval Test Campaign>>>", style))
            {
                // In each start button CampaignScope.Start runs before
                // CampaignService.StartCampaign, and the menu loads afterwards.
                CampaignScope.Start();
                
                CampaignService.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, MedievalFractionCode, "medieval_default", new List<string>(), true);

                SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
            }
            if (GUILayout.Button("<<< Start Arabian Test Campaign>>>", style))
            {
                // Before starting the Arabian test campaign, the Arabian faction is first updated
                // as if a campaign had finished with 0 experience.
                GlobalScope.FractionService
                    .UpdateFractionsOnCampaignFinished(ArabianFractionCode, 0);

                CampaignScope.Start();
                CampaignService.StartCampaign(GameDataManager.Instance.Settings.TestArabianCampaignCode, ArabianFractionCode, "arabian_default", new List<string>(), true);

                SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
            }
            if (GUILayout.Button("<<< Start SLAV Test Campaign>>>", style))
            {
                CampaignScope.Start();
                
                CampaignService.StartCampaign(GameDataManager.Instance.Settings.TestSlavCampaignCode, "slav", "slav_default", new List<string>(), true);

                SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
            }
            // The corruption buttons appear only when a campaign service exists; the reduce button
            // passes a negative amount to PayCorruption.
            if (CampaignService != null)
            {
                if (GUILayout.Button($"<<< Pay 10 Corruption >>>", style))
                {
                    CampaignService.PayCorruption(10);
                }

                if (GUILayout.Button($"<<< Reduce 10 Corruption >>>", style))
                {
                    CampaignService.PayCorruption(-10);
                }

                // The statistic labels need a running campaign; without one they are skipped.
                if (CampaignService.Campaign != null)
                {
                    GUILayout.Label($"AoE Damage = {CampaignService.Campaign.Statistic.AoEDamageDealt}");
                    GUILayout.Label($"PlayerBuildingDefenceEvenlyOnAllDirection = {CampaignService.Campaign.Statistic.PlayerBuildingDefenceEvenlyOnAllDirection.Weight}");
                    GUILayout.Label($"PlayerPreparingDefenceOnNearWaveDirectionStatistic = {CampaignService.Campaign.Statistic.PlayerPreparingDefenceOnNearWaveDirectionStatistic.Weight}");
                }
                
            }

            // WIN, LOSE and Restart are offered only while the Main scene is current.
            if (SceneStateController.CurrentScene == Enums.SceneState.Main)
            {
                if (GUILayout.Button("<<< WIN >>>", style))
                {
                    MainController.Instance.AutoWin();
                }

                if (GUILayout.Button("<<< LOSE >>>", style))
                {
                    MissionService.ForceLose();
                }
                
                if (GUILayout.Button("<<< Restart >>>", style))
                {
                    MainController.Instance.RestartMission();
                }
            }
            
            // Draws one FractionButton group for each key in Fractions, using the key as the
            // fraction code.
            foreach (var fractionModel in GameDataManager.Instance.Fractions)
            {
                FractionButton(fractionModel.Key, style);
            }

            GUILayout.Label($"Progress Points = {GlobalScope.ProgressPointsService.ProgressPointsCount}");

            // The null-conditional skips all campaign labels when either the service or its
            // campaign is missing.
            var campaign = CampaignService?.Campaign;
            if (campaign != null)
            {
                GUILayout.Label($"Camp seed = {campaign.Seed}");
                GUILayout.Label($"active ACT passed {campaign.ActiveAct.IsPassed}");
                var node = campaign.ActiveNode;
                if (node != null)
                {
                    GUILayout.Label($"active NODE title " + node.TitleTranslation);
                    GUILayout.Label($"active NODE seed {node.Seed}");
                }
            }

            // IMGUI returns the edited text each pass, so it must be stored back; input is capped
            // at 100 characters.
            _inputString = GUILayout.TextField(_inputString, 100);
            if (!string.IsNullOrEmpty(_inputString))
            {
                // Only the key-up of Return triggers, so each press runs the command once, and an
                // empty field is ignored.
                if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return)
                {
                    Debug.LogWarning("ShowPlayerData - TextInput: Entered text = " + _inputString);
                    ProcessInputString();
                }
            }
        }

        /// <summary>
        /// Splits on spaces and drops empty pieces; "_addCard  bastion_revenge" gives exactly two
        /// tokens. Any other count, or a null field, returns early and leaves the text as typed,
        /// while handled or unknown keys reach the reset at the end.
        /// </summary>
        private void ProcessInputString()
        {
            if (_inputString == null)
                return;

            var splitString = _inputString.Split(" ", StringSplitOptions.RemoveEmptyEntries);
            if (splitString.Length != 2)
                return;

            switch (splitString[0])
            {
                // The card code must exist in game data. During a mission it goes to the draw
                // deck, otherwise it goes to the campaign if a campaign service exists.
                case AddCardKey:
                    var cardKey = splitString[1];
                    if (GameDataManager.Instance.Cards.HasItem(cardKey))
                    {
                        if (MissionEnvironment.IsActive)
                        {
                            MissionEnvironment.PlayerDeckService.AddCardToDrawDeck(cardKey, true,null);
                            Debug.LogWarning("ShowPlayerData - TextInput: Card " + cardKey + " added to campaign and mission!");
                        }
                        else if (CampaignService != null)
                        {
                            CampaignService?.AddCard(cardKey);
                            Debug.LogWarning("ShowPlayerData - TextInput: Card " + cardKey + " added to campaign!");
                        }
                    }
                    break;
                    
                case AddQuestionKey:
                    var questionKey = splitString[1];
                    // Questions are added only outside a mission, with a campaign service present
                    // and a question code that resolves.
                    if (!MissionEnvironment.IsActive && CampaignService != null
                                                     && GameDataManager.Instance.Questions.TryGetItem(questionKey, out var question))
                    {
                        CampaignService.Campaign.TryAddPostQuestionDebug(question);
                        Debug.LogWarning("ShowPlayerData - TextInput: Question " + questionKey + " added to campaign!");
                    }
                    break;
                
                case AddInitiativeKey:
                    if (MissionEnvironment.IsActive)
                    {
                        var value = splitString[1];
                        // int.Parse throws on a non-numeric argument, which aborts before the
                        // field is reset.
                        MissionEnvironment.RedrawService.AddInitiative(int.Parse(value));
                    }
                    break;
                case DamageAllBravator :
                    if (MissionEnvironment.IsActive)
                    {
                        var damage = int.Parse(splitString[1]);
                        // Only alive ones are damaged, and the loop runs over an array copy rather
                        // than the live dictionary values.
                        foreach (var bravator in MissionEnvironment
                                     .MissionDataManager
                                     .Bravator.Values
                                     .Where(bravator => bravator.AliveState == AliveState.Alive)
                                     .ToArray())
                        {
                            bravator.Damage( new TrueDamageInfo(damage));
                        }
                    }
                    break;
                
                
            }

            // Restores the sample command after any two-token input, including unknown keys.
            _inputString = _defaultInputStringValue;
        }

        /// <summary>
        /// Each call flips visibility, so calling it twice hides the panel again.
        /// </summary>
        public static void Activate()
        {
            _isActive = !_isActive;
        }

        /// <summary>
        /// Per-fraction controls: one button grants 3 experience through the campaign-finished
        /// update, one adds 100 progress points, and a label shows the current experience.
        /// </summary>
        private void FractionButton(string code, GUIStyle style)
        {
            if (GUILayout.Button($"<<< {code} :  Add 3 exp >>>", style))
            {
                GlobalScope.FractionService.UpdateFractionsOnCampaignFinished(code, 3);
            }

            if (GUILayout.Button($"<<< {code} : Add 100 Progress Points >>>", style))
            {
                CampaignScope.ProgressPointsService.TryAddProgressPoints(100, code, GlobalScope.FractionService.GetFractionIndexOfNextCardUnlockRareType(code), out _);
            }

            GUILayout.Label($"{code} EXP = {GlobalScope.FractionService.GetFractionExperienceCount(code)}");
        }

        /// <summary>
        /// Starts with the sample command so the field is never empty on first display.
        /// </summary>
        private string _inputString = _defaultInputStringValue;
    }
}
