/*
 * Static holder of the running environment type, which Start sets and the version string reads.
 * Non-beta runs are Production. Beta runs take the enum value whose name matches the branch name,
 * ignoring case, or Beta when none matches.
 */
using System;
using Enums;

namespace Bravator.Core.Environments
{
    public static class ApplicationEnvironment
    {
        public static bool IsStarted { get; private set; }
        public static ApplicationEnvironmentType Type { get; private set; }

        public static string VersionString
        {
            get
            {
                var version = typeof(ApplicationEnvironment).Assembly.GetName().Version.ToString(3);
                return Type == ApplicationEnvironmentType.Production ? version : $"{version} {Type}";
            }
        }

        public static void Start(bool isBetaBranch, string branchName)
        {
            Type = isBetaBranch ? GetBranchType(branchName) : ApplicationEnvironmentType.Production;
            IsStarted = true;
        }

        private static ApplicationEnvironmentType GetBranchType(string branchName)
        {
            foreach (ApplicationEnvironmentType type in Enum.GetValues(typeof(ApplicationEnvironmentType)))
            {
                if (string.Equals(type.ToString(), branchName, StringComparison.OrdinalIgnoreCase))
                {
                    return type;
                }
            }

            return ApplicationEnvironmentType.Beta;
        }
    }
}
