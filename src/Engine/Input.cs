using OpenTK;
using OpenTK.Input;

namespace Engine
{
    /// keyEvent
    /// Object for holding key action events.  Can hold three types of events: down, up, and press.
    /// keyCode is the OpenTK.Key designation for keys that can only be pressed once and may be held down.  
    /// Example keys are backspace, escape, delete, F1, F2, etc.
    /// keyChar is the char representation of the keyCode to represent the character in a dialog box or on the GUI
    /// shiftKey indicates the shift key was being held dow when the event occurred.  This information is included because
    ///     characters that use a shift key (such as "$") generate a letter event (such as "4")
    public class keyEvent
    {
        public keyEventEnum action;
        public int keyCode;
        public char keyChar;
        public bool shiftKey;


        public keyEvent(keyEventEnum _action, int _keyCode, char _keyChar, bool _shiftKey)
        {
            this.action = _action;
            this.keyCode = _keyCode;
            this.keyChar = _keyChar;
            this.shiftKey = _shiftKey;
        }

    } // keyEvent

    /// <summary>
    /// Buffers key, button and wheel state from platform events and replays it to the game once per
    /// fixed step in inputHandler.
    /// </summary>
    public class InputMgr
    {
        const int c_maxKeyCodes = 256;
        bool[] m_keyDown;

        bool m_mouseLeft;
        bool m_mouseRight;
        bool m_mouseMiddle;

        bool m_prevMouseLeft;
        bool m_prevMouseRight;
        bool m_prevMouseMiddle;

        bool m_mouseLeftUpDown;
        bool m_mouseRightUpDown;
        bool m_mouseMiddleUpDown;

        int m_mouseX;
        int m_mouseY;
        int m_mouseDeltaX;
        int m_mouseDeltaY;
        bool m_mouseCaptured;

        bool m_shiftDown;
        int m_wheelDelta;

        public InputMgr()
        {
            // keyboard objects
            m_keyDown = new bool[c_maxKeyCodes];

            // mouse objects
            m_mouseLeft = false;
            m_mouseRight = false;
            m_mouseMiddle = false;

            m_prevMouseLeft = false;
            m_prevMouseRight = false;
            m_prevMouseMiddle = false;

            m_mouseLeftUpDown = false;
            m_mouseRightUpDown = false;
            m_mouseMiddleUpDown = false;

            m_mouseX = 0;
            m_mouseY = 0;
            m_mouseDeltaX = 0;
            m_mouseDeltaY = 0;
            m_mouseCaptured = false;

            // scroll wheel
            m_wheelDelta = 0;
            m_shiftDown = false;

        } // constructor

        // Key code is a unique int for each keyboard key that does not require a modifier to generate
        public bool handleKeyDown(int keyCode)
        {
            // keyCode indexes a 256-entry array, so values outside 0..255 throw.
            m_keyDown[keyCode] = true;
            return handleKeyEvent(keyEventEnum.down, keyCode, '\0');

        } // keyDown

        // key char is an actual printed character that may, or may not require a modifier to generate
        // when a keyPress event occurs, the program should use the char in a text box (or similar), rather than 
        // the keyboard numbers.
        public bool handleKeyPress(char keyChar)
        {
            return handleKeyEvent(keyEventEnum.press, 0, keyChar);

        } // keyPress

        public bool handleKeyUp(int keyCode)
        {
            m_keyDown[keyCode] = false;
            return handleKeyEvent(keyEventEnum.up, keyCode, '\0');

        } // keyUp

        /// <summary>
        /// Down events go to the game only for editing and navigation keys, press events only when
        /// a character is present, up events never. Returns false when the key was handled here,
        /// true when it should be passed on.
        /// </summary>
        public bool handleKeyEvent(keyEventEnum action, int keyCode, char keyChar)
        {
            // handle the key event
            switch (action)
            {
                case keyEventEnum.down:
                    if (isKeyboardAction(keyCode, keyChar))
                    {
                        keyEvent ke = new keyEvent(action, keyCode, keyChar, isShiftDown());
                        Eng.m_game.keyEvent(ke);
                    }
                    break;

                case keyEventEnum.press:
                    if (isPrintable(keyCode, keyChar))
                    {
                        keyEvent ke = new keyEvent(action, keyCode, keyChar, isShiftDown());
                        Eng.m_game.keyEvent(ke);
                    }
                    break;

                case keyEventEnum.up:
                    break;
            }

            // determine if the key event should be consumed by handling it in another way
            if (isKeyboardAction(keyCode, keyChar) || isPrintable(keyCode, keyChar))
            {
                return false;
            }
            return true;

        } // handleKeyEvent

        public bool isKeyboardAction(int keyCode, char keyChar)
        {
            switch (keyCode)
            {
                case (int)Key.BackSpace:
                case (int)Key.Delete:
                case (int)Key.Enter:
                case (int)Key.Home:
                case (int)Key.End:
                case (int)Key.Left:
                case (int)Key.Right:
                case (int)Key.Tab:
                case (int)Key.Up:
                case (int)Key.Down:
                    return true;

                default:
                    return false;
            }
        } // isKeyboardAction

        public bool isPrintable(int keyCode, char keyChar)
        {
            return (keyChar != '\0');
        }

        public bool isShiftDown()
        {
            // Reads the tracked down-state of both shift keys, so it depends on key-down and
            // key-up events having been delivered for them.
            return m_keyDown[(int)Key.LShift] || m_keyDown[(int)Key.RShift];
        }

        public void handleMouseDown(mouseButtonEnum mbe, int x, int y)
        {
            m_mouseX = x;
            m_mouseY = y;
            // Shift state is captured at press time so the later down event reports the modifier
            // as it was when touched.
            m_shiftDown = isShiftDown();
            switch (mbe)
            {
                case mouseButtonEnum.left:
                    m_mouseLeft = true;
                    break;
                case mouseButtonEnum.middle:
                    m_mouseMiddle = true;
                    break;
                case mouseButtonEnum.right:
                    m_mouseRight = true;
                    break;
            } // switch

        } // handleMouseDown

        /// <summary>
        /// A press and release that both arrive between two fixed steps would otherwise be lost;
        /// the UpDown flag records it so the next step still sends a down followed by an up.
        /// </summary>
        public void handleMouseUp(mouseButtonEnum mbe, int x, int y)
        {
            m_mouseX = x;
            m_mouseY = y;
            switch (mbe)
            {
                case mouseButtonEnum.left:
                    if (m_mouseLeft && !m_prevMouseLeft)
                    {
                        m_mouseLeftUpDown = true;
                    }
                    m_mouseLeft = false;
                    break;
                case mouseButtonEnum.middle:
                    if (m_mouseMiddle && !m_prevMouseMiddle)
                    {
                        m_mouseMiddleUpDown = true;
                    }
                    m_mouseMiddle = false;
                    break;
                case mouseButtonEnum.right:
                    if (m_mouseRight && !m_prevMouseRight)
                    {
                        m_mouseRightUpDown = true;
                    }
                    m_mouseRight = false;
                    break;
            } // switch
        } // handleMouseUp

        public void handleMouseMove(int x, int y)
        {
            m_mouseX = x;
            m_mouseY = y;
        }

        public void inputHandler(float elapsed)
        {
            // left mouse button
            if (m_mouseLeftUpDown)
            {
                Eng.m_game.leftMouseButtonDown(m_mouseX, m_mouseY, m_shiftDown);
                Eng.m_game.leftMouseButtonUp(m_mouseX, m_mouseY);
                m_mouseLeftUpDown = false;
            }
            else
            {
                // Down is sent on the first step the button is held, hold on every later step, and
                // up on the first step after release.
                if (m_mouseLeft)
                {
                    if (!m_prevMouseLeft)
                    {
                        Eng.m_game.leftMouseButtonDown(m_mouseX, m_mouseY, m_shiftDown);
                    }
                    else
                    {
                        Eng.m_game.leftMouseButtonHold(m_mouseX, m_mouseY);
                    }
                }
                else
                {
                    if (m_prevMouseLeft)
                    {
                        Eng.m_game.leftMouseButtonUp(m_mouseX, m_mouseY);
                    }
                }
                m_prevMouseLeft = m_mouseLeft;
            }

            // Right mouse button
            if (m_mouseRightUpDown)
            {
                Eng.m_game.rightMouseButtonDown(m_mouseX, m_mouseY, m_shiftDown);
                Eng.m_game.rightMouseButtonUp(m_mouseX, m_mouseY);
                m_mouseRightUpDown = false;
            }
            else
            {
                if (m_mouseRight)
                {
                    if (!m_prevMouseRight)
                    {
                        Eng.m_game.rightMouseButtonDown(m_mouseX, m_mouseY, m_shiftDown);
                    }
                    else
                    {
                        Eng.m_game.rightMouseButtonHold(m_mouseX, m_mouseY);
                    }
                }
                else
                {
                    if (m_prevMouseRight)
                    {
                        Eng.m_game.rightMouseButtonUp(m_mouseX, m_mouseY);
                    }
                }
                m_prevMouseRight = m_mouseRight;
            }

            // Middle mouse button
            if (m_mouseMiddleUpDown)
            {
                Eng.m_game.middleMouseButtonDown(m_mouseX, m_mouseY, m_shiftDown);
                Eng.m_game.middleMouseButtonUp(m_mouseX, m_mouseY);
                m_mouseMiddleUpDown = false;
            }
            else
            {
                if (m_mouseMiddle)
                {
                    if (!m_prevMouseMiddle)
                    {
                        Eng.m_game.middleMouseButtonDown(m_mouseX, m_mouseY, m_shiftDown);
                    }
                    else
                    {
                        Eng.m_game.middleMouseButtonHold(m_mouseX, m_mouseY);
                    }
                }
                else
                {
                    if (m_prevMouseMiddle)
                    {
                        Eng.m_game.middleMouseButtonUp(m_mouseX, m_mouseY);
                    }
                }
                m_prevMouseMiddle = m_mouseMiddle;
            }

            // scroll wheel
            if (m_wheelDelta != 0)
            {
                Eng.m_game.mouseWheel(m_wheelDelta);
                m_wheelDelta = 0;
            }

        } // inputHandler

        public void handleWheel(int delta)
        {
            m_wheelDelta += delta;
        } // handleWheel

    } // InputMgr
} // namespace
