/*
 * Saved act from content version 1, holding its nodes as a jagged array of node arrays.
 */
namespace Bravator.Core.SaveData.Models.ContentVersion1
{
    public class ActSaveModelv1
    {
        public ActNodeSaveModelv1[][] Nodes { get; set; }
    }
}
