#version 100
precision mediump float;

uniform sampler2D uSampler;
uniform vec4 uTextureColor;

varying vec2 vTextureCoord;

void main()
{
    gl_FragColor = texture2D(uSampler, vTextureCoord) * uTextureColor;
}
