using OpenTK;

using Engine;

namespace Engine
{
    // Manages the sound
    public class SoundMgr
    {
        /// <summary>
        /// No sound support yet; the constructor does nothing.
        /// </summary>
        public SoundMgr()
        {
        } // constructor
    } // SoundMgr
} // namespace
