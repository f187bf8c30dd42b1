/*
 * Lists the business message kinds and defines the shape of a raw business payload, which carries
 * its kind, a string key and a byte body.
 */
using System;

using Tutor.Foundation.Interface;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tutor.Logic.Biz
{
    public enum BizType
    {
        Unknown = 0,

        CreateSingleQuestionQuiz = 1,
        WebAppBiz = 1001,
        SpeakingCardRank = 2001,
        XiaoSpeakingRank = 3001, // 一对多小课抢聊天
    }

    public interface IBizUnknown
    {
        BizType Type { get; }

        string Key { get; }

        byte[] Data { get; }
    }
}
