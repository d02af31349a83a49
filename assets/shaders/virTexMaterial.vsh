#version 100
attribute vec3 aVertexPosition;
attribute vec4 aVertexColor;
attribute vec2 aTextureCoord;

uniform mat4 uWorldViewProjectionMatrix;

varying vec4 vColor;
varying vec2 vTextureCoord;

void main()
{
    vColor = aVertexColor;
    vTextureCoord = aTextureCoord;
    gl_Position = uWorldViewProjectionMatrix * vec4(aVertexPosition, 1.0);
}
