// Stand-in for Unity's SpriteAtlas: hands out a blank placeholder sprite with the asked name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) => Sprite.Blank(name);
    }
}
