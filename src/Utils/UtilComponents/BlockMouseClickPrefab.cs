/*
 * Exposes one globally reachable overlay that starts hidden and is toggled with Show and Hide;
 * Awake stores the instance and then deactivates the object.
 */
using UnityEngine;

namespace Utils.UtilComponents
{
    public class BlockMouseClickPrefab : MonoBehaviour
    {
        public static BlockMouseClickPrefab Instance
        {
            get; private set;
        }

        private void Awake()
        {
            // Each Awake overwrites the reference, so the last instance to wake is the reachable
            // one.
            Instance = this;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
