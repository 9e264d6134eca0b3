/*
 * Cache entry linking a cue ID and bank ID to the sound resource loaded for it.
 */
namespace Briletro
{
    public class SoundResource
    {
        public int cueId;
        public IResource resource;
        public int bankId;
    }
}
