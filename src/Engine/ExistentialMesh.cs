using OpenTK;

namespace Engine
{
    // a flappy version of ExistentialMesh
    public class ExMesh : CorpusObject
    {
        public ExMesh() : base()
        {
        } // constructor - empty for now

    } // ExMesh

    // a flappy version of ExMeshInstance
    public class ExMeshInstance : RenderObject
    {
        /// <summary>
        /// Arguments are ignored, so position, facing and scale stay at the base defaults.
        /// </summary>
        public ExMeshInstance(ExMesh exMesh, Vec3 pos, Vec3 facing, float scale) : base()
        {
            // empty for now
        } // constructor - empty for now

        /// <summary>
        /// Accepts any number of names and does nothing with them.
        /// </summary>
        public void assignSocket(params string[] list)
        {
        }

    } // ExMeshInstance
} // namespace
