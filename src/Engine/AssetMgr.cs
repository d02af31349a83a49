using OpenTK;

using Engine;

namespace Engine
{
    // Manages assets
    public class AssetMgr
    {
        private string m_assetLoc;          // Relative path to asset storage
        private string m_artLoc;            // Relative path to art
        private string m_soundLoc;          // relative path to sounds
        private string m_playerData;        // relative path to player data

        public AssetMgr()
        {
            // Paths use backslash separators, and each sub-path is built by appending to the asset
            // root, so changing the root moves art, audio and player data together.
            m_assetLoc = "\\assets\\";
            m_artLoc = m_assetLoc + "art\\";
            m_soundLoc = m_assetLoc + "audio\\";
            m_playerData = m_assetLoc + "player\\";
        }

    } // AssetMgr
} // namespace
