/*
 * Records, plays back and stores replays of a set of registered bodies. Bodies are added, removed
 * or cleared through the body methods; Record, Play, Pause, Stop, Resume and the speed methods
 * move ReplayState, while CurrentFrame, PreviousFrame, FrameTime and ReplaySpeedFactor describe
 * the playback position. Replays are kept either in an in-memory cache addressed by string name or
 * as files listed in ReplayFiles.
 */
using System.Collections.Generic;
using System.IO;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    /// <summary>
    /// TBody must be a reference type; IGameManager binds it to Rigidbody2D.
    /// </summary>
    public interface IReplayService<TBody> where TBody : class
    {
        ReplayState ReplayState { get; }
        float ReplaySpeedFactor { get; }
        IGameReplay CurrentReplay { get; set; }
        int CurrentFrame { get; }
        int PreviousFrame { get; }
        float FrameTime { get; }
        int FramesPerSecond { get; }
        int TotalFrames { get; }
        void AddBody(TBody body);
        void AddBodyRange(IList<TBody> bodies);
        void RemoveBody(TBody body);
        void ClearBodies();
        
        // Generic cache of replays
        Dictionary<string, IGameReplay> Replays { get; }
        /// <summary>
        /// Cache members address replays by string name, matching the key type of the Replays
        /// dictionary.
        /// </summary>
        void AddToCache(IGameReplay replay);
        bool ExistsInCache(string name);
        void DeleteFromCache(string name);
        IGameReplay LoadFromCache(string name);

        // Handling replays in filesystem
        List<FileInfo> ReplayFiles { get; }
        void ClearReplaysPath();
        void DeleteReplay(string replayFile);
        /// <summary>
        /// One overload takes the replay to save, the other only a file name.
        /// </summary>
        void SaveReplay(string replayFile, IGameReplay replay);
        void SaveReplay(string replayFile);
        IGameReplay LoadReplay(string replayFile);
        
        bool IsRecording { get; }
        bool IsPlaying { get; }
        bool CanRewind { get; }
        bool CanForward { get; }
        void Play();
        void Stop();
        void Pause();
        void SlowForward();
        void Forward();
        void FastForward();
        void Rewind();
        void FastRewind();
        void Record();
        /// <summary>
        /// Record has a parameterless form and one that receives an existing replay.
        /// </summary>
        void Record(IGameReplay replay);
        void Resume();
        /// <summary>
        /// Events added here are IReplayEvent items, which carry their own Frame number.
        /// </summary>
        void AddReplayEvent(IReplayEvent replayEvent);
    }
}
