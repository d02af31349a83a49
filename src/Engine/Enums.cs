/*
 * Holds the engine's shared enums and the render plugin interface, which receives a RenderPane to
 * draw into. Most enum values are explicit small integers.
 */
namespace Engine
{
    public interface IRenderPlugin
    {
        void renderPlugin(RenderPane rp);
    }

    public enum TextAlign
    {
        left = 0,
        right = 1,
        center = 2,
    }

    public enum TextStyle
    {
        regular = 0,
        bold = 1,
        italic = 2,
    }

    public enum anchorEnum
    {
        topLeft = 0,
        topRight = 1,
        bottomLeft = 2,
        bottomRight = 3,
        center = 4,
        topCenter = 5,
    }

    public enum hudDrawEnum
    {
        triangle = 0,
        lineStrip = 1,
    }

    /// <summary>
    /// Key codes as InputMgr passes them on, the OpenTK.Input.Key values.
    /// </summary>
    public enum keyCodes
    {
        /// <summary>
        /// Set to the matching OpenTK key value, so a cast between the two enums keeps the key.
        /// </summary>
        Tab = OpenTK.Input.Key.Tab,
    }

    public enum keyEventEnum
    {
        down = 0,
        press = 1,
        up = 2,
    }

    public enum mouseButtonEnum
    {
        left = 0,
        middle = 1,
        right = 2,
    }
}
