/*
 * A node in a bus tree holding its own volume and pitch, a parent link and cached final values
 * that start at unity.
 */
namespace Briletro
{
    /// <summary>
    /// サウンドのバス。最終値は親バスの最終値を掛けたもの (SoundManager.Update で計算)
    /// </summary>
    public class SoundBus
    {
        public int id;
        public SoundBus parent;
        public float volume = 1.0f;
        public float pitch = 1.0f;
        public float finalVolume = 1.0f;
        public float finalPitch = 1.0f;

        public SoundBus(int id)
        {
            this.id = id;
        }
    }
}
