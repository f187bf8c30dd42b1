/*
 * Plain record with settable properties. No value is checked or defaulted, so every property,
 * ExtraParams included, stays null until assigned.
 */
using System.Collections.Generic;

namespace Tutor.Logic.API.Base
{
    public class LarkEntry
    {
        public string StartUrl
        {
            get;
            set;
        }

        public string SuccessUrl
        {
            get;
            set;
        }

        public string FailedUrl
        {
            get;
            set;
        }

        public Dictionary<string, string> ExtraParams
        {
            get;
            set;
        }
    }
}
