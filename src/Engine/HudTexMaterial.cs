/*
 * Declares the HUD shader's inputs for textured quads: position at attribute location 0 and a
 * 2-float texture coordinate at 1, plus uniforms for screen size, sampler unit and a
 * four-component colour.
 */
namespace Engine
{
	/// <summary>
	/// Hud Vertex Texture Material
	/// </summary>
	public class HudTexMaterial : Shader
	{
		public AttributeVar aVertexPosition;
		public AttributeVar aTextureCoord;
		public UniformVarVec2 uScreenDim;
		public UniformVarInt uSampler;
		public UniformVarCol4 uTextureColor;

		public HudTexMaterial (string vertShaderFile, string fragShaderFile) : base (vertShaderFile, fragShaderFile)
		{
			aVertexPosition = new AttributeVar (this, "aVertexPosition", 3);
			aTextureCoord = new AttributeVar (this, "aTextureCoord", 2);
			uScreenDim = new UniformVarVec2 (this, "uScreenDim");
			uSampler = new UniformVarInt (this, "uSampler");
			uTextureColor = new UniformVarCol4 (this, "uTextureColor");
		}
	}
}
