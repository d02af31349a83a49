/*
 * Declares the inputs of a shader with no lighting uniforms that takes vertex colour and texture
 * coordinates. Its three attributes bind to locations 0 to 2 in the order built below. Its
 * uniforms are a world-view-projection matrix, a texture toggle and a sampler.
 */
namespace Engine
{
	/// <summary>
	/// Vertex Texture Material
	/// </summary>
	public class VirTexMaterial : Shader
	{
		public AttributeVar aVertexPosition;
		public AttributeVar aVertexColor;
		public AttributeVar aTextureCoord;
		public UniformVarMat4 uWorldViewProjectionMatrix;
		public UniformVarBool uUseTextures;
		public UniformVarInt uSampler;

		public VirTexMaterial (string vertShaderFile, string fragShaderFile) : base (vertShaderFile, fragShaderFile)
		{
			aVertexPosition = new AttributeVar (this, "aVertexPosition", 3);
			aVertexColor = new AttributeVar (this, "aVertexColor", 4);
			aTextureCoord = new AttributeVar (this, "aTextureCoord", 2);

			uWorldViewProjectionMatrix = new UniformVarMat4 (this, "uWorldViewProjectionMatrix");
			uUseTextures = new UniformVarBool (this, "uUseTextures");
			uSampler = new UniformVarInt (this, "uSampler");
		}
	}
}
