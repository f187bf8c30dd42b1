/*
 * On systems below Windows 7: tells SupportXPCheckHandler whether support has already ended
 * (true) or is only announced (false).
 */
using System;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;

namespace Tutor.Student.Agent
{
    public class SupportXPCheckAgent : BaseAgent
    {
        // The end date the announcement in StopSupportingXPWindow names.
        public static readonly DateTime StopSupportingDate = new DateTime(2019, 1, 7);

        public Action<bool> SupportXPCheckHandler { get; set; }

        public override void StartAgent()
        {
            // TimeManager.Now follows the server clock once a response has set the offset.
            SupportXPCheckHandler?.Invoke(TimeManager.Now >= StopSupportingDate);
        }
    }
}
