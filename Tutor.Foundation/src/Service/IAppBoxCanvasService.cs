/*
 * Stores a callback through SetCachedToggleStrokeAction. As an MVVM Light ICleanup, it also
 * exposes Cleanup.
 */
using GalaSoft.MvvmLight;
using System;

namespace Tutor.Foundation.Service
{
    public interface IAppBoxCanvasService : ICleanup
    {
        // 为了应对画笔功能中的画笔开关，appbox擦除状态是 activated 需要设置相对应的 画笔开关
        void SetCachedToggleStrokeAction(Action action);
    }
}
