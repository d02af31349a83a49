/*
 * Builds every material once and holds the state their UseShader calls share: the current program
 * and the highest attribute count. BuildShaders finalizes each material right after constructing
 * it. A failure throws and leaves the later materials unbuilt.
 */
namespace Engine
{
	/// <summary>
	/// Manages the various shaders
	/// </summary>
	public class ShaderMgr
	{
		public Shader m_curShader;
		public int m_maxShaderAttribs;

		public BaseMaterial m_baseMaterial;
		public VirColMaterial m_virColMaterial;
		public VirTexMaterial m_virTexMaterial;
		public HudColMaterial m_hudColMaterial;
		public HudTexMaterial m_hudTexMaterial;

		public ShaderMgr()
		{
			m_curShader = null;
			// Stays zero until BuildShaders runs, then each FinalizeShader raises it.
			m_maxShaderAttribs = 0;
		}
		public void BuildShaders()
		{
			m_baseMaterial = new BaseMaterial ("BaseMaterial.vsh", "BaseMaterial.fsh");
			m_baseMaterial.FinalizeShader (this);
			m_virColMaterial = new VirColMaterial ("virColMaterial.vsh", "virColMaterial.fsh");
			m_virColMaterial.FinalizeShader (this);
			m_virTexMaterial = new VirTexMaterial ("virTexMaterial.vsh", "virTexMaterial.fsh");
			m_virTexMaterial.FinalizeShader (this);
			m_hudColMaterial = new HudColMaterial ("hudColor.vsh", "hudColor.fsh");
			m_hudColMaterial.FinalizeShader (this);
			m_hudTexMaterial = new HudTexMaterial ("hudTex.vsh", "hudTex.fsh");
			m_hudTexMaterial.FinalizeShader (this);
		}
	}
}
