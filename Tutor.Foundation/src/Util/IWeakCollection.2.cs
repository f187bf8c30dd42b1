/*
 * Weak-reference style collection contract that, besides the ICollection<T> members, reports
 * complete, live and dead counts and lists, with Purge and WithoutPurge variants of the live
 * queries. It is IDisposable, and the class constraint limits T to reference types.
 */
namespace Tutor.Foundation.Util
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public interface IWeakCollection<T> : ICollection<T>, IEnumerable<T>, IEnumerable, IDisposable where T: class
    {
        int CompleteCount { get; }

        IEnumerable<T> CompleteList { get; }

        int DeadCount { get; }

        int LiveCount { get; }

        int LiveCountWithoutPurge { get; }

        IEnumerable<T> LiveList { get; }

        IEnumerable<T> LiveListWithoutPurge { get; }

        void Purge();
    }
}
