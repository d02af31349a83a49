using System;
using System.Drawing;
using System.Drawing.Text;

namespace Engine.Sprites
{
    /// <summary>
    /// Glyph sheet: the printable ASCII characters of one font rasterised once into a texture,
    /// one cell per character, with each character's advance.
    /// </summary>
    public class SpriteFont
    {
        const char c_first = ' ';
        const char c_last = '~';
        const int c_columns = 16;

        public Texture m_texture;
        public int fontHeight;          // line height in pixels
        int m_cellWidth;
        int m_rowHeight;
        int m_pad;                      // room around each cell for overhanging glyphs
        float[] m_advance;

        public SpriteFont(string name, float pixelSize, TextStyle style)
        {
            FontStyle fs = style == TextStyle.bold ? FontStyle.Bold : style == TextStyle.italic ? FontStyle.Italic : FontStyle.Regular;
            int count = c_last - c_first + 1;
            m_advance = new float[count];
            // Mono falls back to the default family when the named one is missing
            using (Font font = new Font(name, pixelSize, fs, GraphicsUnit.Pixel))
            using (StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                fontHeight = (int)Math.Ceiling(font.GetHeight());
                float maxAdvance = 0;
                using (Bitmap one = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(one))
                {
                    for (int i = 0; i < count; i++)
                    {
                        m_advance[i] = g.MeasureString(((char)(c_first + i)).ToString(), font, PointF.Empty, format).Width;
                        maxAdvance = Math.Max(maxAdvance, m_advance[i]);
                    }
                }
                m_pad = fontHeight / 4;
                m_cellWidth = (int)Math.Ceiling(maxAdvance) + m_pad * 2;
                m_rowHeight = fontHeight + m_pad;
                int rows = (count + c_columns - 1) / c_columns;
                using (Bitmap sheet = new Bitmap(m_cellWidth * c_columns, m_rowHeight * rows))
                {
                    using (Graphics g = Graphics.FromImage(sheet))
                    {
                        g.Clear(Color.Transparent);
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        for (int i = 0; i < count; i++)
                        {
                            g.DrawString(((char)(c_first + i)).ToString(), font, Brushes.White, (i % c_columns) * m_cellWidth + m_pad, (i / c_columns) * m_rowHeight, format);
                        }
                    }
                    m_texture = new Texture(sheet);
                }
            }
        }

        static int index(char c)
        {
            return (c < c_first || c > c_last) ? '?' - c_first : c - c_first;
        }

        public float measure(string text)
        {
            float w = 0;
            foreach (char c in text)
            {
                w += m_advance[index(c)];
            }
            return w;
        }

        /// <summary>
        /// Adds the quad of character c with its pen position at x and the top of the line at y,
        /// and returns its advance.
        /// </summary>
        public float addGlyph(Hud hud, char c, float x, float y)
        {
            int i = index(c);
            int tax = (i % c_columns) * m_cellWidth;
            int tay = (i / c_columns) * m_rowHeight;
            hud.addSubTexture(anchorEnum.topLeft, (int)Math.Round(x) - m_pad, (int)Math.Round(y), m_cellWidth, fontHeight, m_texture,
                m_texture.m_width, m_texture.m_height, tax, tay, tax + m_cellWidth, tay + fontHeight);
            return m_advance[i];
        }
    } // SpriteFont
} // namespace
