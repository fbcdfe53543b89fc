/*
 * Declares a progress-report delegate taking a string id and a double, answered through a bool
 * callback.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using System;
using UnityEngine;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(
        string id,
        double progress,
        Action<bool> callback);
}
