#version 100
precision mediump float;

uniform bool uUseTextures;
uniform sampler2D uSampler;

varying vec4 vColor;
varying vec2 vTextureCoord;
varying vec3 vLightWeighting;

void main()
{
    vec4 color = uUseTextures ? texture2D(uSampler, vTextureCoord) : vColor;
    gl_FragColor = vec4(color.rgb * vLightWeighting, color.a);
}
