// Placeholder (no art): the outline's properties over a plain bumped diffuse.
Shader "Outlined/Diffuse Bumped" {
    Properties {
        _OutlineColor ("Outline Color", Color) = (0,0,0,1)
        _Outline ("Outline width", Range (0.0, 0.03)) = .005
    }
    FallBack "Legacy Shaders/Bumped Diffuse"
}
