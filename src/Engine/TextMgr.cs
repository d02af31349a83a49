using System.Collections.Generic;
using Engine.Sprites;

namespace Engine
{
    /// <summary>
    /// A font by name, size in points and style. Its glyph sheet is made at the size times the
    /// density given to Platform.OpSys.SetFontScale, and equal definitions share one sheet.
    /// </summary>
    public class FontDef
    {
        static Dictionary<string, SpriteFont> s_sheets = new Dictionary<string, SpriteFont>();

        public SpriteFont font;

        public int fontHeight { get { return font.fontHeight; } }

        public FontDef(string name, float size, TextStyle style)
        {
            float pixelSize = size * Platform.OpSys.m_fontScale;
            string key = name + "/" + pixelSize + "/" + style;
            if (!s_sheets.TryGetValue(key, out font))
            {
                font = new SpriteFont(name, pixelSize, style);
                s_sheets[key] = font;
            }
        }
    } // FontDef

    /// <summary>
    /// Draws text through the HUD's texture path; y is the top of the line.
    /// </summary>
    public class TextMgr
    {
        public int m_hudWidth;
        public int m_hudHeight;

        public void drawText(TextAlign ta, float x, float y, FontDef fontDef, Col4 col, string text)
        {
            if (text == null)
            {
                return;
            }
            SpriteFont font = fontDef.font;
            if (ta == TextAlign.center)
            {
                x -= font.measure(text) / 2;
            }
            else if (ta == TextAlign.right)
            {
                x -= font.measure(text);
            }
            Hud hud = Eng.m_renderMgr.m_hud;
            hud.startTextureDraw();
            foreach (char c in text)
            {
                x += font.addGlyph(hud, c, x, y);
            }
            hud.renderTextureList(font.m_texture, col);
        }
    } // TextMgr
} // namespace
