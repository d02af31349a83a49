#version 100
// HUD positions are pixels from the top-left corner, y down
attribute vec3 aVertexPosition;
attribute vec2 aTextureCoord;

uniform vec2 uScreenDim;

varying vec2 vTextureCoord;

void main()
{
    vTextureCoord = aTextureCoord;
    gl_Position = vec4(aVertexPosition.x / uScreenDim.x * 2.0 - 1.0, 1.0 - aVertexPosition.y / uScreenDim.y * 2.0, aVertexPosition.z, 1.0);
}
