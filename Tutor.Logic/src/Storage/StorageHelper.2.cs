/*
 * Holds three shared document store instances and a shortcut that syncs the per-user store.
 */
using System;

namespace Tutor.Logic.Storage
{
    public static class StorageHelper
    {
        public static void SyncUser()
        {
            PerUser.SyncUser();
        }

        /// <summary>
        /// Value is read inside the initializer, so each store is created once, when the class's
        /// static fields initialize.
        /// </summary>
        public static PerUserDocumentDb PerUser { get; } = new Lazy<PerUserDocumentDb>(() => new PerUserDocumentDb()).Value;

        public static DocumentDb Global { get; } = new Lazy<DocumentDb>(() => new DocumentDb()).Value;

        public static ChatDocumentDb Chat { get; } = new Lazy<ChatDocumentDb>(() => new ChatDocumentDb()).Value;
    }
}
