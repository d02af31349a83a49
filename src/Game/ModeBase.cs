/*
 * Provides an empty base for game modes: every hook, from enter and exit through resize, per-frame
 * update, HUD update, keys, mouse buttons and wheel, is an empty virtual. A derived mode overrides
 * only the events it needs, and the rest do nothing. Mouse handlers come in down, hold and up sets
 * for each button.
 */
namespace Game
{
    public class ModeBase
    {
        public virtual void onEnter() {}
        public virtual void onExit() {}
        public virtual void windowResize() {}
        public virtual void update(float elapsed) {}
        public virtual void creditAdWatch() { }
        public virtual void hudUpdate() {}
        public virtual void keyEvent(Engine.keyEvent kev) {}
        public virtual void leftMouseButtonDown(int mx, int my, bool bShiftDown) {}
        public virtual void leftMouseButtonHold(int mx, int my) {}
        public virtual void leftMouseButtonUp(int mx, int my) {}
        public virtual void rightMouseButtonDown(int mx, int my, bool bShiftDown) {}
        public virtual void rightMouseButtonHold(int mx, int my) {}
        public virtual void rightMouseButtonUp(int mx, int my) {}
        public virtual void middleMouseButtonDown(int mx, int my, bool bShiftDown) {}
        public virtual void middleMouseButtonHold(int mx, int my) {}
        public virtual void middleMouseButtonUp(int mx, int my) {}
        public virtual void mouseWheel(int wheelDelta) {}
    }
}
