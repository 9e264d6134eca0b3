/*
 * Central static sound system for Unity. Initialize builds a master bus with four child buses,
 * three cue sheets, a fixed array of tracks split into BGM, SE, voice and ambient ranges, and a
 * pool of AudioSources on the entry point object. Play and Prepare calls claim a free track in
 * their range, start it and return its sound ID, which later calls use to find the track in the
 * active list. Update must run each frame: it recomputes bus volume and pitch, advances every
 * active track and drops tracks that have returned to None. Bank loading fills a resource cache
 * that tracks check before loading a clip themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public static class SoundManager
    {
        /// <summary>
        /// No track ever has this ID, because every track ID keeps its nonzero slot number in the
        /// low bits. It therefore serves as the failure result of every play call.
        /// </summary>
        public const int InvalidSoundId = 0;
        public const float VolumeMin = 0.0f;
        public const float VolumeMax = 1.0f;
        public const float PanLeft = -1.0f;
        public const float PanCenter = 0.0f;
        public const float PanRight = 1.0f;
        /// <summary>
        /// As a loopCount, this means repeat without end.
        /// </summary>
        public const int LoopInfinite = 0;

        public const int BusMaster = 0;
        public const int BusBGM = 1;
        public const int BusSE = 2;
        public const int BusVoice = 3;
        public const int BusAmbient = 4;

        public const int DefaultBusMax = 5;

        public const int CategoryDefault = 0;

        /// <summary>
        /// Default fade length in seconds, used by StopTrack without a fade argument and by both
        /// SetVolumeTrack overloads.
        /// </summary>
        public const float FadeDuration = 0.5f;

        public const int SE_ID_STEP_OK = SoundConstant.SE_UI_SCREEN_OK;
        public const int SE_ID_CANCEL = SoundConstant.SE_UI_SCREEN_CANCEL;
        public const int SE_ID_BLOCK_ROTATE = SoundConstant.SE_UI_SCREEN_SLIDERMOVE;

        public static class SystemSE
        {
            public const int MenuConfirm = SoundConstant.SE_UI_SCREEN_OK;
        }

        public static class SE
        {
            public const int SYS_DECIDE = SoundConstant.SE_UI_SCREEN_OK;
            public const int SE_002_Cancel = SoundConstant.SE_UI_SCREEN_CANCEL;
            public const int SE_010_SUBMENU_Open = SoundConstant.SE_UI_SCREEN_OK;

            public static class ID
            {
                public const int BTN_SUB = SoundConstant.SE_UI_SCREEN_OK;
            }
        }

        public enum SEIndex
        {
            SYSTEM_CANCEL = SoundConstant.SE_UI_SCREEN_CANCEL,
            COMMON_CURSOR_DECIDE = SoundConstant.SE_UI_SCREEN_OK,
        }

        public enum SEBankID
        {
            Battle_2 = SoundBankNumber.CASINO,
        }

        public enum ECasinoSE
        {
            CasinoBetCoin = SoundConstant.SE_CASINO_BET,
            CasinoWin = SoundConstant.SE_CASINO_BJ_WIN,
            CasinoLose = SoundConstant.SE_CASINO_BJ_LOSE,
            CasinoPush = SoundConstant.SE_CASINO_BJ_PUSH,
        }

        public static SoundCueSheet bgmCueSheet;
        public static SoundCueSheet seCueSheet;
        public static SoundCueSheet ambientCueSheet;

        // トラックの割り当て範囲
        private const int BGMStartIndex = 0;
        /// <summary>
        /// The ranges are half-open: BGM uses tracks 0-1, SE 2-25, voice 26-35 and ambient 36-41,
        /// giving TrackMax 42. A category never takes a track from another range.
        /// </summary>
        private const int BGMEndIndex = BGMStartIndex + 2;
        private const int SEStartIndex = BGMEndIndex;
        private const int SEEndIndex = SEStartIndex + 24;
        private const int VoiceStartIndex = SEEndIndex;
        private const int VoiceEndIndex = VoiceStartIndex + 10;
        private const int AmbientStartIndex = VoiceEndIndex;
        private const int AmbientEndIndex = AmbientStartIndex + 6;
        private const int TrackMax = AmbientEndIndex;

        /// <summary>
        /// Bus 0 must stay first. AddBus indexes it as the parent, and Update computes buses in
        /// list order, so each parent is final before its children read it.
        /// </summary>
        private static List<SoundBus> _busList;
        private static List<SoundResource> _soundCache;
        private static SoundTrack[] _tracks;
        /// <summary>
        /// Tracks that have been started and have not yet returned to None. StopTrack and the query
        /// calls only search this list, so a track outside it cannot be reached by sound ID.
        /// </summary>
        private static List<SoundTrack> _activeTracks;
        /// <summary>
        /// A source with a null clip counts as free; tracks hand a source back by clearing its
        /// clip.
        /// </summary>
        private static List<AudioSource> _sourcePool;
        private static GameObject _entryPointObj;

        /// <summary>
        /// Cue settings for PlayFile, which has no cue sheet entry.
        /// </summary>
        private static readonly SoundCueInfo DefaultCueInfo = new SoundCueInfo();

        public static void Initialize()
        {
            // Initialize must run before any other member, because every list and sheet starts
            // null.
            _busList = new List<SoundBus>(DefaultBusMax);
            _busList.Add(new SoundBus(BusMaster));
            AddBus(BusBGM);
            AddBus(BusSE);
            AddBus(BusVoice);
            AddBus(BusAmbient);

            bgmCueSheet = new SoundCueSheet();
            seCueSheet = new SoundCueSheet();
            ambientCueSheet = new SoundCueSheet();

            _soundCache = new List<SoundResource>();

            _entryPointObj = Hardware.GetEntryPoint().gameObject;
            _entryPointObj.AddComponent<AudioListener>();

            _tracks = new SoundTrack[TrackMax];
            for (int i = 0; i < _tracks.Length; i++)
            {
                // Slot IDs start at 1 so that no track ID equals InvalidSoundId. The SoundTrack
                // constructor then adds a generation number in the upper bits.
                int soundId = i + 1;
                var track = new SoundTrack(soundId);
                _tracks[i] = track;
            }
            _activeTracks = new List<SoundTrack>();

            _sourcePool = new List<AudioSource>(TrackMax);
            // One source per track is created up front. GetSourceFromPool adds more when loop
            // sections need a second source.
            for (int i = 0; i < TrackMax; i++)
            {
                var source = _entryPointObj.AddComponent<AudioSource>();
                _sourcePool.Add(source);
            }
        }

        public static void Terminate()
        {
        }

        public static void Update()
        {
            float deltaTime = Time.deltaTime;

            // Busの最終音量を算出。
            for (int i = 0, n = _busList.Count; i < n; i++)
            {
                var busInfo = _busList[i];
                // Example: master volume 0.8 and SE volume 0.5 give the SE bus a final volume of
                // 0.4. Master has no parent and keeps its own values.
                busInfo.finalVolume = busInfo.volume;
                busInfo.finalPitch = busInfo.pitch;
                var parent = busInfo.parent;
                if (parent != null)
                {
                    busInfo.finalVolume *= parent.finalVolume;
                    busInfo.finalPitch *= parent.finalPitch;
                }
            }

            // 稼働中のトラックを更新。
            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];

                UpdateTrack(deltaTime, track);

                // A track reaches None after Stopping finishes. Decrementing i and n keeps the
                // loop from skipping the element that moves into this index.
                if (track.GetState() == SoundTrack.StateId.None)
                {
                    _activeTracks.RemoveAt(i);
                    i--;
                    n--;
                }
            }
        }

        public static bool LoadBGMCueSheet(UnityEngine.Object res, string path)
        {
            // The path is stored before loading so LoadBank and the tracks can prefix it to cue
            // names.
            bgmCueSheet.path = path;
            return bgmCueSheet.Load(res);
        }

        public static bool IsReadyBGMCueSheet()
        {
            return bgmCueSheet.IsReady();
        }

        public static bool LoadSECueSheet(UnityEngine.Object res, string path)
        {
            seCueSheet.path = path;
            return seCueSheet.Load(res);
        }

        public static bool LoadAmbientCueSheet(UnityEngine.Object res, string path)
        {
            ambientCueSheet.path = path;
            return ambientCueSheet.Load(res);
        }

        public static bool IsReadyAmbientCueSheet()
        {
            return ambientCueSheet.IsReady();
        }

        public static void AddBus(int busId)
        {
            var bus = new SoundBus(busId);
            // Every added bus hangs directly under master; there is no deeper nesting.
            bus.parent = _busList[BusMaster];
            _busList.Add(bus);
        }

        public static void SetBusVolume(int busId, float volume)
        {
            // Unknown bus IDs are ignored.
            var bus = GetBus(busId);
            if (bus != null)
            {
                bus.volume = volume;
            }
        }

        public static void SetBusPitch(int busId, float pitch)
        {
            var bus = GetBus(busId);
            if (bus != null)
            {
                bus.pitch = pitch;
            }
        }

        public static void LoadBankSE(int bankId)
        {
            // The SE cue sheet must already be loaded, since LoadBank walks its cueInfos.
            LoadBank(bankId, seCueSheet);
        }

        public static void LoadBankAmbient(int bankId)
        {
            LoadBank(bankId, ambientCueSheet);
        }

        public static void UnloadBank(int bankId)
        {
            // Walking backwards lets RemoveAt drop entries without skipping the next one.
            for (int i = _soundCache.Count - 1; i >= 0 ; i--)
            {
                var sound = _soundCache[i];
                if (sound.bankId == bankId)
                {
                    ResourceManager.UnloadImmidiate(sound.resource);
                    _soundCache.RemoveAt(i);
                }
            }
        }

        public static bool IsReadyBank(int bankId)
        {
            // A bank with no cached entries also reports true.
            for (int i = 0, n = _soundCache.Count; i < n; i++)
            {
                var sound = _soundCache[i];
                if (sound.bankId == bankId)
                {
                    if (!sound.resource.IsReady())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static int PlayBGM(int cueId)
        {
            return PlayCue(cueId, BusBGM, false, bgmCueSheet, BGMStartIndex, BGMEndIndex);
        }

        public static int PrepareBGM(int cueId)
        {
            // Prepare claims and loads a track but halts in the Prepare state; ResumeTrack with
            // the returned ID then starts playback.
            return PlayCue(cueId, BusBGM, true, bgmCueSheet, BGMStartIndex, BGMEndIndex);
        }

        public static int PlaySE(int cueId)
        {
            return PlayCue(cueId, BusSE, false, seCueSheet, SEStartIndex, SEEndIndex);
        }

        public static int PlaySE(uint cueId)
        {
            // The cast keeps the bits, so values above int.MaxValue become negative cue IDs.
            return PlaySE((int)cueId);
        }

        public static int PrepareSE(int cueId)
        {
            return PlayCue(cueId, BusSE, true, seCueSheet, SEStartIndex, SEEndIndex);
        }

        public static int PlayVoice(string name)
        {
            // Voice files bypass the cue sheets and polyphony limits; name is passed on as the
            // track's path.
            return PlayFile(name, BusVoice, false, VoiceStartIndex, VoiceEndIndex);
        }

        public static int PrepareVoice(string name)
        {
            return PlayFile(name, BusVoice, true, VoiceStartIndex, VoiceEndIndex);
        }

        public static int PlayAmbient(int cueId)
        {
            return PlayCue(cueId, BusAmbient, false, ambientCueSheet, AmbientStartIndex, AmbientEndIndex);
        }

        public static int PrepareAmbient(int cueId)
        {
            return PlayCue(cueId, BusAmbient, true, ambientCueSheet, AmbientStartIndex, AmbientEndIndex);
        }

        public static void StopTrack(int soundId, float fade)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }

            // Sound IDs must match exactly, so a handle from an earlier use of the same track
            // stops matching once the track gets a new ID.
            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    // This starts a volume fade to zero; the track unloads itself once it is
                    // silent or finished.
                    track.StopFade(fade);
                    break;
                }
            }
        }

        public static void StopTrack(int soundId)
        {
            StopTrack(soundId, FadeDuration);
        }

        public static void PauseTrack(int soundId)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    track.Pause();
                    break;
                }
            }
        }

        public static void ResumeTrack(int soundId)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    track.Resume();
                    break;
                }
            }
        }

        public static bool IsPrepareTrack(int soundId)
        {
            if (soundId == InvalidSoundId)
            {
                return false;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    // A track that is still loading reports false here; IsActiveTrack includes
                    // that case.
                    return (track.GetState() == SoundTrack.StateId.Prepare);
                }
            }

            return false;
        }

        public static bool IsPlayTrack(int soundId)
        {
            if (soundId == InvalidSoundId)
            {
                return false;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    return (track.GetState() == SoundTrack.StateId.Playing);
                }
            }

            return false;
        }

        public static bool IsPauseTrack(int soundId)
        {
            if (soundId == InvalidSoundId)
            {
                return false;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    return (track.GetState() == SoundTrack.StateId.Pause);
                }
            }

            return false;
        }

        // BGMトラックをまとめてフェードアウトさせる (MusicPlayer.Stop)
        public static void StopBGM(float fade)
        {
            // Scans the BGM slots of the track array directly rather than the active list.
            // StopFade ignores tracks that are already stopping.
            for (int i = BGMStartIndex; i < BGMEndIndex; i++)
            {
                if (_tracks[i].GetState() != SoundTrack.StateId.None)
                {
                    _tracks[i].StopFade(fade);
                }
            }
        }

        // フェードアウト中も含めて、BGMトラックが鳴っているか
        public static bool IsActiveBGM()
        {
            for (int i = BGMStartIndex; i < BGMEndIndex; i++)
            {
                // Every state except None counts, so loading, prepared, paused and fading tracks
                // all count as active.
                if (_tracks[i].GetState() != SoundTrack.StateId.None)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsActiveTrack(int soundId)
        {
            if (soundId == InvalidSoundId)
            {
                return false;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    return (track.GetState() != SoundTrack.StateId.None);
                }
            }

            return false;
        }

        public static void SetPlayDelayTrack(int soundId, float delay)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    // Play reads the delay when it schedules the sources, so it only takes effect
                    // if set before playback is scheduled, for example in the same frame as the
                    // play call.
                    track.SetDelay(delay);
                    break;
                }
            }
        }

        public static void SetFadeInTime(int soundId, float time)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }
            
            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    // Tracks start with a zero-length fade from 0 to 1, and lengthening it turns
                    // that into a fade-in. Example: a time of 2 puts the volume factor at 0.5 one
                    // second after playback starts, because the fade only advances on frames that
                    // reach the track's volume step.
                    track.SetFadeTime(time);
                    break;
                }
            }
        }

        public static void SetVolumeTrack(int soundId, float volume)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }
            
            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    // Fades from the current factor to volume over FadeDuration, replacing any
                    // fade in progress.
                    track.SetVolume(FadeDuration, volume);
                    break;
                }
            }
        }

        public static void SetVolumeTrack(int soundId, float volume, float pan, float pitch)
        {
            if (soundId == InvalidSoundId)
            {
                return;
            }

            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetSoundId() == soundId)
                {
                    // The track's SetVolume takes pitch before pan, the reverse of this method's
                    // parameter order.
                    track.SetVolume(FadeDuration, volume, pitch, pan);
                    break;
                }
            }
        }

        private static void UpdateTrack(float deltaTime, SoundTrack track)
        {
            track.Update(deltaTime);
        }

        private static void LoadBank(int bankId, SoundCueSheet cueSheet)
        {
            // Requires a loaded sheet. Loading the same bank twice adds duplicate cache entries,
            // and lookups return the first one.
            foreach (var cue in cueSheet.cueInfos)
            {
                if (cue.bankId != bankId)
                {
                    continue;
                }

                var sound = new SoundResource();
                sound.cueId = cue.cueId;
                // This only starts the load; IsReadyBank reports when every resource for the bank
                // has finished loading.
                sound.resource = ResourceManager.LoadSound(cueSheet.path + cue.cueName);
                sound.bankId = bankId;

                _soundCache.Add(sound);
            }
        }

        public static AudioClip GetResourceFromCache(int cueId)
        {
            // Matches on cue ID alone, whatever bank or sheet the entry came from. When nothing
            // matches it returns null, and the track then loads the clip itself.
            for (int i = 0, n = _soundCache.Count; i < n; i++)
            {
                var sound = _soundCache[i];
                if (sound.cueId == cueId)
                {
                    return sound.resource.GetResource() as AudioClip;
                }
            }

            return null;
        }

        public static AudioSource GetSourceFromPool()
        {
            for (int i = 0, n = _sourcePool.Count; i < n; i++)
            {
                var source = _sourcePool[i];
                if (source.clip == null)
                {
                    return source;
                }
            }

            // Sources added here stay in the pool for reuse.
            var newSource = _entryPointObj.AddComponent<AudioSource>();
            _sourcePool.Add(newSource);
            return newSource;
        }

        static int PlayCue(int cueId, int busId, bool prepareOnly, SoundCueSheet cueSheet, int trackStart, int trackEnd)
        {
            // 空きスロットを探す。
            for (int i = trackStart; i < trackEnd; i++)
            {
                var track = _tracks[i];
                if (track.GetState() != SoundTrack.StateId.None)
                {
                    continue;
                }

                // 再生に必要な情報を取得する。
                var info = cueSheet.GetCueInfo(cueId);
                // An unknown cue ends the search at once, since every free slot would fail the
                // same way.
                if (info == null)
                {
                    break;
                }

                // 重複数を確認。
                int activeTrackNum = GetActiveTrackCount(info.cueId, trackStart, trackEnd);
                // Only tracks of this cue within this category's range are counted. Example: with
                // polyphony 2 and two instances playing, a PreferFirst cue is refused. Any other
                // type stops the instance with the earliest start time and restarts that track for
                // the new request.
                if (activeTrackNum >= info.polyphony)
                {
                    // 先着優先タイプのキュー
                    if (info.type == SoundCueControlType.PreferFirst)
                    {
                        break;
                    }

                    // 先着優先タイプのキュー以外
                    int oldestTrackIndex = GetOldestActiveTrackIndex(info.cueId, trackStart, trackEnd);
                    // The evicted track is reused instead of the free one found above; UnloadTrack
                    // retires its old ID before Start.
                    track = _activeTracks[oldestTrackIndex];
                    UnloadTrack(track);
                    _activeTracks.RemoveAt(oldestTrackIndex);
                }

                // サウンドを再生する。
                track.Start(cueId, cueSheet.path, GetBus(busId), info, prepareOnly);
                // An evicted track was removed just above, so each track appears in the active
                // list at most once.
                _activeTracks.Add(track);
                return track.GetSoundId();
            }

            return InvalidSoundId;
        }

        static int PlayFile(string name, int busId, bool prepareOnly, int trackStart, int trackEnd)
        {
            // 空きスロットを探す。
            for (int i = trackStart; i < trackEnd; i++)
            {
                var track = _tracks[i];
                if (track.GetState() != SoundTrack.StateId.None)
                {
                    continue;
                }

                // DefaultCueInfo supplies the volume, pan and loop settings, and the track loads
                // path plus that info's cue name.
                track.Start(0, name, GetBus(busId), DefaultCueInfo, prepareOnly);
                _activeTracks.Add(track);
                return track.GetSoundId();
            }

            return InvalidSoundId;
        }

        private static int GetActiveTrackCount(int cueId, int trackStart, int trackEnd)
        {
            int states = 0;
            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetCueId() == cueId && IsTrackInRange(track, trackStart, trackEnd))
                {
                    ++states;
                }
            }

            return states;
        }

        /// <summary>
        /// Returns an index into _activeTracks, not _tracks, or -1 when no track matches.
        /// </summary>
        private static int GetOldestActiveTrackIndex(int cueId, int trackStart, int trackEnd)
        {
            SoundTrack oldestTrack = null;
            int oldestTrackIndex = -1;
            for (int i = 0, n = _activeTracks.Count; i < n; i++)
            {
                var track = _activeTracks[i];
                if (track.GetCueId() == cueId && IsTrackInRange(track, trackStart, trackEnd))
                {
                    // IsOldThan(null) is true, so the first match seeds the search; later matches
                    // replace it only if they started earlier.
                    if (track.IsOldThan(oldestTrack))
                    {
                        oldestTrack = track;
                        oldestTrackIndex = i;
                    }
                }
            }

            return oldestTrackIndex;
        }

        private static bool IsTrackInRange(SoundTrack track, int trackStart, int trackEnd)
        {
            // A reference search over the whole track array recovers the track's slot index.
            int index = Array.IndexOf(_tracks, track);
            return index >= trackStart && index < trackEnd;
        }

        private static void UnloadTrack(SoundTrack track)
        {
            track.Stop();
            track.Unload();
            // A fresh ID makes any handle to the evicted sound stop matching this track.
            track.SetNewId();
        }

        private static SoundBus GetBus(int busId)
        {
            // Linear search; returns null for an ID that was never added.
            for (int i = 0, n = _busList.Count; i < n; i++)
            {
                var bus = _busList[i];
                if (bus.id == busId)
                {
                    return bus;
                }
            }

            return null;
        }
    }
}
