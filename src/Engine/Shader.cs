/*
 * Wraps one GL program together with its named attribute and uniform slots. The constructor reads
 * and compiles both shader stages. Derived constructors then create AttributeVar and
 * UniformVarBase objects that register themselves. ShaderMgr then calls FinalizeShader to bind
 * attribute locations, link, drop the stage objects and fetch uniform locations. Any failure
 * clears m_validProgram, which skips the remaining steps and makes FinalizeShader and UseShader
 * throw.
 */
using System.Collections.Generic;
using OpenTK.Graphics.ES30;

namespace Engine
{
	public class UniformVarBase
	{
		Shader m_shader;
		public readonly string m_uniformName;
		protected int m_uniformLoc;

		public UniformVarBase (Shader sh, string uniformName)
		{
			m_shader = sh;
			m_uniformName = uniformName;
			// Registering here is what gets the location looked up in setUniforms, so uniforms
			// must be created before FinalizeShader.
			sh.AddUniformVariable (this);
		}
		public void setUniformLoc(int loc) // call from shader itself
		{
			m_uniformLoc = loc;
		}
		public	void set()
		{

		}
	}

	public class AttributeVar
	{
		public readonly string m_attributeName;
		int m_attributeLoc;
		int m_components;

		public AttributeVar (Shader sh, string attributeName, int components)
		{
			m_attributeName = attributeName;
			sh.AddAttributeVariable (this);
			m_components = components;
		}
		public void setAttributeLoc(int loc)
		{
			m_attributeLoc = loc;
		}
		public void set(int buffer)
		{
			GL.BindBuffer (BufferTarget.ArrayBuffer, buffer);
			// Reads the bound buffer as tightly packed, unnormalised floats from offset 0,
			// m_components per vertex, so each attribute needs its own buffer.
			GL.VertexAttribPointer (m_attributeLoc, m_components, VertexAttribPointerType.Float, false, 0, 0);
		}
	}

	public class Shader
	{
		string m_vertShaderFile;
		string m_fragShaderFile;
		string m_vertShaderSource;
		string m_fragShaderSource;

		int m_shaderProgram;
		int m_vertShader;
		int m_fragShader;
		bool m_validProgram;
		public List<UniformVarBase> m_uniformVariables;
		public List<AttributeVar> m_attributeVariables;

		public Shader (string vertShaderFile, string fragShaderFile)
		{
			m_vertShaderFile = vertShaderFile;
			m_fragShaderFile = fragShaderFile;
			m_uniformVariables = new List<UniformVarBase> ();
			m_attributeVariables = new List<AttributeVar> ();
			m_validProgram = true;
			// Only compiles here. Linking waits for FinalizeShader because attribute bindings take
			// effect at link time, and derived constructors have not yet registered their
			// attributes.
			CompileShaders ();
		}
		public void CompileShaders()
		{
			m_vertShaderSource = Platform.OpSys.GetTextAsset ("shaders/" + m_vertShaderFile);
			m_fragShaderSource = Platform.OpSys.GetTextAsset ("shaders/" + m_fragShaderFile);
			m_shaderProgram = GL.CreateProgram ();
			// On compile failure the shaders and program are deleted and m_validProgram false, so
			// every later step is skipped and FinalizeShader throws.
			if (!CompileShader (ShaderType.VertexShader, m_vertShaderSource, out m_vertShader)) {
				System.Console.WriteLine ("Failed to compile vertex shader");
				GL.DeleteProgram (m_shaderProgram);
				m_validProgram = false;
				return;
			}
			if (!CompileShader (ShaderType.FragmentShader, m_fragShaderSource, out m_fragShader)) {
				System.Console.WriteLine ("Failed to compile fragment shader");
				GL.DeleteShader (m_vertShader);
				GL.DeleteProgram (m_shaderProgram);
				m_validProgram = false;
				return;
			}
			GL.AttachShader (m_shaderProgram, m_vertShader);
			GL.AttachShader (m_shaderProgram, m_fragShader);
		}
		public void AddUniformVariable(UniformVarBase u)
		{
			m_uniformVariables.Add (u);
		}
		public void AddAttributeVariable(AttributeVar a)
		{
			m_attributeVariables.Add (a);
		}
		public void FinalizeShader(ShaderMgr sm)
		{
			System.Console.WriteLine ("Finalizing {0} {1}", m_vertShaderFile, m_fragShaderFile);
			// Order matters: bindings must come before linking, and uniform locations exist only
			// after a successful link.
			BindAttributes (sm);
			LinkShader ();
			ReleaseShaders ();
			setUniforms ();
			if (!m_validProgram) {
				throw new System.Exception ("Shader Finalize failed");
			}
		}
		public void BindAttributes(ShaderMgr sm)
		{
			if (!m_validProgram) {
				return;
			}
			// m_maxShaderAttribs ends as the largest attribute count among finalized shaders, for
			// example 4 once BaseMaterial is done.
			if (m_attributeVariables.Count > sm.m_maxShaderAttribs) {
				sm.m_maxShaderAttribs = m_attributeVariables.Count;
			}
			for (int i = 0; i < m_attributeVariables.Count; i++) {
				// Locations follow registration order: the first AttributeVar gets 0, the next 1,
				// and so on.
				GL.BindAttribLocation (m_shaderProgram, i, m_attributeVariables [i].m_attributeName);
				m_attributeVariables[i].setAttributeLoc (i);
			}
		}
		public void LinkShader()
		{
			if (!m_validProgram) {
				return;
			}
			if (!LinkProgram (m_shaderProgram)) {
				System.Console.WriteLine ("Failed to link program: {0:x}", m_shaderProgram);
				if (m_vertShader != 0) {
					GL.DeleteShader (m_vertShader);
				}
				if (m_fragShader != 0) {
					GL.DeleteShader (m_fragShader);
				}
				if (m_shaderProgram != 0) {
					GL.DeleteProgram (m_shaderProgram);
					m_shaderProgram = 0;
				}
				m_validProgram = false;
				return;
			}
		}
		public void setUniforms()
		{
			if (!m_validProgram) {
				return;
			}
			for (int i = 0; i < m_uniformVariables.Count; i++) {
				string name = m_uniformVariables [i].m_uniformName;
				int loc = GL.GetUniformLocation (m_shaderProgram, name);
				m_uniformVariables [i].setUniformLoc (loc);
				System.Console.WriteLine ("Uniform {0} {1}", loc, name);
				// A name with no location marks the program bad, but the loop continues, so every
				// uniform is logged before FinalizeShader throws.
				if (loc == -1) {
					m_validProgram = false;
				}
			}
		}
		public void ReleaseShaders()
		{
			if (!m_validProgram) {
				return;
			}
			if (m_vertShader != 0) {
				GL.DetachShader (m_shaderProgram, m_vertShader);
				GL.DeleteShader (m_vertShader);
			}
			if (m_fragShader != 0) {
				GL.DetachShader (m_shaderProgram, m_fragShader);
				GL.DeleteShader (m_fragShader);
			}
		}		
		static bool CompileShader (ShaderType type, string src, out int shader)
		{
			shader = GL.CreateShader (type);
			GL.ShaderSource (shader, src);
			GL.CompileShader(shader);
			int len = 0;
			GL.GetShader (shader, ShaderParameter.InfoLogLength, out len);
			// The info log is printed whenever it is present, so warnings from a successful
			// compile appear too.
			if (len > 0) {
				System.Console.WriteLine ("Shader compile log:\n{0}", GL.GetShaderInfoLog (shader));
			}
			int status = 0;
			GL.GetShader (shader, ShaderParameter.CompileStatus, out status);
			if (status == 0) {
				GL.DeleteShader (shader);
				return false;
			}
			return true;
		}
		static bool LinkProgram (int prog)
		{
			GL.LinkProgram(prog);
			int status = 0;
			GL.GetProgram (prog, All.LinkStatus, out status);
			if (status == 0) {
				return false;
			}
			return true;
		}
		public Shader UseShader()
		{
			// The current-shader cache in ShaderMgr skips the GL calls on repeat use. Code that
			// switches programs without UseShader would leave the cache stale.
			if (Eng.m_renderMgr.m_shaderMgr.m_curShader == this) {
				return this;
			}
			if (!m_validProgram) {
				throw new System.Exception ("Trying to use a bad shader");
			}
			GL.UseProgram (m_shaderProgram);
			Eng.m_renderMgr.m_shaderMgr.m_curShader = this;
			// Example: once BaseMaterial (4 attributes) has made the maximum 4, using
			// HudColMaterial (2 attributes) enables arrays 0 and 1 and disables 2 and 3.
			for (int i = 0; i < Eng.m_renderMgr.m_shaderMgr.m_maxShaderAttribs; i++) { // set the Each Shader's VertexAttriblists
				if (i < m_attributeVariables.Count) {
					GL.EnableVertexAttribArray (i);
				} else {
					GL.DisableVertexAttribArray (i);
				}
			}
			return this;
		}

	}
}
