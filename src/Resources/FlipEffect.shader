// Blank placeholder: the renderer is not rebuilt.
Shader "Hidden/FlipEffect" { SubShader { Pass { } } }
