/*
 * Exposes an update method and a render method that takes a projection-view matrix.
 */
using OpenTK.Graphics.ES30;
using OpenTK;

namespace Engine
{
    public class ParticleMgr
    {
        public ParticleMgr()
        {
        }
        public void update()
        {
        }

        public void render(Mat4 projectionViewMatrix)
        {
        }
    }
}
