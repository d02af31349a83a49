/*
 * Declares the lit, textured mesh shader's inputs: four vertex attributes and ten uniforms. Each
 * one registers itself with the Shader base when this constructor creates it, so the later
 * FinalizeShader call from ShaderMgr.BuildShaders can bind and look them up.
 */
namespace Engine
{
	/// <summary>
	/// Base material. Handles a single texture and directional light
	/// </summary>
	public class BaseMaterial : Shader
	{
		public AttributeVar aVertexPosition;
		public AttributeVar aVertexNormal;
		public AttributeVar aVertexColor;
		public AttributeVar aTextureCoord;
		public UniformVarMat4 uWorldMatrix;
		public UniformVarMat3 uWorldNormalMatrix;
		public UniformVarMat4 uWorldViewProjectionMatrix;
		public UniformVarBool uUseTextures;
		public UniformVarCol3 uAmbientColor;
		public UniformVarVec3 uPointLightingLocation;
		public UniformVarCol3 uPointLightingColor;
		public UniformVarVec3 uLightingDirection;
		public UniformVarCol3 uDirectionalColor;
		public UniformVarInt uSampler;

		public BaseMaterial (string vertShaderFile, string fragShaderFile) : base (vertShaderFile, fragShaderFile)
		{
			// Attribute locations are handed out in construction order, so position gets 0, normal
			// 1, colour 2 and texture coordinate 3. The last argument is the float count per
			// vertex.
			aVertexPosition = new AttributeVar (this, "aVertexPosition", 3);
			aVertexNormal = new AttributeVar (this, "aVertexNormal", 3);
			aVertexColor = new AttributeVar (this, "aVertexColor", 4);
			aTextureCoord = new AttributeVar (this, "aTextureCoord", 2);
			// Every uniform named here must exist in the linked GLSL program, because a location
			// of -1 makes FinalizeShader throw.
			uWorldMatrix = new UniformVarMat4 (this, "uWorldMatrix");
			uWorldNormalMatrix = new UniformVarMat3 (this, "uWorldNormalMatrix");
			uWorldViewProjectionMatrix = new UniformVarMat4 (this, "uWorldViewProjectionMatrix");
			uUseTextures = new UniformVarBool (this, "uUseTextures");
			uAmbientColor = new UniformVarCol3 (this, "uAmbientColor");
			uPointLightingLocation = new UniformVarVec3 (this, "uPointLightingLocation");
			uPointLightingColor = new UniformVarCol3 (this, "uPointLightingColor");
			uLightingDirection = new UniformVarVec3 (this, "uLightingDirection");
			uDirectionalColor = new UniformVarCol3 (this, "uDirectionalColor");
			uSampler = new UniformVarInt (this, "uSampler");
		}
	}
}
