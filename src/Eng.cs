using Cluster;
using OpenTK.Platform;
using OpenTK.Platform.Android;

/// <summary>
/// Global access to the engine's managers, the game and the screen size; the fields start null or
/// zero until something assigns them.
/// </summary>
public static class Eng
{
    /* Render Manager */
    public static Engine.RenderMgr m_renderMgr;

    /* Input Manager */
    public static Engine.InputMgr m_inputMgr;

    /* Sound Manager */
    public static Engine.SoundMgr m_soundMgr;

    /* Corpus */
    public static Engine.Corpus m_corpus;

    /* Game */
    public static Game.GalacticClicker m_game;

    /* Viewport width */
    public static int m_viewportWidth;

    /* Viewport height */
    public static int m_viewportHeight;

    /* Height of the ad banner */
    public static int m_bannerHeight;
}
