/*
 * Declares the HUD shader's inputs for vertex-coloured shapes: a 3-float position at location 0, a
 * 4-float colour at location 1, and the screen dimensions uniform.
 */
namespace Engine
{
	/// <summary>
	/// Hud Vertex Color Material
	/// </summary>
	public class HudColMaterial : Shader
	{
		public AttributeVar aVertexPosition;
		public AttributeVar aVertexColor;
		public UniformVarVec2 uScreenDim;


		public HudColMaterial (string vertShaderFile, string fragShaderFile) : base (vertShaderFile, fragShaderFile)
		{
			aVertexPosition = new AttributeVar (this, "aVertexPosition", 3);
			aVertexColor = new AttributeVar (this, "aVertexColor", 4);
			uScreenDim = new UniformVarVec2 (this, "uScreenDim");
		}
	}
}
