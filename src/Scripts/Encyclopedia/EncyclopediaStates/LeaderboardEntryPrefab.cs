/*
 * Fills one leaderboard row from a LeaderboardEntry: rank, user name and score as text, with the
 * highlight object shown only when the entry belongs to the current player.
 */
using SteamIntegration;
using TMPro;
using UnityEngine;

namespace SceneEncyclopedia
{
    public class LeaderboardEntryPrefab : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _rank;
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _score;
        [SerializeField] private GameObject _currentPlayerHighlight;

        public void Init(LeaderboardEntry entry)
        {
            _rank.text = entry.Rank.ToString();
            _title.text = entry.UserName;
            _score.text = entry.Score.ToString();
            _currentPlayerHighlight.SetActive(entry.IsCurrentPlayer);
        }
    }
}
