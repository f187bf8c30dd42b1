/*
 * Collection of reference-type items with counts and lists split into live, dead and complete.
 * Purge drops dead references. The WithoutPurge members are separate from LiveCount and LiveList.
 * It is IDisposable, so owners should dispose it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tutor.Foundation.Util
{
    public interface IWeakCollection<T> : ICollection<T>, IEnumerable<T>, IEnumerable, IDisposable where T : class
    {
        IEnumerable<T> LiveList { get; }
        IEnumerable<T> CompleteList { get; }
        int CompleteCount { get; }
        int DeadCount { get; }
        int LiveCount { get; }
        int LiveCountWithoutPurge { get; }
        /// <summary>
        /// 去除死引用
        /// </summary>
        void Purge();
        IEnumerable<T> LiveListWithoutPurge { get; }
    }
}
