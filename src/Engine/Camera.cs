/*
 * Keeps an orbit camera aimed at a target point and builds the matrices used to draw from it.
 * updateCamera runs three steps in order: updateManual places the eye on a sphere around the
 * target from pitch, yaw and eye distance and builds a look-at matrix, blend copies that into the
 * public camera matrix, and buildMatrices multiplies it by the projection and stores the inverse.
 * Only buildProjectionMatrix sets the projection, so it must run before buildMatrices, and setSize
 * or windowResize refresh the aspect it reads.
 */
using System;
using OpenTK;

namespace Engine
{
    public class Camera
    {
        private float m_far;
        private float m_fov;
        private float m_near;

        private Rect m_viewRect;

        public float m_aspect;

        private Vec3 m_cameraPosition;
        private Mat4 m_currentCameraMatrix;
        public Mat4 m_cameraMatrix;
        private Mat4 m_projectionMatrix;

        public Mat4 m_projectionViewMatrix;
        private Mat4 m_invProjectionViewMatrix;

        private Vec3 m_targetLocation;

        public float m_cameraPitch;
        public float m_cameraYaw;
        public float m_eyeDistance;

        private Vec3 m_planePoint;
        private Vec3 m_eyeDir;

        public Camera(Rect viewRect)
        {
            this.m_fov = mut.degToRad(22.5f);
            this.m_near = 1.0f;
            this.m_far = 5000.0f;

            this.m_viewRect = viewRect;
            this.m_aspect = (float)m_viewRect.w / (float)m_viewRect.h;

            this.m_cameraPosition = new Vec3();
            this.m_currentCameraMatrix = Mat4.Identity;
            this.m_cameraMatrix = Mat4.Identity;
            this.m_projectionMatrix = Mat4.Identity;

            this.m_projectionViewMatrix = Mat4.Identity;
            this.m_invProjectionViewMatrix = Mat4.Identity;

            this.m_targetLocation = Vec3.Zero;

            this.m_cameraPitch = mut.degToRad(70.0f);
            this.m_cameraYaw = 0.0f;
            this.m_eyeDistance = 1500.0f;

            this.m_planePoint = Vec3.Zero;
            this.m_eyeDir = Vec3.Zero;
        }

        public void setTargetLocation(Vec3 vec3)
        {
            this.m_targetLocation = vec3;

        }
        public void windowResize()
        {
            setSize(0, 0, Eng.m_viewportWidth, Eng.m_viewportHeight);
        }

        public void setSize(int x, int y, int w, int h)
        {
            m_viewRect.set(x, y, w, h);
            // Width over height as floats; a zero height gives an infinite or NaN aspect.
            m_aspect = (float)m_viewRect.w / (float)m_viewRect.h;
        }

        public void buildProjectionMatrix(Vec3 paneOffset, float paneScale)
        {
            // The aspect is read only here, so a resize changes nothing on screen until this runs
            // again.
            OpenTK.Matrix4.CreatePerspectiveFieldOfView(m_fov, m_aspect, m_near, m_far, out m_projectionMatrix.m);

            Mat4 scaleTrans = Mat4.Identity;
            scaleTrans.translate(paneOffset);
            scaleTrans.uniformScale(paneScale);

            // Combining the offset-and-scale matrix with the perspective lets paneOffset and
            // paneScale move and zoom the whole projected image.
            scaleTrans.multiply(ref m_projectionMatrix);

            m_projectionMatrix = scaleTrans;
        }

        public void updateCamera()
        {
            this.updateManual();
            this.blend();
            this.buildMatrices();
        }

        public void updateManual()
        {
            Vec3 target = this.m_targetLocation;
            this.m_cameraPosition = this.m_targetLocation;

            // Example: pitch 70° and distance 1500 give horizD ≈ 513 and a height of ≈ 1410; with
            // yaw 0, cos(π) puts the eye about 513 units along negative X from the target and
            // sin(π) leaves Z near zero.
            float horizD = mut.cos(this.m_cameraPitch) * m_eyeDistance;
            this.m_cameraPosition.v.X += mut.cos(this.m_cameraYaw + mut.PI) * horizD;
            this.m_cameraPosition.v.Y += mut.sin(this.m_cameraPitch) * m_eyeDistance;
            this.m_cameraPosition.v.Z += mut.sin(this.m_cameraYaw + mut.PI) * horizD;

            this.m_currentCameraMatrix.m = OpenTK.Matrix4.LookAt(this.m_cameraPosition.v, target.v, Vec3.Up.v);

            this.m_eyeDir.v = target.v - this.m_cameraPosition.v;
            this.m_eyeDir.v.Normalize();
        }

        public void blend()
        {
            this.m_cameraMatrix = this.m_currentCameraMatrix;
        }

        public void buildMatrices()
        {
            m_projectionMatrix.multiply(ref m_cameraMatrix, out m_projectionViewMatrix);
            // The product is copied before the in-place invert so the forward matrix stays intact.
            m_invProjectionViewMatrix = m_projectionViewMatrix;
            m_invProjectionViewMatrix.m.Invert();
        }

        public void screenPointToRay(int x, int y)
        {
            int rx = (x - m_viewRect.x);
            // Maps the pixel into -1..1 across the view rect: with a rect x of 0 and w of 800,
            // pixel 400 gives 0; y is negated so the top row maps to +1.
            float mx = rx / (m_viewRect.w / 2.0f) - 1;

            int ry = (y - m_viewRect.y);
            float my = -(ry / (m_viewRect.h / 2.0f) - 1);

            // z of -1 and +1 select the near and far clip planes, which the inverse
            // projection-view carries into world space.
            OpenTK.Vector4 near = new OpenTK.Vector4(mx, my, -1.0f, 1.0f);
            OpenTK.Vector4 far = new OpenTK.Vector4(mx, my, 1.0f, 1.0f);

            OpenTK.Vector4.Transform(ref near, ref this.m_invProjectionViewMatrix.m, out near);
            OpenTK.Vector4.Transform(ref far, ref this.m_invProjectionViewMatrix.m, out far);

        }

        public void screenPointToPlanePoint(int mx, int my, float ph)
        {
        }
        public void posToScreen(Vec3 pos)
        {
        }
    }
}
