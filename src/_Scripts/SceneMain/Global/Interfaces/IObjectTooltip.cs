/*
 * Supplies the tooltip entries that are shown for an object.
 */
namespace SceneMain.TooltipInfos
{
    public interface IObjectTooltip
    {
        TooltipInfo[] Tooltips { get; }
    }
}
