using OpenTK;

namespace Engine
{
    /// <summary>
    /// Base class for drawables; subclasses override buildGL once, then setTransform, setTexture
    /// and renderGL each frame.
    /// </summary>
    public class RenderObject
    {
        public bool m_visible;          // indicates the object should be rendered
        public Vec3 m_position;         // a point in 3-D space
        public Eul3 m_facing;           // euler description of facing
	    /// <summary>
	    /// Defaults to 1, so an object not set otherwise keeps its modelled size.
	    /// </summary>
	    public float m_scale;			// uniform scale to reduce the object

        // cached matrices
	    public Mat4 m_worldMatrix;		// no matter what parent objects are rendered first
        public Mat3 m_worldNormalMatrix; // calculated from worldMatrix
	    public Mat4 m_worldViewProjectionMatrix;

        public RenderObject()
        {
            m_scale = 1.0f;
            m_visible = true;
            m_position = Vec3.Zero;
            m_facing = Eul3.Zero;
        } // constructor

        public virtual bool isTranslucent()
        {
            return false;
        }

        public virtual void buildGL()
	    {
	    } // Init_GL

        public virtual void setTexture()
        {
        }

        // alters worldMatrix to be passed to children
        public virtual void setTransform(Mat4 worldMatrix, RenderPane rp)
        {
        }

        // called after all Init_GLs() and setWorldMatrices() have been called
        public virtual void renderGL(RenderPane rp)
        {
        } // render
    } // RenderObject
}// Engine
