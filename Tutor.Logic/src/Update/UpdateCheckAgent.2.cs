/*
 * Asks the update API for this product's version info when the agent starts, then grades the
 * running build against it. A build below the minimum version must update, a build below the
 * current version is offered one, and any other build has no update. The result carries the
 * server's version, URL and change log and goes to UpdateCheckFinishHandler when one is set.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;
using Tutor.Logic.API;

namespace Tutor.Logic.Update
{
    /// <summary>
    /// 更新检测代理
    /// </summary>
    public class UpdateCheckAgent : BaseAgent
    {
        public Action<UpdateCheckInfoItem> UpdateCheckFinishHandler { get; set; }

        /// <summary>
        /// 启动检测任务
        /// </summary>
        public override void StartAgent()
        {
            Check();
        }

        /// <summary>
        /// 检测更新
        /// </summary>
        private void Check()
        {
            var updateCheckerApi = new UpdateCheckerApi(AppEnvironment.Product.ProductId)
            {
                CompleteHandler = OnUpdateCheckComplete
            };
            // The request is put on the agent's cleanup list before it starts. Completion arrives
            // later through OnUpdateCheckComplete.
            AddToCleanupList(updateCheckerApi);
            updateCheckerApi.StartRequest();
        }

        /// <summary>
        /// 更新检测完成
        /// </summary>
        /// <param name="versionInfo"></param>
        private void OnUpdateCheckComplete(VersionInfoVo versionInfo)
        {
            var updateCheckInfo = new UpdateCheckInfoItem
            {
                Version = versionInfo.CurrentVersion,
                Url = versionInfo.Url,
                ChangeLog = versionInfo.ChangeLog,
                UpdateState = UpdateState.NoUpdate
            };

            // 当前版本号
            var executionVersion = VersionHelper.GetExecutionVersion();

            // The minimum version is checked first, so a build below it is forced even though it
            // is also below the current version. For example, running 2.0.0 with minimum 2.1.0
            // forces an update, while running 2.2.0 with current 2.3.0 asks.
            if (CompareFileVersion(executionVersion, versionInfo.MinVersion) < 0)
            {
                // 当前版本号过低，需要强制升级
                updateCheckInfo.UpdateState = UpdateState.ForceUpdate;
            }
            else
            {
                // A build equal to or above the current version, such as one newer than the
                // server's, counts as no update.
                updateCheckInfo.UpdateState = CompareFileVersion(executionVersion, versionInfo.CurrentVersion) < 0
                    ? UpdateState.AskUpdate
                    : UpdateState.NoUpdate;
            }

            UpdateCheckFinishHandler?.Invoke(updateCheckInfo);
        }

        /// <summary>
        /// 比较版本号
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        private int CompareFileVersion(string v1, string v2)
        {
            // System.Version compares numerically field by field, so 1.2.10 is above 1.2.9. Null
            // or malformed strings throw here. A missing field counts as lower, so 1.2 sorts below
            // 1.2.0.
            var vo1 = new Version(v1);
            var vo2 = new Version(v2);
            return vo1.CompareTo(vo2);
        }
    }
}
