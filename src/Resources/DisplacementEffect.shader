// Blank placeholder: the renderer is not rebuilt.
Shader "Hidden/DisplacementEffect" { SubShader { Pass { } } }
