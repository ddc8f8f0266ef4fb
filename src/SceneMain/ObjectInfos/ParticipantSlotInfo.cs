/*
 * Immutable holder for a participant slot's icon key, title and optional description, which stays
 * null when omitted.
 */
namespace SceneMain
{
    public class ParticipantSlotInfo
    {
        public string Title { get; }
        public string Description { get; }
        public string Icon { get; }
        
        public ParticipantSlotInfo(string icon, string title, string description = null)
        {
            Icon = icon;
            Title = title;
            Description = description;
        }
    }
}
