/*
 * Sends a message typed only as object through the default MVVM Light messenger under its concrete
 * runtime type, so recipients registered for that type receive it. The generic Send method is
 * found once by reflection, closed over each message type on first use, and cached.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using GalaSoft.MvvmLight.Messaging;

namespace Tutor.Logic.Message
{
    public class NotifyHelper
    {
        /// <summary>
        /// Takes the first public generic method named Send. The invoke below passes a single
        /// argument, so the overload found must take just the message.
        /// </summary>
        private static readonly Lazy<MethodInfo> SendGenericMethod = new Lazy<MethodInfo>(() =>
                                                                                           Messenger.Default.GetType()
                                                                                                    .GetMethods()
                                                                                                    .FirstOrDefault(
                                                                                                                    x =>
                                                                                                                    x.
                                                                                                                        Name ==
                                                                                                                    "Send" &&
                                                                                                                    x.
                                                                                                                        IsGenericMethod));

        /// <summary>
        /// Caches one closed generic method per message type, so MakeGenericMethod runs once per
        /// type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, MethodInfo> MethodMap =
            new ConcurrentDictionary<Type, MethodInfo>();

        public static void NotifySpecificType(object msg)
        {
            // A null msg fails here, before anything is sent.
            var type = msg.GetType();
            MethodInfo generic;
            if (MethodMap.ContainsKey(type))
            {
                generic = MethodMap[type];
            }
            else
            {
                generic = SendGenericMethod.Value.MakeGenericMethod(type);
                MethodMap[type] = generic;
            }

            // Invoke wraps any exception thrown by a recipient in a TargetInvocationException.
            generic.Invoke(Messenger.Default, new[] { msg });
        }
    }
}
