/*
 * One playback slot driven by a state machine. Start records cue settings and enters Load; each
 * Update then fetches a clip from the bank cache or loads it, borrows pooled AudioSources, and
 * either parks in Prepare or schedules playback. Cues with a loop section use two sources that
 * alternate, each scheduled on the DSP clock to play the next segment when the other stops.
 * Stopping runs until the sound ends or fades to silence; then the sources and resource are
 * returned, the state goes back to None and the ID advances. Each frame, the fade, cue and bus
 * values set the sources' volume, pitch and pan.
 */
using UnityEngine;

namespace Briletro
{
    public class SoundTrack
    {
        /// <summary>
        /// Sound IDs keep the slot number in the low 16 bits and an 11-bit generation counter in
        /// bits 16 to 26.
        /// </summary>
        const int IDBitShift = 16;
        const int IDBitMask = 0xffff;
        const int IDBitCountMask = 0x7ff << IDBitShift;

        public enum StateId : int
        {
            None,
            Load,
            Preparing,
            Prepare,
            Playing,
            Stopping,
            Pause,
        }

        int soundId;
        AudioSource source;
        /// <summary>
        /// Second source, taken only when the cue has a loop section; the two swap roles each time
        /// one ends.
        /// </summary>
        AudioSource subsource;
        int cueId;
        string path;
        float playDelay;
        SoundBus bus;
        SoundCueInfo info;
        /// <summary>
        /// Counts whole passes for a cue with a loop section; Play resets it to 1.
        /// </summary>
        int loopCount;
        /// <summary>
        /// Counts loop section repeats, and is set to -1 after a whole pass so the next increment
        /// reaches 0.
        /// </summary>
        int sectionLoopCount;
        /// <summary>
        /// Fade factor multiplied into the output volume, shared by fade-in, SetVolume and
        /// fade-out.
        /// </summary>
        SoundFade volume = new SoundFade(1.0f);
        float pitch;
        float pan;
        bool prepareOnly;
        IResource resource;
        StateId state;
        /// <summary>
        /// Unscaled start time, compared by IsOldThan when choosing a track to evict.
        /// </summary>
        float startTime;

        public SoundTrack(int inSoundId)
        {
            soundId = inSoundId;
            SetNewId();
        }

        public void Start(int cueId, string path, SoundBus bus, SoundCueInfo info, bool prepareOnly)
        {
            this.cueId = cueId;
            this.path = path;
            this.playDelay = 0.0f;
            this.bus = bus;
            this.info = info;
            this.loopCount = 1;
            this.sectionLoopCount = 0;
            // A zero-length fade from 0 to 1, so the volume is full on the first Update unless
            // SetFadeTime lengthens it.
            this.volume.Start(0.0f, 0.0f, 1.0f);
            this.pitch = 1.0f;
            this.pan = info.pan;
            this.prepareOnly = prepareOnly;
            this.state = StateId.Load;
            this.startTime = Time.unscaledTime;
        }

        private void SetupSource(AudioClip clip)
        {
            source = SoundManager.GetSourceFromPool();
            source.clip = clip;
            // Both sources share the clip, so one can play the intro or tail while the other plays
            // the loop section.
            if (info.HasLoopSection())
            {
                subsource = SoundManager.GetSourceFromPool();
                subsource.clip = clip;
            }
        }

        private void ReturnSource(ref AudioSource refSource)
        {
            if (refSource != null)
            {
                refSource.time = 0;
                refSource.loop = false;
                refSource.clip = null;
                refSource = null;
            }
        }

        public void Unload()
        {
            ReturnSource(ref source);
            ReturnSource(ref subsource);
            ResourceManager.UnloadImmidiate(resource);
            resource = null;
            this.state = StateId.None;
        }

        private void Play()
        {
            // A missing clip skips playback and goes straight to Stopping, which unloads the track
            // on its next Update.
            if (source.clip == null)
            {
                state = StateId.Stopping;
                return;
            }

            if (info.HasLoopSection())
            {
                // Example: with playDelay 0 and loopStartTime 2, source plays the intro from 0 and
                // is cut off 2 seconds after it starts. At that moment subsource begins at
                // position 2 and plays for one section length.
                double start = AudioSettings.dspTime + playDelay;
                double end = start + info.loopStartTime;
                source.PlayScheduled(start);
                source.SetScheduledEndTime(end);

                start = end;
                end = start + info.GetLoopSectionLength();
                subsource.time = info.loopStartTime;
                subsource.PlayScheduled(start);
                subsource.SetScheduledEndTime(end);

                // The first swap sees a positive count either way. An endless cue skips the
                // increment, so it starts at 1; a counted cue increments 0 to 1. Both then time
                // the next segment from inside the section.
                sectionLoopCount = (info.sectionLoopCount == 0 ? 1 : 0);
                loopCount = 1;
            }
            else
            {
                // Without a loop section, any loopCount other than 1 loops the clip natively, and
                // a nonzero count cuts it off after that many passes. Example: a 3 second clip
                // with loopCount 2 ends 6 seconds after its scheduled start, while 0 loops
                // endlessly.
                source.loop = (info.loopCount != 1);
                source.PlayScheduled(AudioSettings.dspTime + playDelay);
                if (info.loopCount != 0)
                {
                    source.SetScheduledEndTime(AudioSettings.dspTime + playDelay + source.clip.length * info.loopCount);
                }
            }

            state = StateId.Playing;
        }

        private bool PrepareOrPlay()
        {
            if (prepareOnly)
            {
                // Returning false makes Update stop this frame before the volume step.
                state = StateId.Prepare;
                return false;
            }
            else
            {
                Play();
                return true;
            }
        }

        public void StopFade(float duration)
        {
            // Repeated stop requests do not restart the fade, so the first call sets its duration.
            if (state == StateId.None || state == StateId.Stopping)
            {
                return;
            }

            volume.Start(duration, 0.0f);
            state = StateId.Stopping;
        }

        public void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
            if (subsource != null)
            {
                subsource.Stop();
            }
        }

        public void Pause()
        {
            if (state != StateId.Playing)
            {
                return;
            }

            state = StateId.Pause;
            source.Pause();
            if (subsource != null)
            {
                subsource.Pause();
            }
        }

        public void Resume()
        {
            // A prepared track starts playback here, which is how Prepare calls are later played.
            if (state == StateId.Prepare)
            {
                Play();
                return;
            }

            if (state != StateId.Pause)
            {
                return;
            }

            state = StateId.Playing;
            source.UnPause();
            if (subsource != null)
            {
                subsource.UnPause();
            }
        }

        public void Update(float deltaTime)
        {
            switch (state)
            {
                case StateId.None:
                case StateId.Prepare:
                case StateId.Pause:
                    return;

                case StateId.Load:
                    {
                        var clip = SoundManager.GetResourceFromCache(cueId);
                        if (clip == null)
                        {
                            // A cache miss loads the clip for this track alone, and Unload
                            // releases it later.
                            this.resource = ResourceManager.LoadSound(path + info.cueName);
                            state = StateId.Preparing;

                            // If the load completes at once, playback is set up in this same frame
                            // instead of waiting in Preparing.
                            if (!this.resource.IsReady())
                            {
                                return;
                            }

                            clip = this.resource.GetResource() as AudioClip;
                        }

                        SetupSource(clip);
                        if (!PrepareOrPlay())
                        {
                            return;
                        }
                    }
                    break;

                case StateId.Preparing:
                    {
                        if (!this.resource.IsReady())
                        {
                            return;
                        }

                        SetupSource(this.resource.GetResource() as AudioClip);
                        if (!PrepareOrPlay())
                        {
                            return;
                        }
                    }
                    break;

                case StateId.Playing:
                    // The source stopping, whether at clip end or at its scheduled end time, is
                    // what moves the track on.
                    if (source.isPlaying)
                    {
                        // このソースは再生中。
                    }
                    else if (subsource == null)
                    {
                        // このソースは再生確認済みなので、もうひとつのソースも再生してない限り再生を終了する。
                        state = StateId.Stopping;
                    }
                    else
                    {
                        if (info.HasLoopSection())
                        {
                            // ソースを入れ替える
                            AudioSource temp = source;
                            source = subsource;
                            subsource = temp;

                            // Example: a cue sectionLoopCount of 3 means three passes through the
                            // section. The counter reaches 1 and 2 on the first two swaps,
                            // scheduling more passes; on the third swap it equals 3, and the tail
                            // is scheduled instead.
                            if (info.sectionLoopCount == 0 || ++sectionLoopCount < info.sectionLoopCount)
                            {
                                // 次はループ区間内のサブソースを再生
                                double scheduledTime = AudioSettings.dspTime;
                                // The segment now playing sets the start time by its remaining
                                // length. Inside the section that is the section length minus the
                                // progress past loopStartTime; in the intro it is loopStartTime
                                // minus the position. Example: loopStartTime 2 and position 1.5
                                // give 0.5 seconds.
                                if (sectionLoopCount > 0)
                                {
                                    // ループ区間最後
                                    scheduledTime += info.GetLoopSectionLength() - (source.time - info.loopStartTime);
                                }
                                else
                                {
                                    // ループ区間手前から
                                    scheduledTime += info.loopStartTime - source.time;
                                }
                                subsource.time = info.loopStartTime;
                                subsource.PlayScheduled(scheduledTime);
                                subsource.SetScheduledEndTime(scheduledTime + info.GetLoopSectionLength());
                            }
                            else if (sectionLoopCount == info.sectionLoopCount)
                            {
                                // 次はループ区間終わりまで
                                double scheduledTime = AudioSettings.dspTime + info.GetLoopSectionLength() - (source.time - info.loopStartTime);
                                // The tail starts at loopEndTime and runs to the clip's end.
                                subsource.time = info.loopEndTime;
                                subsource.PlayScheduled(scheduledTime);
                                subsource.SetScheduledEndTime(scheduledTime + (source.clip.length - info.loopEndTime));
                            }
                            else if (info.loopCount == 0 || loopCount++ < info.loopCount)
                            {
                                // 次はループ区間終わり以降から
                                double scheduledTime = AudioSettings.dspTime + (source.clip.length - info.loopEndTime) - (source.time - info.loopEndTime);
                                // Restarts the intro from 0 for another pass. With a cue loopCount
                                // of 2, the post-increment allows one extra pass (1 < 2), and the
                                // next check (2 < 2) returns subsource. The track then reaches
                                // Stopping when the tail finishes.
                                subsource.time = 0;
                                subsource.PlayScheduled(scheduledTime);
                                subsource.SetScheduledEndTime(scheduledTime + info.loopStartTime);

                                // 一回目以降でループ区間に入っていればループ区間のスキップが起きなくなる
                                sectionLoopCount = -1;
                            }
                            else
                            {
                                // 再生終了
                                ReturnSource(ref subsource);
                            }
                        }
                    }
                    break;

                case StateId.Stopping:
                    // Covers natural end, a missing source and a finished fade-out. Unload sets
                    // None, so SoundManager.Update then removes the track.
                    if (source == null || !source.isPlaying || volume.GetValue() <= 0.0f)
                    {
                        // ソースが無効か、再生終了、もしくは音量が0になったら終了処理を行う。
                        Stop();
                        Unload();
                        SetNewId();
                        return;
                    }
                    break;
            }

            volume.Update(deltaTime);
            // Example: fade 1, cue volume 0.8 and bus final volume 0.5 give 0.4.
            float finalVolume = volume.GetValue() * info.volume * bus.finalVolume;
            float finalPitch = pitch * bus.finalPitch;
            float finalPan = pan;

            source.volume = finalVolume;
            source.pitch = finalPitch;
            source.panStereo = finalPan;
            if (subsource != null)
            {
                subsource.volume = finalVolume;
                subsource.pitch = finalPitch;
                subsource.panStereo = finalPan;
            }
        }

        public StateId GetState()
        {
            return state;
        }

        public int GetSoundId()
        {
            return soundId;
        }

        public void SetNewId()
        {
            // Example: slot 1 with generation 1 is 0x10001, and the next call makes it 0x20001.
            // After generation 0x7ff it wraps back to 1, so generation 0 never appears after
            // construction.
            int index = (soundId & ~IDBitMask) >> IDBitShift;
            if (++index == 0x800)
            {
                index = 1;
            }
            soundId = (index << IDBitShift) & IDBitCountMask | (soundId & IDBitMask);
        }

        public int GetCueId()
        {
            return cueId;
        }

        public SoundCueInfo GetCueInfo()
        {
            return info;
        }

        public void SetFadeTime(float duration)
        {
            volume.SetDuration(duration);
        }

        public void SetDelay(float delay)
        {
            playDelay = delay;
        }

        public void SetVolume(float duration, float volume)
        {
            this.volume.Start(duration, volume);
        }

        public void SetVolume(float duration, float volume, float pitch, float pan)
        {
            SetVolume(duration, volume);
            this.pitch = pitch;
            this.pan = pan;
        }

        public bool IsOldThan(SoundTrack track)
        {
            // A null argument counts as newer, so any track is older than none.
            return (track == null || startTime < track.startTime);
        }
    }
}
