namespace Engine
{
	/// <summary>
	/// Vertex Color Materia only vertex position uses in shader. No Lighting
	/// </summary>
	public class VirColMaterial : Shader
	{
		/// <summary>
		/// Position gets location 0 and colour location 1. This is the smallest attribute set, with
		/// no normals or lighting uniforms.
		/// </summary>
		public AttributeVar aVertexPosition;
		public AttributeVar aVertexColor;
		public UniformVarMat4 uWorldViewProjectionMatrix;

		public VirColMaterial (string vertShaderFile, string fragShaderFile) : base (vertShaderFile, fragShaderFile)
		{
			aVertexPosition = new AttributeVar (this, "aVertexPosition", 3);
			aVertexColor = new AttributeVar (this, "aVertexColor", 4);
			uWorldViewProjectionMatrix = new UniformVarMat4 (this, "uWorldViewProjectionMatrix");
		}
	}
}
