/*
 * Turns images into GL textures. TextureMgr opens an image asset by path and decodes it to a
 * bitmap. Texture then copies the pixels out, puts them in the byte order GL expects and uploads
 * them. Every GL call here needs the game's GL context current on the calling thread.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using OpenTK.Graphics.ES30;

namespace Engine
{
    /// <summary>
    /// A GL texture made from a bitmap, uploaded as RGBA with linear filtering.
    /// </summary>
    public class Texture
    {
        public int m_id;
        public int m_width;
        public int m_height;
        public bool m_loaded;

        public Texture(Bitmap bmp)
        {
            m_width = bmp.Width;
            m_height = bmp.Height;
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, m_width, m_height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[m_width * m_height * 4];
            // The pixels are copied into a managed array so the lock can end before the upload.
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            bmp.UnlockBits(data);
            // The bitmap holds BGRA bytes, GL ES takes RGBA
            for (int i = 0; i < pixels.Length; i += 4)
            {
                // Swaps the first and third byte of each pixel; green and alpha stay in place.
                byte b = pixels[i];
                pixels[i] = pixels[i + 2];
                pixels[i + 2] = b;
            }

            m_id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, m_id);
            GL.TexImage2D(TextureTarget2d.Texture2D, 0, TextureComponentCount.Rgba, m_width, m_height, 0, OpenTK.Graphics.ES30.PixelFormat.Rgba, PixelType.UnsignedByte, pixels);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            // Leaves no texture bound, so later texture calls cannot change this one by accident.
            GL.BindTexture(TextureTarget.Texture2D, 0);
            m_loaded = true;
        }
    } // Texture

    /// <summary>
    /// Loads each PNG of the assets once and hands the same texture to every later caller.
    /// </summary>
    public class TextureMgr
    {
        Dictionary<string, Texture> m_textures;

        public TextureMgr()
        {
            m_textures = new Dictionary<string, Texture>();
        }

        public Texture get(string path)
        {
            Texture tex;
            // The path string itself is the key, so two spellings of one file load it twice.
            if (!m_textures.TryGetValue(path, out tex))
            {
                // If opening or decoding throws, nothing is cached, and the next call for that
                // path tries again.
                using (Stream s = Cluster.ClusterDroid.m_engContext.Assets.Open(path))
                using (Bitmap bmp = new Bitmap(s))
                {
                    tex = new Texture(bmp);
                }
                m_textures[path] = tex;
            }
            return tex;
        }
    } // TextureMgr
} // namespace
