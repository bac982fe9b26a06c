using System;

namespace Repository.Core.Security.UserManagement
{
    /// <summary>
    /// The user actions in progress in a user context (ContextAction&lt;UserActions&gt;); code
    /// further down a call checks them to tell why an item is being changed.
    /// </summary>
    [Flags]
    public enum UserActions
    {
        None = 0,
        PublishApp = 1,
        UnpublishApp = 2,
        ReplaceApp = 4,
        DuplicateApp = 8,
        CopyAllAppContent = 16,
        PublishAppObject = 32,
        UnpublishAppObject = 64,
        ApproveAppObject = 128,
        UnapproveAppObject = 256,
        TriggerSystemNotification = 512
    }
}
