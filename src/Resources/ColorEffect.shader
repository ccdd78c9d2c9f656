// Blank placeholder: the renderer is not rebuilt.
Shader "Hidden/ColorEffect" { SubShader { Pass { } } }
