/*
 * Holds two notification keys, each a new GUID string per run, compared by the window managers.
 */
using System;

namespace Honeywell.SLATE.Common.WPF.Messages
{
    public static class Notifications
    {
        public static readonly string NotifyShutdown = Guid.NewGuid().ToString();

        public static readonly string NotifyMainWindow = Guid.NewGuid().ToString();
    }
}
