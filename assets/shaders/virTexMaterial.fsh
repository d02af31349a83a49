#version 100
precision mediump float;

uniform bool uUseTextures;
uniform sampler2D uSampler;

varying vec4 vColor;
varying vec2 vTextureCoord;

void main()
{
    gl_FragColor = uUseTextures ? texture2D(uSampler, vTextureCoord) : vColor;
}
