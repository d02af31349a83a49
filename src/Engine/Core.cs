/*
 * Runs the engine's single core. The constructor publishes the render, input and sound managers
 * and the corpus through Eng's static fields before it creates the game. The host then calls
 * update with elapsed wall-clock time and calls render. update banks elapsed time and spends it in
 * fixed 0.033 s steps, and each step gathers input before it advances the game.
 */
using System;

namespace Engine
{
    public class Core
    {
        private static Core s_instance;

        private RenderMgr m_renderMgr;
        private InputMgr m_inputMgr;
        private SoundMgr m_soundMgr;
        private Corpus m_corpus;

        public Game.GalacticClicker m_galCl;

        float m_elapsedBuffer;
        float m_maxElapsedTime;
        float m_gameTime;
        float m_fixedUpdateTime;

        int m_update;
        int m_numUpdatesToRecord;
        float[] m_timeDelta;
        public float m_avgElapsed;

        public static Core Instance
        {
            get { return s_instance; }
        }

        public Core(int viewPortWidth, int viewPortHeight, int bannerHeight)
        {
            if (s_instance != null)
            {
                // Every constructor call assigns Eng's shared managers, so a second instance
                // throws instead of replacing them.
                throw new Exception("More than one instance of Eng.Core");
            }
            s_instance = this;

            // contain our world in the view port
            Eng.m_viewportWidth = viewPortWidth;
            Eng.m_viewportHeight = viewPortHeight;
            Eng.m_bannerHeight = bannerHeight;

            // create managers
            m_renderMgr = new RenderMgr();
            m_inputMgr = new InputMgr();
            m_soundMgr = new SoundMgr();
            m_corpus = new Corpus();

            // assign managers to static objects
            Eng.m_renderMgr = m_renderMgr;
            Eng.m_inputMgr = m_inputMgr;
            Eng.m_soundMgr = m_soundMgr;
            Eng.m_corpus = m_corpus;

            // create game objects
            m_galCl = new Game.GalacticClicker();

            // assign game objects to static objects
            Eng.m_game = m_galCl;

            // initialize time management
            m_elapsedBuffer = 0.0f;
            // Caps the banked time at 0.5 s, so one update runs at most 15 fixed steps (0.5 /
            // 0.033 ≈ 15.2); a value of 0 turns the cap off.
            m_maxElapsedTime = 0.500f;  // targeting 2 fps
            m_fixedUpdateTime = 0.033f;

            m_update = 0;
            m_numUpdatesToRecord = 100;
            m_timeDelta = new float[m_numUpdatesToRecord];

        } // constructor


        public void update(double systemElapsed)
        {
            float elapsed = (float)systemElapsed;

            // Moving average that weights the newest frame by 1/30; it starts at 0 and climbs
            // toward the real frame time over the first frames.
            m_avgElapsed = (m_avgElapsed * 29.0f + elapsed) / 30.0f;

            m_elapsedBuffer += elapsed;
            if (m_maxElapsedTime > 0.0f)
            {
                if (m_elapsedBuffer > m_maxElapsedTime)
                {
                    m_elapsedBuffer = m_maxElapsedTime;
                }
            }

            // DEBUG display frame time
            m_timeDelta[m_update % m_numUpdatesToRecord] = elapsed;
            m_update++;
            /// END DEBUG

            while (m_elapsedBuffer >= m_fixedUpdateTime)
            {
                // For example, with 0.05 s banked, one 0.033 s step runs and 0.017 s carries into
                // the next call; frames shorter than 0.033 s can run no step at all.
                elapsed = m_fixedUpdateTime;
                m_elapsedBuffer -= m_fixedUpdateTime;
                m_gameTime += elapsed;

                // gather inputs
                m_inputMgr.inputHandler(elapsed);

                // run game
                m_galCl.update(elapsed);
            } // elapsed loop

        } // update

        public void render()
        {
            m_renderMgr.render();

        } // render


        public void windowResize(int nw, int nh, int bannerHeight)
        {
            Eng.m_viewportWidth = nw;
            Eng.m_viewportHeight = nh;
            Eng.m_bannerHeight = bannerHeight;

            // Eng's viewport fields are set first, so the render manager and the game see the new
            // size when they are notified.
            m_renderMgr.windowResize();
            m_galCl.windowResize();

        } // windowResize

        public void creditAdWatch()
        {
            Eng.m_game.creditAdWatch();

        } // creditAdWatch
    } // Core
} // namespace
