/*
 * Names the two ways a game object can be shown or hidden: switching its active flag, or moving
 * its transform.
 */
namespace Utils
{
    public enum GameObjectActivationMode 
    {
        SettingActive = 0,
        MoveTransform = 1
    }
}
