// Blank placeholder: the renderer is not rebuilt.
Shader "Hidden/GlitchEffect" { SubShader { Pass { } } }
