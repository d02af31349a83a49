#version 100
// Lit material: ambient, one directional light and one point light, from world-space normals
attribute vec3 aVertexPosition;
attribute vec3 aVertexNormal;
attribute vec4 aVertexColor;
attribute vec2 aTextureCoord;

uniform mat4 uWorldMatrix;
uniform mat3 uWorldNormalMatrix;
uniform mat4 uWorldViewProjectionMatrix;
uniform vec3 uAmbientColor;
uniform vec3 uLightingDirection;
uniform vec3 uDirectionalColor;
uniform vec3 uPointLightingLocation;
uniform vec3 uPointLightingColor;

varying vec4 vColor;
varying vec2 vTextureCoord;
varying vec3 vLightWeighting;

void main()
{
    vec4 worldPosition = uWorldMatrix * vec4(aVertexPosition, 1.0);
    vec3 normal = normalize(uWorldNormalMatrix * aVertexNormal);
    vec3 pointDirection = normalize(uPointLightingLocation - worldPosition.xyz);
    vLightWeighting = uAmbientColor
        + uDirectionalColor * max(dot(normal, uLightingDirection), 0.0)
        + uPointLightingColor * max(dot(normal, pointDirection), 0.0);
    vColor = aVertexColor;
    vTextureCoord = aTextureCoord;
    gl_Position = uWorldViewProjectionMatrix * vec4(aVertexPosition, 1.0);
}
