/*
 * Asset holding an animation's frame sprites and its frames per second.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteAnimation", menuName = "Bravator/ScriptableObject/SpriteAnimation")]
public class SpriteAnimation : ScriptableObject
{
    public Sprite[] Sprites;
    public int Fps;
}
