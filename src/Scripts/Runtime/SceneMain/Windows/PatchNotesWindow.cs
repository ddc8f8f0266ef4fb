/*
 * Patch notes window whose three buttons each open an external page in the system browser through
 * Application.OpenURL, taking the address from the GameDataManager settings.
 */
using Bravator.Core.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Windows
{
    public class PatchNotesWindow : BaseWindow<PatchNotesWindow>
    {
        [SerializeField] Button _discordButton;
        [SerializeField] Button _steamButton;
        [SerializeField] Button _bugReportButton;

        protected override void Awake()
        {
            // The base Awake runs first, then the three buttons get their click handlers.
            base.Awake();
            
            _discordButton.onClick.AddListener(OpenDiscordLink);
            _steamButton.onClick.AddListener(OpenSteamDiscussionLink);
            _bugReportButton.onClick.AddListener(OpenBugReportLink);
        }

        void OpenDiscordLink()
        {
            // The address is read from settings on each click, not cached in Awake, so a later
            // change in settings is picked up.
            Application.OpenURL(GameDataManager.Instance.Settings.GoToDiscordUrl);
        }
        
        void OpenSteamDiscussionLink()
        {
            Application.OpenURL(GameDataManager.Instance.Settings.SteamDiscussionUrl);
        }
        
        void OpenBugReportLink()
        {
            Application.OpenURL(GameDataManager.Instance.Settings.BugReportFormUrl);
        }
    }
}
