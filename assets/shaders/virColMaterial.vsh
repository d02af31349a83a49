#version 100
attribute vec3 aVertexPosition;
attribute vec4 aVertexColor;

uniform mat4 uWorldViewProjectionMatrix;

varying vec4 vColor;

void main()
{
    vColor = aVertexColor;
    gl_Position = uWorldViewProjectionMatrix * vec4(aVertexPosition, 1.0);
}
