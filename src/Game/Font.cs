/*
 * Six shared font definitions, held as static fields. Each one stays null until it is assigned.
 */
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.ES20;
using Engine;
using Cluster;
using Engine.Sprites;

namespace Game
{
    public static class Font
    {
        public static FontDef m_LargeButtonText;
        public static FontDef m_SmallButtonText;
        public static FontDef m_LargeText;
        public static FontDef m_MediumText;
        public static FontDef m_SmallText;
        public static FontDef m_TinyText;
    }
}
