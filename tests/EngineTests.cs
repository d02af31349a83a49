using System;
using System.Collections.Generic;
using System.Reflection;
using Engine;
using Game;
using OpenTK.Graphics.ES30;
using OpenTK.Input;
using Xunit;

namespace Cluster.Tests
{
    /// <summary>
    /// A screen that draws a group of controls and whatever the test asks, passes presses to the
    /// group as ModeGaCL does, and records every input event that reaches it.
    /// </summary>
    public class PanelMode : ModeBase
    {
        public CntlGroup m_group = new CntlGroup();
        public Action m_draw;
        public List<string> m_events = new List<string>();

        public override void hudUpdate()
        {
            m_group.render();
            if (m_draw != null) m_draw();
        }
        public override void keyEvent(keyEvent kev) { m_events.Add(kev.action + " " + (Key)kev.keyCode + " " + kev.keyChar); }
        public override void leftMouseButtonDown(int mx, int my, bool bShiftDown) { m_events.Add("left down " + mx + " " + my); m_group.leftMouseButtonDown(mx, my, bShiftDown); }
        public override void leftMouseButtonHold(int mx, int my) { m_events.Add("left hold"); m_group.leftMouseButtonHold(mx, my); }
        public override void leftMouseButtonUp(int mx, int my) { m_events.Add("left up " + mx + " " + my); m_group.leftMouseButtonUp(mx, my); }
        public override void rightMouseButtonDown(int mx, int my, bool bShiftDown) { m_events.Add("right down"); }
        public override void rightMouseButtonUp(int mx, int my) { m_events.Add("right up"); }
        public override void middleMouseButtonDown(int mx, int my, bool bShiftDown) { m_events.Add("middle down"); }
        public override void middleMouseButtonUp(int mx, int my) { m_events.Add("middle up"); }
        public override void mouseWheel(int wheelDelta) { m_events.Add("wheel " + wheelDelta); }
    }

    /// <summary>
    /// What the engine offers that the game does not use, and the engine rules the game rests on.
    /// </summary>
    public class EngineTests
    {

        [Fact]
        public void CubesBackdropsAndTexturePanesRender()
        {
            Play.Fresh();
            Play.Use(new PanelMode());
            int x = Eng.m_viewportWidth / 2;
            int y = Eng.m_viewportHeight / 2;
            try
            {
                Assert.False(Play.Shot().bright(x, y));
                foreach (string texture in new[] { null, "gacl/images/objects/moon.png" })
                {
                    Cube cube = Play.Run(() => new Cube(Col4.White, texture) { m_scale = 150 });
                    Play.Run(() => Eng.m_renderMgr.addObject(cube));
                    Assert.True(Play.Shot().bright(x, y), "cube textured with " + texture);
                    Play.Run(() => Eng.m_renderMgr.removeObject(cube));
                }

                Play.Run(() => Eng.m_renderMgr.setBackdrop(new BackSkyBox("gacl/images/objects/galaxy.png", false)));
                Assert.True(Play.Shot().bright(2, 2));
                Play.Run(() => Eng.m_renderMgr.clearBackdrop());
                Assert.False(Play.Shot().bright(2, 2));

                byte[] centre = Play.Run(() =>
                {
                    RenderPane pane = new RenderPane(RenderPane.paneType.texture, new Rect(0, 0, 64, 64));
                    pane.addObject(new Cube(Col4.White, null) { m_scale = 150 });
                    pane.render();
                    byte[] rgba = new byte[4];
                    GL.BindFramebuffer(FramebufferTarget.Framebuffer, pane.m_frameBuffer);
                    GL.ReadPixels(32, 32, 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, rgba);
                    GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
                    return rgba;
                });
                Assert.True(centre[0] > 150 && centre[1] > 150 && centre[2] > 150);
            }
            finally
            {
                Play.Run(() => Eng.m_renderMgr.clear());
            }
        }

        [Fact]
        public void ListAndTabControlsDrawAndTakeTaps()
        {
            Play.Fresh();
            PanelMode panel = new PanelMode();
            List<string> pressed = new List<string>();
            List<string> items = new List<string> { "alpha", "beta", "gamma" };
            CntlList list = Play.Run(() => new CntlList(items, (l, x) => pressed.Add(l.getSelected()), 40, 400, 200, 150, 0,
                Font.m_SmallText, Col4.White, Col4.Gray, Col4.Black, Col4.Null, Col4.White));
            CntlTabs tabs = Play.Run(() => new CntlTabs(new List<string> { "One", "Two" }, t => pressed.Add("tab"), new Rect(40, 100, 300, 200),
                Col4.White, Col4.Black, Font.m_SmallText));
            panel.m_group.addControl(list);
            panel.m_group.addControl(tabs);
            Play.Use(panel);

            Screen s = Play.Shot();
            Assert.True(s.countBright(new Rect(40, 100, 300, 30)) > 100, "tab strip");
            Assert.True(s.countBright(new Rect(40, 400, 200, 150)) > 100, "list frame and items");
            Play.Tap(250, 110);
            int line = Font.m_SmallText.fontHeight + 4;
            Play.Tap(60, 402 + line + line / 2);
            Assert.Equal(new[] { "tab", "beta" }, pressed);
        }

        [Fact]
        public void InputReachesTheGameFromKeysButtonsAndWheel()
        {
            Play.Fresh();
            PanelMode panel = new PanelMode();
            Play.Use(panel);
            Play.Run(() =>
            {
                Eng.m_inputMgr.handleKeyDown((int)Key.Tab);
                Eng.m_inputMgr.handleKeyDown((int)Key.A);
                Eng.m_inputMgr.handleKeyPress('a');
                Eng.m_inputMgr.handleMouseDown(mouseButtonEnum.right, 5, 5);
                Eng.m_inputMgr.handleMouseDown(mouseButtonEnum.middle, 5, 5);
                Eng.m_inputMgr.handleWheel(3);
            });
            Play.Frames(4);
            Play.Run(() =>
            {
                Eng.m_inputMgr.handleMouseUp(mouseButtonEnum.right, 5, 5);
                Eng.m_inputMgr.handleMouseUp(mouseButtonEnum.middle, 5, 5);
            });
            Play.Frames(4);
            Assert.Equal(new[] { "down Tab \0", "press Unknown a", "right down", "middle down", "wheel 3", "right up", "middle up" }, panel.m_events);
        }

        [Fact]
        public void InputReplaysAPressAndReleaseBetweenTwoSteps()
        {
            Play.Fresh();
            PanelMode panel = new PanelMode();
            Play.Use(panel);
            Play.Run(() =>
            {
                InputMgr input = new InputMgr();
                input.handleMouseDown(mouseButtonEnum.left, 5, 6);
                input.handleMouseUp(mouseButtonEnum.left, 7, 8);
                input.inputHandler(0.033f);
                input.inputHandler(0.033f);
                // a press held over steps
                input.handleMouseDown(mouseButtonEnum.left, 1, 2);
                input.inputHandler(0.033f);
                input.handleMouseMove(3, 4);
                input.inputHandler(0.033f);
                input.handleMouseUp(mouseButtonEnum.left, 3, 4);
                input.inputHandler(0.033f);
            });
            Assert.Equal(new[] { "left down 7 8", "left up 7 8", "left down 1 2", "left hold", "left up 3 4" }, panel.m_events);
        }

        class TabStop : Cntl
        {
            public List<string> m_keys = new List<string>();
            public override bool tabSelect() { return true; }
            public override bool applyKeyEvent(keyEvent kev) { m_keys.Add(kev.keyChar.ToString()); return true; }
        }

        [Fact]
        public void GroupMovesTabFocusAndDropsPopUps()
        {
            CntlGroup group = new CntlGroup();
            CntlButton button = new CntlButton(b => { }, 0, 0, 10, 10, Col4.White, Col4.White, Col4.White);
            TabStop first = new TabStop();
            TabStop second = new TabStop();
            group.addControl(button);
            group.addControl(first);
            group.addControl(second);
            keyEvent tab = new keyEvent(keyEventEnum.down, (int)Key.Tab, '\0', false);
            group.applyKeyEvent(tab);
            Assert.True(first.m_selected);
            group.applyKeyEvent(tab);
            Assert.Equal(new[] { false, true }, new[] { first.m_selected, second.m_selected });
            group.applyKeyEvent(tab);
            Assert.True(first.m_selected);
            group.applyKeyEvent(new keyEvent(keyEventEnum.press, 0, 'q', false));
            Assert.Equal(new[] { "q" }, first.m_keys);
            group.selectControl(second);
            group.applyKeyEvent(new keyEvent(keyEventEnum.press, 0, 'w', false));
            Assert.Equal(new[] { false, true }, new[] { first.m_selected, second.m_selected });
            Assert.Equal(new[] { "w" }, second.m_keys);

            CntlButton popUp = new CntlButton(b => { }, 20, 0, 10, 10, Col4.White, Col4.White, Col4.White) { m_popUp = true };
            group.addControl(popUp);
            Assert.Same(popUp, group.leftMouseButtonDown(25, 5, false));
            group.leftMouseButtonUp(25, 5);
            Assert.Contains(popUp, Play.Controls(group));
            group.leftMouseButtonDown(5, 5, false);
            Assert.DoesNotContain(popUp, Play.Controls(group));
        }

        [Fact]
        public void GroupForgetsAPressedControlOnceReleased()
        {
            // a button of a page was pressed, then the page hidden: a press there misses it
            int presses = 0;
            CntlGroup outer = new CntlGroup();
            CntlGroup pages = new CntlGroup();
            CntlGroup page = new CntlGroup();
            page.addControl(new CntlButton(b => presses++, 0, 0, 10, 10, Col4.White, Col4.White, Col4.White));
            pages.addControl(page);
            outer.addControl(pages);
            Assert.NotNull(outer.leftMouseButtonDown(5, 5, false));
            outer.leftMouseButtonUp(5, 5);
            page.m_visible = false;
            Assert.Null(outer.leftMouseButtonDown(5, 5, false));
            outer.leftMouseButtonUp(5, 5);
            Assert.Equal(1, presses);
        }

        [Fact]
        public void ListScrollsAndPages()
        {
            Play.Fresh();
            List<string> items = new List<string>();
            for (int i = 0; i < 20; i++) items.Add("item " + i);
            int line = Font.m_SmallText.fontHeight + 4;
            int h = line * 6;
            CntlList list = Play.Run(() => new CntlList(items, null, 0, 0, 200, h, 0, Font.m_SmallText, Col4.White, Col4.Gray, Col4.Black, Col4.Null, Col4.Null));
            Func<string> top = () => { list.leftMouseButtonDown(5, line / 2, false); return list.getSelected(); };
            int bar = 200 - 10;
            Action down = () => list.leftMouseButtonDown(bar, h - 6, false);
            Action up = () => list.leftMouseButtonDown(bar, 6, false);
            Action pageDown = () => list.leftMouseButtonDown(bar, h - 16, false);
            Action pageUp = () => list.leftMouseButtonDown(bar, 16, false);

            Assert.Equal("item 0", top());
            down();
            Assert.Equal("item 1", top());
            up();
            up();
            Assert.Equal("item 0", top());
            pageDown();
            Assert.Equal("item 5", top());
            pageDown();
            pageDown();
            Assert.Equal("item 14", top());
            pageUp();
            Assert.Equal("item 9", top());
            down();
            down();
            down();
            down();
            down();
            down();
            Assert.Equal("item 14", top());
        }

        [Fact]
        public void HudClosesShapesAndPlacesFramesAndCentredSubTextures()
        {
            Play.Fresh();
            PanelMode panel = new PanelMode();
            panel.m_draw = () =>
            {
                Eng.m_renderMgr.m_hud.immFillCircle(100, 100, 40, 6, Col4.White);
                Eng.m_renderMgr.m_hud.immDrawCircle(300, 100, 40, Col4.White, 6, 8);
                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { 100, 200 }, { 160, 200 }, { 160, 260 }, { 100, 260 } }, Col4.White);
                Eng.m_renderMgr.m_hud.renderColorList();
                Eng.m_renderMgr.m_hud.immDrawThickRect(new Rect(400, 200, 60, 60), Col4.White, 3);
                Texture moon = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/moon.png");
                Eng.m_renderMgr.m_hud.immDrawSubTexture(anchorEnum.center, 100, 400, 40, 40, moon, moon.m_width, moon.m_height, 0, 0, moon.m_width, moon.m_height, Col4.White);
            };
            Play.Use(panel);
            Screen s = Play.Shot();
            // the last triangle of the fan and the last segment of the ring join the first
            Assert.True(s.bright(100 + 17, 100 - 10) && s.bright(100 + 17, 100 + 10), "fill circle");
            Assert.True(s.bright(300 + 39, 100 - 8) && s.bright(300 + 39, 100 + 8), "ring");
            Assert.False(s.bright(300, 100), "ring's hole");
            Assert.True(s.bright(110, 250) && s.bright(150, 210), "polygon");
            // the frame's band lies outside the rect on every side
            Assert.True(s.bright(398, 230) && s.bright(461, 230) && s.bright(430, 198) && s.bright(430, 261), "thick frame");
            Assert.False(s.bright(457, 230) || s.bright(430, 257), "thick frame's inside");
            Assert.True(s.bright(100, 385) && s.bright(100, 415), "centred sub-texture");
            Assert.False(s.bright(100, 425), "below the centred sub-texture");
        }
    }
}
