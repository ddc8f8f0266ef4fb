/*
 * Plain event data naming, by code, the artifact that was removed.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class ArtifactRemovedEventArgs : EventArgs
    {
        public string ArtifactCode { get; }

        public ArtifactRemovedEventArgs(string artifactCode)
        {
            ArtifactCode = artifactCode;
        }
    }
}
