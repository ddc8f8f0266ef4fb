/*
 * Saved act from content version 6, holding its nodes as a jagged array of node arrays.
 */
namespace Bravator.Core.SaveData.Models.ContentVersion6
{
    public class ActSaveModelv6
    {
        public ActNodeSaveModelv6[][] Nodes { get; set; }
    }
}
