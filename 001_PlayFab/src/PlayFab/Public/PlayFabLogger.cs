using System;
using UnityEngine;
using PlayFab.Internal;

namespace PlayFab.Public
{
    /// <summary>
    /// PlayFab logger whose begin, upload and end hooks are overridden with empty bodies, so these
    /// upload steps do nothing.
    /// </summary>
    public class PlayFabLogger : PlayFabLoggerBase
    {
        protected override void BeginUploadLog()
        {
        }

        protected override void UploadLog(String message)
        {
        }

        protected override void EndUploadLog()
        {
        }

    }
}
