// Stand-in for Unity's UI Image: shows a sprite; keeps its fill and sizes itself to the sprite on SetNativeSize.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

        public float pixelsPerUnit
        {
            get { return (sprite != null ? sprite.pixelsPerUnit : 100f) / 100f; }
        }

        public void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            var r = sprite.rect;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(r.width / pixelsPerUnit, r.height / pixelsPerUnit);
        }
    }
}
