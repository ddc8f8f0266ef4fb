/*
 * Base for object tooltips. When the entity has an element, the constructor looks up its element
 * info once, and subclasses use it to color titles and pass it on to their tooltip entries.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.TooltipInfos
{
    public abstract class BaseObjectTooltip : IObjectTooltip
    {
        public abstract TooltipInfo[] Tooltips { get; }

        protected ElementInfo ElementInfo { get; }

        protected BaseObjectTooltip(IEntity entity)
        {
            if (entity is IEntityWithElement entityWithElement) 
            {
                ElementInfo = ElementInfoHelper.GetElementInfo(entityWithElement.Element);
            }
        }

        protected string GetColoredTitle(string title)
        {
            // Entities without an element leave ElementInfo null. Both null and Neutral return the
            // title unchanged, without color markup.
            if (ElementInfo == null || ElementInfo.Code == Element.Neutral)
            {
                return title;
            }
            
            return ElementInfoHelper.GetColoredStringByElement(title, ElementInfo.Code);
        }
    }
}
