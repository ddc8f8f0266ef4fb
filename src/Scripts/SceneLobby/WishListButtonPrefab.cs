/*
 * Opens the wishlist URL set in game settings in the system browser when clicked.
 */
using Bravator.Core.GameData;
using UnityEngine;

namespace SceneLobby
{
    public class WishListButtonPrefab : MonoBehaviour
    {
        public void AddToWishList_onClick()
        {
            Application.OpenURL(GameDataManager.Instance.Settings.AddToWishlistUrl);
        }
    }
}
