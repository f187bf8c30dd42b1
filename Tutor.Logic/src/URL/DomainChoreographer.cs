/*
 * Picks the domain to use from a main domain and its fallbacks. Domain returns the head of a
 * queue, and Failed moves that head to the back. A failure of the main domain arms an expiry
 * ResetInterval ahead; after it passes, the next read of Domain restores the original order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Tutor.Logic.URL
{
    internal class DomainChoreographer
    {
        private static readonly TimeSpan DefaultResetInterval = TimeSpan.FromMinutes(10);
        private readonly string _mainDomain;
        private readonly string[] _optionalDomains;
        private readonly Queue<string> _domainQueue = new Queue<string>();

        private DateTime _expireTime = DateTime.MaxValue;

        public TimeSpan ResetInterval { get; set; } = DefaultResetInterval;

        public DomainChoreographer(string mainDomain, string[] optionalDomains)
        {
            this._mainDomain = mainDomain;
            this._optionalDomains = optionalDomains;
            ResetDomainQueue();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void ResetDomainQueue()
        {
            _domainQueue.Clear();
            _domainQueue.Enqueue(_mainDomain);
            foreach (var domain in _optionalDomains)
            {
                _domainQueue.Enqueue(domain);
            }

            _expireTime = DateTime.MaxValue;
        }

        public string Domain
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_expireTime.CompareTo(DateTime.Now) <= 0)
                {
                    ResetDomainQueue();
                }
                return _domainQueue.Peek(); 
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Failed()
        {
            var domain = _domainQueue.Dequeue();
            // Example with main A and fallbacks B, C: the queue starts as A,B,C. Failed gives
            // B,C,A and sets the expiry ten minutes ahead by default. Another Failed gives C,A,B
            // and leaves the expiry as it is.
            if (string.Equals(_mainDomain, domain))
            {
                _expireTime = DateTime.Now.Add(ResetInterval);
            }
            _domainQueue.Enqueue(domain);
        }
    }
}
