/*
 * Asks the update service for version data once started, ranks the running executable against the
 * minimum and current versions, and hands one graded result to the finish handler. Control runs
 * from StartAgent to Check, then the request, then the completion callback.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Agent;

namespace Tutor.Logic.Update
{
    /// <summary>
    /// Agent to do update check
    /// </summary>
    public class UpdateCheckAgent : BaseAgent
    {
        public Action<UpdateCheckInfoItem> UpdateCheckFinishHandler { get; set; }

        public override void StartAgent()
        {
            Check();
        }

        private void Check()
        {
            var apiRequest = new UpdateCheckerApi(AppEnvironment.Product.ProductId)
            {
                CompleteHandler = OnUpdateCheckComplete
            };

            AddToCleanupList(apiRequest);

            apiRequest.StartRequest();
        }

        private void OnUpdateCheckComplete(VersionInfoVo versionInfo)
        {
            var checkResult = new UpdateCheckInfoItem
            {
                Version = versionInfo.CurrentVersion,
                Url = versionInfo.Url,
                ChangeLog = versionInfo.ChangeLog,
                UpdateState = UpdateState.Unknown
            };

            var executableVersion = VersionHelper.GetExecutionVersion();
            // The minimum is tested first, so a build below it is Forced even though it is also
            // below current. For example, running 1.2.0 with minimum 1.3.0 and current 1.4.0 gives
            // Forced, while running 1.3.5 gives UpdatableAvailable.
            if (CompareFileVersion(executableVersion, versionInfo.MinVersion) < 0)
            {
                // Force update
                checkResult.UpdateState = UpdateState.Forced;
            }
            else if (CompareFileVersion(executableVersion, versionInfo.CurrentVersion) < 0)
            {
                // No force update
                checkResult.UpdateState = UpdateState.UpdatableAvailable;
            }
            else
            {
                // No-update
                checkResult.UpdateState = UpdateState.Absent;
            }

            UpdateCheckFinishHandler?.Invoke(checkResult);
        }

        /// <summary>
        /// Uses System.Version ordering, where a missing component ranks lowest, so "1.2" compares
        /// below "1.2.0"; a null or malformed string throws instead of returning a value.
        /// </summary>
        private int CompareFileVersion(string v1, string v2)
        {
            var version1 = new Version(v1);
            var version2 = new Version(v2);

            return version1.CompareTo(version2);
        }
    }
}
