/*
 * Holds the registered bodies, the current replay and a fractional play position that recording
 * and playback share. Record sets the frame rate and state, and FixedUpdate then appends one frame
 * per physics step. The playback methods go through Move to set a state and speed, and Update
 * advances the position, raises the events it crosses and writes the current frame onto the
 * bodies. Replays that are saved or loaded are cached by name, so a second load skips the disk.
 * Only registered bodies are moved, matched to recorded steps by their ReplayBodyKey value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    /// <summary>
    /// Sits on GameManager's object. While recording it stores every registered body's position and
    /// rotation on each physics step; while playing it moves the bodies frame by frame and raises
    /// ReplayEventInvokeEvent for each recorded event it passes. Replay files are written by the
    /// SkijumperReplayBitPacker and kept zipped (name.rep.zip) under persistentDataPath/Replays; a
    /// loaded one is unzipped beside it until it is deleted by its replay name.
    /// </summary>
    public class SkijumperReplayService : MonoBehaviour, IReplayService<Rigidbody2D>
    {
        /// <summary>
        /// Registration order sets the order of steps within each recorded frame.
        /// </summary>
        private readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private readonly IReplayBitPacker packer = new SkijumperReplayBitPacker();
        private IGameReplay currentReplay;
        private ReplayState pausedState;
        // Playback position in frames; CurrentFrame is its whole part.
        private float position;

        /// <summary>
        /// Initialized counts as neither recording nor playing.
        /// </summary>
        public ReplayState ReplayState { get; private set; } = ReplayState.Initialized;
        /// <summary>
        /// Negative values mean rewinding; only Move sets this.
        /// </summary>
        public float ReplaySpeedFactor { get; private set; } = 1;
        public int CurrentFrame { get; private set; }
        public int PreviousFrame { get; private set; }
        /// <summary>
        /// Keyed by IGameReplay.Name, while LoadReplay looks replays up by the file name without
        /// its zip extension, so the two must match for a cache hit.
        /// </summary>
        public Dictionary<string, IGameReplay> Replays { get; } = new Dictionary<string, IGameReplay>();

        public IGameReplay CurrentReplay
        {
            get { return currentReplay; }
            set
            {
                // A new replay resets the position and both frame counters to 0, so recording and
                // playback start at the first frame.
                currentReplay = value;
                position = 0;
                CurrentFrame = PreviousFrame = 0;
            }
        }

        public float FrameTime
        {
            // With no replay, FramesPerSecond is 0 and this comes out as float infinity.
            get { return 1f / FramesPerSecond; }
        }

        public int FramesPerSecond
        {
            get { return CurrentReplay == null ? 0 : CurrentReplay.FramesPerSecond; }
        }

        public int TotalFrames
        {
            get { return CurrentReplay == null ? 0 : CurrentReplay.Replay.Count; }
        }

        public bool IsRecording
        {
            get { return ReplayState == ReplayState.Recording; }
        }

        public bool IsPlaying
        {
            // Depends on the enum order: every state from Rewind through FastForward counts, plus
            // Play.
            get { return ReplayState >= ReplayState.Rewind && ReplayState <= ReplayState.FastForward || ReplayState == ReplayState.Play; }
        }

        public bool CanRewind
        {
            get { return CurrentFrame > 0; }
        }

        public bool CanForward
        {
            // False for a replay with 0 or 1 frames, because TotalFrames - 1 is then at most 0.
            get { return CurrentFrame < TotalFrames - 1; }
        }

        public void AddBody(Rigidbody2D body)
        {
            // The list lookup ignores repeats, so a body is never recorded twice in a frame.
            if (!bodies.Contains(body))
            {
                bodies.Add(body);
            }
        }

        public void AddBodyRange(IList<Rigidbody2D> bodyList)
        {
            foreach (Rigidbody2D body in bodyList)
            {
                AddBody(body);
            }
        }

        public void RemoveBody(Rigidbody2D body)
        {
            bodies.Remove(body);
        }

        public void ClearBodies()
        {
            bodies.Clear();
        }

        private static int Key(Rigidbody2D body)
        {
            // A body without a ReplayBodyKey component makes this throw.
            return body.GetComponent<ReplayBodyKey>().UniqueIdentifier;
        }

        public void AddToCache(IGameReplay replay)
        {
            Replays[replay.Name] = replay;
        }

        public bool ExistsInCache(string name)
        {
            return Replays.ContainsKey(name);
        }

        public void DeleteFromCache(string name)
        {
            Replays.Remove(name);
        }

        public IGameReplay LoadFromCache(string name)
        {
            IGameReplay replay;
            // An unknown name yields null instead of an exception.
            return Replays.TryGetValue(name, out replay) ? replay : null;
        }

        private static string Folder
        {
            get
            {
                string folder = Path.Combine(Application.persistentDataPath, GameConstants.ReplayPath);
                // CreateDirectory does nothing when the folder exists, so every access makes sure
                // the folder is there.
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // The replay name of a file: "Hill_Player_12.34m.rep" for "Hill_Player_12.34m.rep.zip".
        private static string ReplayName(string file)
        {
            return file.EndsWith(GameConstants.ReplayZipExt) ? file.Substring(0, file.Length - GameConstants.ReplayZipExt.Length) : file;
        }

        public List<FileInfo> ReplayFiles
        {
            // Lists only the zipped replays; unzipped copies lying beside them are not listed.
            get { return new DirectoryInfo(Folder).GetFiles("*" + GameConstants.ReplayExt + GameConstants.ReplayZipExt).ToList(); }
        }

        public void ClearReplaysPath()
        {
            // Deletes every file in the folder, zipped or not, then empties the cache so no entry
            // is left pointing at a removed file.
            foreach (FileInfo file in new DirectoryInfo(Folder).GetFiles())
            {
                file.Delete();
            }
            Replays.Clear();
        }

        public void DeleteReplay(string replayFile)
        {
            // replayFile is relative to the replay folder, and File.Delete does nothing when the
            // file is missing.
            File.Delete(Path.Combine(Folder, replayFile));
            // The cache key is the file name without its zip extension.
            DeleteFromCache(ReplayName(replayFile));
        }

        public void SaveReplay(string replayFile)
        {
            SaveReplay(replayFile, CurrentReplay);
        }

        /// <summary>
        /// Writes replayFile and zips it to replayFile.zip; a replay with no recorded frame is not saved.
        /// </summary>
        public void SaveReplay(string replayFile, IGameReplay replay)
        {
            if (replay == null || replay.Replay.Count == 0)
            {
                Debug.LogError("No recorded frames to save in " + replayFile);
                return;
            }
            string path = Path.Combine(Folder, replayFile);
            File.Delete(path);
            packer.Write(path, replay);
            GameManager.Instance().ZipService.Zip(path, true);
            AddToCache(replay);
        }

        /// <summary>
        /// Null when the file can't be read.
        /// </summary>
        public IGameReplay LoadReplay(string replayFile)
        {
            // Accepts either the zipped or the unzipped file name, since both map to the same
            // cache key.
            string name = ReplayName(replayFile);
            if (ExistsInCache(name))
            {
                return LoadFromCache(name);
            }
            try
            {
                // Only a name that had the zip extension is unzipped first; the packer then reads
                // the unzipped file from the folder.
                if (name != replayFile)
                {
                    GameManager.Instance().ZipService.Unzip(Path.Combine(Folder, replayFile), Folder, true);
                }
                IGameReplay replay = packer.Read(Path.Combine(Folder, name));
                AddToCache(replay);
                return replay;
            }
            catch (Exception e)
            {
                // Unzip and read failures both end here, logged and returned as null, and nothing
                // is cached.
                Debug.LogError("Unable to load replay " + replayFile + ": " + e.Message);
                return null;
            }
        }

        public void Record()
        {
            Record(new GameReplay());
        }

        /// <summary>
        /// Records at the physics step rate into the given replay.
        /// </summary>
        public void Record(IGameReplay replay)
        {
            // The frame rate comes from the physics step: a fixedDeltaTime of 0.02 gives 50 frames
            // per second.
            replay.FramesPerSecond = (ushort)Math.Round(1f / Time.fixedDeltaTime);
            // Goes through the setter, so the frame counters restart at 0; frames already in the
            // given replay are kept.
            CurrentReplay = replay;
            ReplayState = ReplayState.Recording;
        }

        public void AddReplayEvent(IReplayEvent replayEvent)
        {
            if (IsRecording)
            {
                // Stamps the event with the index the next recorded frame will get, so playback
                // raises it on leaving that frame.
                replayEvent.Frame = CurrentReplay.Replay.Count;
                CurrentReplay.Events.Add(replayEvent);
            }
        }

        public void Stop()
        {
            ReplayState = ReplayState.Stop;
        }

        public void Pause()
        {
            if (IsRecording || IsPlaying)
            {
                // Remembers the running state so that Resume returns to recording or to the same
                // playback mode.
                pausedState = ReplayState;
                ReplayState = ReplayState.Pause;
            }
        }

        public void Resume()
        {
            // Resume does nothing in any state other than Pause.
            if (ReplayState == ReplayState.Pause)
            {
                ReplayState = pausedState;
            }
        }

        /// <summary>
        /// At the last frame, Play starts again from the first.
        /// </summary>
        public void Play()
        {
            // At the last frame of a finished replay, jumps to frame 0 and shows it before moving;
            // a single-frame replay is not restarted, and Move then refuses it.
            if (TotalFrames > 1 && !CanForward)
            {
                position = CurrentFrame = 0;
                ApplyFrame();
            }
            Move(ReplayState.Play, 1);
        }

        public void SlowForward()
        {
            Move(ReplayState.SlowForward, 0.5f);
        }

        public void Forward()
        {
            Move(ReplayState.Forward, 2);
        }

        public void FastForward()
        {
            Move(ReplayState.FastForward, 4);
        }

        public void Rewind()
        {
            Move(ReplayState.Rewind, -2);
        }

        public void FastRewind()
        {
            Move(ReplayState.FastRewind, -4);
        }

        /// <summary>
        /// Starts moving unless a frame bound is in the way. The hill scene freezes time on load, and
        /// its replay parts run on physics steps, so time runs again.
        /// </summary>
        private void Move(ReplayState state, float speed)
        {
            // With no replay, or already at the end the speed heads toward, the call is ignored
            // and the state is left as it was.
            if (CurrentReplay == null || (speed < 0 ? !CanRewind : !CanForward))
            {
                return;
            }
            ReplayState = state;
            ReplaySpeedFactor = speed;
            Time.timeScale = 1;
        }

        private void FixedUpdate()
        {
            // Nothing is recorded while playing, paused or stopped.
            if (!IsRecording)
            {
                return;
            }
            // One collection per physics step, holding one step for each registered body.
            ReplayStepCollection frame = new ReplayStepCollection();
            foreach (Rigidbody2D body in bodies)
            {
                frame.Add(new ReplayStep
                {
                    BodyKey = Key(body),
                    Position = new ReplayPosition(body.transform.position),
                    Rotate = new ReplayRotation(body.transform.rotation)
                });
            }
            CurrentReplay.Replay.Add(frame);
            // While recording, CurrentFrame follows the newest frame.
            CurrentFrame = CurrentReplay.Replay.Count - 1;
            // Total time in milliseconds: 100 frames at 50 per second give 2000, and the long
            // product keeps large counts from overflowing an int.
            CurrentReplay.TotalTime = (int)(CurrentReplay.Replay.Count * 1000L / CurrentReplay.FramesPerSecond);
        }

        /// <summary>
        /// Moves speed × frames per second × deltaTime frames, stopping at either end. An event at
        /// frame F is passed between frames F and F + 1, in either direction.
        /// </summary>
        private void Update()
        {
            // Updated on every frame, even when not playing, so PreviousFrame equals CurrentFrame
            // while playback is idle.
            PreviousFrame = CurrentFrame;
            if (!IsPlaying)
            {
                return;
            }
            // position stays fractional so slow speeds add up: at speed 0.5, 50 fps and a
            // deltaTime of 0.02 it gains 0.5 per update, so CurrentFrame changes every second
            // update.
            position = Mathf.Clamp(position + ReplaySpeedFactor * FramesPerSecond * Time.deltaTime, 0, TotalFrames - 1);
            CurrentFrame = (int)position;
            List<IReplayEvent> events = CurrentReplay.Events;
            for (int i = 0; i < events.Count; i++)
            {
                // While rewinding, the list is walked from the end so events are raised in reverse
                // list order.
                IReplayEvent e = events[ReplaySpeedFactor < 0 ? events.Count - 1 - i : i];
                // The range is half-open: moving forward from 9 to 12 raises events at 9, 10 and
                // 11, and moving back from 12 to 9 raises the same three.
                if (e.Frame >= Math.Min(PreviousFrame, CurrentFrame) && e.Frame < Math.Max(PreviousFrame, CurrentFrame))
                {
                    EventManager.Instance.Raise(new ReplayEventInvokeEvent(e));
                }
            }
            ApplyFrame();
            if (ReplaySpeedFactor < 0 ? !CanRewind : !CanForward)
            {
                // Reaching either end pauses playback and keeps the position, rather than
                // stopping.
                ReplayState = ReplayState.Pause;
            }
        }

        private void ApplyFrame()
        {
            foreach (ReplayStep step in CurrentReplay.Replay[CurrentFrame])
            {
                // A linear search for each step that skips null or destroyed bodies; a step with
                // no matching registered body is ignored.
                Rigidbody2D body = bodies.Find(b => b != null && Key(b) == step.BodyKey);
                if (body != null)
                {
                    // Writes to the transform directly, matching how the frames were recorded.
                    body.transform.position = new Vector3(step.Position.X, step.Position.Y, step.Position.Z);
                    body.transform.rotation = new Quaternion(step.Rotate.X, step.Rotate.Y, step.Rotate.Z, step.Rotate.W);
                }
            }
        }
    }
}
