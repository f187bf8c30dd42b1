/*
 * Sends an object through Messenger.Default under its runtime type rather than its static object
 * type, so receivers registered for the concrete class get it. The generic Send method is found
 * once by reflection, and one closed method per message type is cached for reuse.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Concurrent;



namespace Tutor.Logic.Message
{
    public class NotifyHelper
    {
        /// <summary>
        /// Resolved lazily on first use and then shared by every call. It takes the first generic
        /// method named Send on the default messenger.
        /// </summary>
        private static readonly Lazy<System.Reflection.MethodInfo> SendGenericMethod = new Lazy<System.Reflection.MethodInfo>(() => Messenger.Default.GetType().GetMethods().FirstOrDefault(x => x.Name == "Send" && x.IsGenericMethod));
        private static readonly ConcurrentDictionary<Type, System.Reflection.MethodInfo> MethodMap = new ConcurrentDictionary<Type, System.Reflection.MethodInfo>();

        public static void NotifySpecificType(object msg)
        {
            var type = msg.GetType();
            System.Reflection.MethodInfo method;
            // The check and the store are separate steps, so two threads can both build the method
            // for a new type. Both results are equivalent, and the later write wins.
            if (MethodMap.ContainsKey(type))
            {
                method = MethodMap[type];
            }
            else
            {
                method = SendGenericMethod.Value.MakeGenericMethod(type);
                MethodMap[type] = method;
            }
          
            method.Invoke(Messenger.Default, new object[] { msg });
        }
    }
}
