// Stand-in for Android's View and touch events (Android cannot be had here): only the members
// the project calls. MotionEventActions keep Android's values. Post queues work for the view's
// thread, which the game view runs before each frame, as Android's looper does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Mask = 0xff,
    }

    public class MotionEvent
    {
        public MotionEventActions Action { get; private set; }
        float m_x;
        float m_y;

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, m_x = x, m_y = y };
        }

        public float GetX() { return m_x; }
        public float GetY() { return m_y; }
    }

    public class View
    {
        public class TouchEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public MotionEvent Event { get; }

            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }
        }

        public event EventHandler<TouchEventArgs> Touch;
        public Context Context { get; }
        public Resources Resources { get { return Context.Resources; } }
        readonly Queue<Action> m_posted = new Queue<Action>();

        public View(Context context)
        {
            Context = context;
        }

        public bool DispatchTouchEvent(MotionEvent e)
        {
            EventHandler<TouchEventArgs> touch = Touch;
            if (touch == null)
            {
                return false;
            }
            TouchEventArgs args = new TouchEventArgs(true, e);
            touch(this, args);
            return args.Handled;
        }

        public bool Post(Action action)
        {
            lock (m_posted)
            {
                m_posted.Enqueue(action);
            }
            return true;
        }

        // runs the work posted before this call
        protected void RunPosted()
        {
            Action[] actions;
            lock (m_posted)
            {
                actions = m_posted.ToArray();
                m_posted.Clear();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
