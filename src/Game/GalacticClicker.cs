/*
 * Holds one game object that sets up the shared font definitions and passes every window, timing
 * and input callback to whichever mode is current. The constructor stores itself in a static slot
 * exposed through Instance, fills the Font fields, then enters the single mode it creates. After
 * that, m_currentMode is non-null, which every forwarding method relies on. Mode changes go
 * through switchMode, which ends the old mode before starting the new one.
 */
using System;
using OpenTK;
using OpenTK.Graphics;
using Engine;

namespace Game
{
    public class GalacticClicker
    {
        public ModeGaCL m_gaclMode;
        public ModeBase m_currentMode;
        /// <summary>
        /// This field is set once and never cleared, so a second construction throws even if the
        /// first object is no longer used.
        /// </summary>
        static GalacticClicker s_instance;
        public static GalacticClicker Instance { get { return s_instance; } }
        public FontDef m_PlainLargeText;

        public GalacticClicker()
        {
            if (s_instance != null)
                throw new Exception("More than one instance of Game.GalacticClicker");

            s_instance = this;

            // The font fields are filled before the first mode is entered, so anything read during
            // onEnter already sees them set.
            Font.m_LargeButtonText = new FontDef("Tahoma", 18, TextStyle.bold);
            Font.m_SmallButtonText = new FontDef("Tahoma", 12, TextStyle.regular);
            Font.m_LargeText = new FontDef("Impact", 22, TextStyle.regular);
            Font.m_MediumText = new FontDef("Tahoma", 16, TextStyle.bold);
            Font.m_SmallText = new FontDef("Tahoma", 11, TextStyle.regular);
            Font.m_TinyText = new FontDef("Tahoma", 9, TextStyle.regular);

            m_gaclMode = new ModeGaCL();
            this.switchMode(m_gaclMode);
        }

        internal void switchMode(ModeBase newMode)
        {
            // On the first call m_currentMode is still null, so only onEnter runs.
            if ( m_currentMode != null ) {
                m_currentMode.onExit();
            }

            // If onExit throws, the assignment is skipped and the old mode stays current.
            m_currentMode = newMode;
            m_currentMode.onEnter();
        }

        public void windowResize()
        {
            m_currentMode.windowResize();
        }

        public void update(float elapsed)
        {
            m_currentMode.update(elapsed);
        }

        public void creditAdWatch()
        {
            m_currentMode.creditAdWatch();
        }

        public void hudUpdate()
        {
            m_currentMode.hudUpdate();
        }

        public void keyEvent (keyEvent kev ) {
            m_currentMode.keyEvent(kev);
        }

        /// <summary>
        /// The coordinates and shift flag are passed through unchanged, and the Hold and Up
        /// handlers carry no shift flag.
        /// </summary>
        public void leftMouseButtonDown(int mx, int my, bool bShiftDown)
        {
            m_currentMode.leftMouseButtonDown(mx, my, bShiftDown);
        }

        public void leftMouseButtonHold(int mx, int my)
        {
            m_currentMode.leftMouseButtonHold(mx, my);
        }

        public void leftMouseButtonUp(int mx, int my)
        {
            m_currentMode.leftMouseButtonUp(mx, my);
        }

        public void rightMouseButtonDown(int mx, int my, bool bShiftDown)
        {
            m_currentMode.rightMouseButtonDown(mx, my, bShiftDown);
        }

        public void rightMouseButtonHold(int mx, int my)
        {
            m_currentMode.rightMouseButtonHold(mx, my);
        }

        public void rightMouseButtonUp(int mx, int my)
        {
            m_currentMode.rightMouseButtonUp(mx, my);
        }

        public void middleMouseButtonDown(int mx, int my, bool bShiftDown)
        {
            m_currentMode.middleMouseButtonDown(mx, my, bShiftDown);
        }

        public void middleMouseButtonHold(int mx, int my)
        {
            m_currentMode.middleMouseButtonHold(mx, my);
        }

        public void middleMouseButtonUp(int mx, int my)
        {
            m_currentMode.middleMouseButtonUp(mx, my);
        }

        /// <summary>
        /// The wheel delta is forwarded as given, with no scaling or sign change.
        /// </summary>
        public void mouseWheel(int wheelDelta)
        {
            m_currentMode.mouseWheel(wheelDelta);
        }

    }
}
