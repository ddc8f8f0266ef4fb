/*
 * Asset holding a plain array of sprites, made from the Create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteCollection", menuName = "Bravator/ScriptableObject/SpriteCollection")]
public class SpriteCollection : ScriptableObject
{
    public Sprite[] Sprites;
}
