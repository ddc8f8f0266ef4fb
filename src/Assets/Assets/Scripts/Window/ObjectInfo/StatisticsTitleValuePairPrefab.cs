/*
 * A statistics row that passes a title and value straight to the base class's UpdateText.
 */
namespace SceneMain.Windows.ObjectInfo
{
    public class StatisticsTitleValuePairPrefab : BaseTitleValuePairPrefab
    {
        public void Init(string title, string value)
        {
            UpdateText(title, value);
        }
    }
}
