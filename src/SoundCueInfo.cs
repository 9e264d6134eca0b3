/*
 * A plain record of one cue's playback settings, with two helpers that read the loop section from
 * its start and end times.
 */
namespace Briletro
{
    /// <summary>
    /// キューシートの 1 キュー分の再生情報。既定値はループ区間なし・1 回再生・音量とピッチ等倍
    /// </summary>
    public class SoundCueInfo
    {
        public int cueId;
        public string cueName;
        public int bankId;
        public int categoryId;
        public float volume = 1.0f;
        public float pitch = 1.0f;
        public float pan;
        public int polyphony;
        public int priority;
        public SoundCueControlType type;
        // 0 は無限ループ
        public int loopCount = 1;
        // ループ区間 (秒)
        public float loopStartTime;
        public float loopEndTime;
        public int sectionLoopCount;

        public bool HasLoopSection()
        {
            // Equal or reversed times mean no section: 2.0 to 5.0 is a section, and 5.0 to 5.0 is
            // not.
            return loopEndTime > loopStartTime;
        }

        public float GetLoopSectionLength()
        {
            // Negative when end comes before start, so check HasLoopSection first; 2.0 to 5.0
            // gives 3.0.
            return loopEndTime - loopStartTime;
        }
    }
}
