// Stand-in for Unity's art, rendering, audio and animation types: Sprite, Texture2D, Material, Shader,
// Mesh, CombineInstance, Font, TextAsset, Renderer/SpriteRenderer/MeshRenderer, Camera, Canvas,
// CanvasGroup, ParticleSystem, AudioSource/AudioClip, Animation/Animator. They hold their values and
// report state (what was played, what is playing); nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // ---------------- assets
    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal Texture2D() { }
        public void SetPixel(int x, int y, Color color) { }
        /// <summary>
        /// SetPixel stores nothing and GetPixel always gives Color.clear in this stub, unlike
        /// Unity, where GetPixel reads back the texture's pixel data.
        /// </summary>
        public Color GetPixel(int x, int y) { return Color.clear; }
        public void Apply() { }
        /// <summary>
        /// Any non-empty array counts as loaded in this stub, and the size and pixels stay
        /// unchanged, unlike Unity, which decodes PNG or JPG data, resizes the texture and returns
        /// false for data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        /// <summary>
        /// Gives an empty array in this stub, unlike Unity, which returns the texture encoded as
        /// PNG bytes.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public sealed class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; } }
    public sealed class Sprite : Object
    {
        Texture2D m_texture; Rect m_rect; Vector2 m_pivot;
        internal Sprite() { }
        public Texture2D texture { get { return m_texture; } }
        public Rect rect { get { return m_rect; } }
        public Rect textureRect { get { return m_rect; } }
        public Vector2 pivot { get { return m_pivot; } }
        /// <summary>
        /// Fixed at 100 in this stub, whatever was passed to Create, unlike Unity, which keeps the
        /// pixelsPerUnit given when the sprite was made.
        /// </summary>
        public float pixelsPerUnit { get { return 100f; } }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_rect.width / 100f, m_rect.height / 100f, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_texture = texture, m_rect = rect, m_pivot = pivot }; }
        /// <summary>
        /// The pixelsPerUnit argument is ignored in this stub, so bounds are always computed at 100
        /// pixels per unit, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }
    public sealed class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which returns null when no
        /// shader of that name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        Shader m_shader;
        internal Material() { }
        public Material(Shader shader) { m_shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { m_shader = source.m_shader; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; name = source.name; }
        public Shader shader { get { return m_shader; } set { m_shader = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public int renderQueue { get; set; } = 2000;
        /// <summary>
        /// True only for properties set on this material in this stub, unlike Unity, which checks
        /// the properties declared by the shader.
        /// </summary>
        public bool HasProperty(string name) { return m_props.ContainsKey(name); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return m_props.TryGetValue(name, out var v) && v is Color c ? c : Color.white; }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return m_props.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public Texture GetTexture(string name) { return m_props.TryGetValue(name, out var v) ? v as Texture : null; }
        public void SetVector(string name, Vector4 value) { m_props[name] = value; }
        public void EnableKeyword(string keyword) { m_props["kw:" + keyword] = true; }
        public void DisableKeyword(string keyword) { m_props.Remove("kw:" + keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_props.ContainsKey("kw:" + keyword); }
    }
    public sealed class Mesh : Object
    {
        public Mesh() { }
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount { get { return vertices.Length; } }
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; }
        /// <summary>
        /// Does nothing in this stub, so bounds keeps whatever was last assigned, unlike Unity,
        /// which computes it from the vertices.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        /// <summary>
        /// In this stub, mergeSubMeshes and subMeshIndex are ignored and only vertices, triangles
        /// and uv are merged, with colors dropped, unlike Unity, which also keeps the other vertex
        /// data and can keep submeshes apart.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var v = new List<Vector3>(); var t = new List<int>(); var u = new List<Vector2>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                int baseIndex = v.Count;
                v.AddRange(useMatrices ? c.mesh.vertices.Select(p => c.transform.MultiplyPoint(p)) : c.mesh.vertices);
                t.AddRange(c.mesh.triangles.Select(i => i + baseIndex));
                u.AddRange(c.mesh.uv);
            }
            vertices = v.ToArray(); triangles = t.ToArray(); uv = u.ToArray();
        }
    }
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }
    public sealed class Font : Object { public Font() { } public Font(string name) { this.name = name; } }
    public class TextAsset : Object
    {
        internal byte[] m_bytes;
        readonly string m_text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_text = text ?? ""; }
        public string text { get { return m_text; } }
        public byte[] bytes { get { return m_bytes ?? Encoding.UTF8.GetBytes(m_text); } }
        public override string ToString() { return text; }
    }
    public class RuntimeAnimatorController : Object { }
    public class AnimatorOverrideController : RuntimeAnimatorController { }
    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public float frameRate { get; set; } = 60f;
    }
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get; set; }
        public int channels { get; set; } = 2;
        public int frequency { get; set; } = 44100;
    }
    public sealed class PhysicMaterial : Object { }
    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
        /// <summary>
        /// Only the built-in layer names are known in this stub, so any user-defined layer gives
        /// -1, unlike Unity, which also knows the layers named in the project settings.
        /// </summary>
        public static int NameToLayer(string layerName) { return layerName switch { "Default" => 0, "TransparentFX" => 1, "Ignore Raycast" => 2, "Water" => 4, "UI" => 5, _ => -1 }; }
        public static string LayerToName(int layer) { return layer switch { 0 => "Default", 1 => "TransparentFX", 2 => "Ignore Raycast", 4 => "Water", 5 => "UI", _ => "" }; }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    // ---------------- renderers
    public class Renderer : Component
    {
        bool m_enabled = true; int m_sortingOrder, m_sortingLayerID; string m_sortingLayerName = "Default";
        Material[] m_materials = new Material[0];
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get { return m_sortingOrder; } set { m_sortingOrder = value; } }
        public string sortingLayerName { get { return m_sortingLayerName; } set { m_sortingLayerName = value; } }
        public int sortingLayerID { get { return m_sortingLayerID; } set { m_sortingLayerID = value; } }
        public Material sharedMaterial { get { return m_materials.FirstOrDefault(); } set { m_materials = value == null ? new Material[0] : new[] { value }; } }
        public Material material
        {
            // Once a material is assigned, this stub returns that shared object itself, unlike
            // Unity, where reading material clones the shared material on first access so that
            // changes stay on this renderer.
            get { if (m_materials.Length == 0) m_materials = new[] { new Material((Shader)null) { name = "Default-Material (Instance)" } }; return m_materials[0]; }
            set { sharedMaterial = value; }
        }
        public Material[] sharedMaterials { get { return m_materials.ToArray(); } set { m_materials = value ?? new Material[0]; } }
        public Material[] materials { get { return m_materials.ToArray(); } set { m_materials = value ?? new Material[0]; } }
        /// <summary>
        /// A zero-size box at the transform's position in this stub, unlike Unity, which gives the
        /// world-space bounds of the drawn geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_sprite; Color m_color = Color.white; bool m_flipX, m_flipY; Vector2 m_size = Vector2.one; SpriteDrawMode m_drawMode;
        public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
        public Color color { get { return m_color; } set { m_color = value; } }
        public bool flipX { get { return m_flipX; } set { m_flipX = value; } }
        public bool flipY { get { return m_flipY; } set { m_flipY = value; } }
        public Vector2 size { get { return m_size; } set { m_size = value; } }
        public SpriteDrawMode drawMode { get { return m_drawMode; } set { m_drawMode = value; } }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
        public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
    }
    public sealed class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int index, Vector3 position) { } }
    public sealed class TrailRenderer : Renderer { public float time { get; set; } = 5f; public void Clear() { } }

    // ---------------- camera and canvas
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public sealed class Camera : Behaviour
    {
        float m_orthographicSize = 5f, m_fieldOfView = 60f, m_depth; bool m_orthographic = true;
        Color m_backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0); int m_cullingMask = -1; CameraClearFlags m_clearFlags = CameraClearFlags.Skybox;
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return Engine.FindObjects(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
        public float orthographicSize { get { return m_orthographicSize; } set { m_orthographicSize = value; } }
        public bool orthographic { get { return m_orthographic; } set { m_orthographic = value; } }
        public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }
        public float depth { get { return m_depth; } set { m_depth = value; } }
        public Color backgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
        public int cullingMask { get { return m_cullingMask; } set { m_cullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_clearFlags; } set { m_clearFlags = value; } }
        /// <summary>
        /// The setter ignores its value in this stub, so aspect always follows the screen, unlike
        /// Unity, where an assigned aspect overrides it until ResetAspect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public RenderTexture targetTexture { get; set; }
        // orthographic mapping: the camera's view of 2*size world units high covers the screen
        float UnitsPerPixel { get { return 2f * m_orthographicSize / Screen.height; } }
        /// <summary>
        /// This stub always maps as an orthographic camera with no rotation, even when orthographic
        /// is false, unlike Unity, which applies the camera's full projection and rotation.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position; float k = UnitsPerPixel;
            return new Vector3((p.x - c.x) / k + Screen.width / 2f, (p.y - c.y) / k + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position; float k = UnitsPerPixel;
            return new Vector3((p.x - Screen.width / 2f) * k + c.x, (p.y - Screen.height / 2f) * k + c.y, p.z + c.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public void Render() { }
    }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public sealed class Canvas : Behaviour
    {
        RenderMode m_renderMode; Camera m_worldCamera; int m_sortingOrder; bool m_overrideSorting; float m_scaleFactor = 1f; string m_sortingLayerName = "Default"; float m_planeDistance = 100f;
        public RenderMode renderMode { get { return m_renderMode; } set { m_renderMode = value; } }
        public Camera worldCamera { get { return m_worldCamera; } set { m_worldCamera = value; } }
        public int sortingOrder { get { return m_sortingOrder; } set { m_sortingOrder = value; } }
        public bool overrideSorting { get { return m_overrideSorting; } set { m_overrideSorting = value; } }
        public float scaleFactor { get { return m_scaleFactor; } set { m_scaleFactor = value; } }
        public string sortingLayerName { get { return m_sortingLayerName; } set { m_sortingLayerName = value; } }
        public float planeDistance { get { return m_planeDistance; } set { m_planeDistance = value; } }
        public bool isRootCanvas { get { var p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }
        public static void ForceUpdateCanvases() { }
    }
    public sealed class CanvasGroup : Behaviour
    {
        float m_alpha = 1f; bool m_interactable = true, m_blocksRaycasts = true, m_ignoreParentGroups;
        public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_interactable; } set { m_interactable = value; } }
        public bool blocksRaycasts { get { return m_blocksRaycasts; } set { m_blocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_ignoreParentGroups; } set { m_ignoreParentGroups = value; } }
    }
    public sealed class CanvasRenderer : Component
    {
        Color m_color = Color.white; float m_alpha = 1f;
        public void SetColor(Color color) { m_color = color; }
        public Color GetColor() { return m_color; }
        public void SetAlpha(float alpha) { m_alpha = alpha; }
        public float GetAlpha() { return m_alpha; }
        public bool cull { get; set; }
        public void Clear() { }
    }

    // ---------------- particles
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public struct MinMaxGradient
    {
        Color m_colorMin, m_colorMax; ParticleSystemGradientMode m_mode;
        public MinMaxGradient(Color color) { m_colorMin = m_colorMax = color; m_mode = ParticleSystemGradientMode.Color; }
        public MinMaxGradient(Color min, Color max) { m_colorMin = min; m_colorMax = max; m_mode = ParticleSystemGradientMode.TwoColors; }
        public Color color { get { return m_colorMax; } set { m_colorMax = value; } }
        public Color colorMin { get { return m_colorMin; } set { m_colorMin = value; } }
        public Color colorMax { get { return m_colorMax; } set { m_colorMax = value; } }
        public ParticleSystemGradientMode mode { get { return m_mode; } set { m_mode = value; } }
        public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
    }
    public struct MinMaxCurve
    {
        float m_min, m_max; ParticleSystemCurveMode m_mode;
        public MinMaxCurve(float constant) { m_min = m_max = constant; m_mode = ParticleSystemCurveMode.Constant; }
        public MinMaxCurve(float min, float max) { m_min = min; m_max = max; m_mode = ParticleSystemCurveMode.TwoConstants; }
        public float constant { get { return m_max; } set { m_max = value; } }
        public float constantMin { get { return m_min; } set { m_min = value; } }
        public float constantMax { get { return m_max; } set { m_max = value; } }
        public ParticleSystemCurveMode mode { get { return m_mode; } set { m_mode = value; } }
        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }
    public sealed class ParticleSystem : Component
    {
        internal MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        internal MinMaxCurve m_startSize = 1f, m_startSpeed = 5f, m_startLifetime = 5f, m_startRotation = 0f;
        internal float m_duration = 5f, m_simulationSpeed = 1f; internal bool m_loop = true, m_playOnAwake = true;
        internal int m_maxParticles = 1000; internal ParticleSystemSimulationSpace m_simulationSpace; internal ParticleSystemStopAction m_stopAction;
        [NonSerialized] bool m_playing, m_paused, m_emitting; [NonSerialized] float m_time; [NonSerialized] int m_count;

        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public MinMaxGradient startColor { get { return m_ps.m_startColor; } set { m_ps.m_startColor = value; } }
            public MinMaxCurve startSize { get { return m_ps.m_startSize; } set { m_ps.m_startSize = value; } }
            public MinMaxCurve startSpeed { get { return m_ps.m_startSpeed; } set { m_ps.m_startSpeed = value; } }
            public MinMaxCurve startLifetime { get { return m_ps.m_startLifetime; } set { m_ps.m_startLifetime = value; } }
            public MinMaxCurve startRotation { get { return m_ps.m_startRotation; } set { m_ps.m_startRotation = value; } }
            public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public bool playOnAwake { get { return m_ps.m_playOnAwake; } set { m_ps.m_playOnAwake = value; } }
            public float simulationSpeed { get { return m_ps.m_simulationSpeed; } set { m_ps.m_simulationSpeed = value; } }
            public int maxParticles { get { return m_ps.m_maxParticles; } set { m_ps.m_maxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_ps.m_simulationSpace; } set { m_ps.m_simulationSpace = value; } }
            public ParticleSystemStopAction stopAction { get { return m_ps.m_stopAction; } set { m_ps.m_stopAction = value; } }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get { return m_ps.m_emissionEnabled; } set { m_ps.m_emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_ps.m_rate; } set { m_ps.m_rate = value; } }
        }
        internal bool m_emissionEnabled = true; internal MinMaxCurve m_rate = 10f;
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return m_playing && !m_paused; } }
        public bool isPaused { get { return m_paused; } }
        public bool isStopped { get { return !m_playing; } }
        public bool isEmitting { get { return m_emitting; } }
        public int particleCount { get { return m_count; } }
        public float time { get { return m_time; } set { m_time = value; } }
        [Obsolete] public Color startColor { get { return m_startColor.color; } set { m_startColor = value; } }
        IEnumerable<ParticleSystem> Tree(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Tree(withChildren)) { p.m_playing = true; p.m_paused = false; p.m_emitting = true; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (var p in Tree(withChildren)) { p.m_playing = false; p.m_paused = false; p.m_emitting = false; p.m_time = 0; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.m_count = 0; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var p in Tree(withChildren)) if (p.m_playing) p.m_paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (var p in Tree(withChildren)) p.m_count = 0; }
        /// <summary>
        /// Only raises the count in this stub; particles never age or die, so particleCount drops
        /// only through Clear or Stop with StopEmittingAndClear, unlike Unity.
        /// </summary>
        public void Emit(int count) { m_count += count; }
        /// <summary>
        /// This stub only moves time and ignores withChildren; no particles are spawned or
        /// advanced, unlike Unity, which runs the simulation.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { m_time = restart ? t : m_time + t; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return Tree(withChildren).Any(p => p.m_playing || p.m_count > 0); }
        // playOnAwake: a particle system starts playing when its object becomes active, as in Unity
        internal void OnActivated() { if (m_playOnAwake) Play(false); }
    }
    public sealed class ParticleSystemRenderer : Renderer { }

    // ---------------- audio
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_clip; float m_volume = 1f, m_pitch = 1f; bool m_loop, m_mute, m_playOnAwake = true; float m_spatialBlend;
        [NonSerialized] bool m_playing; [NonSerialized] double m_endTime; [NonSerialized] AudioClip m_lastOneShot;
        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_pitch; } set { m_pitch = value; } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool mute { get { return m_mute; } set { m_mute = value; } }
        public bool playOnAwake { get { return m_playOnAwake; } set { m_playOnAwake = value; } }
        public float spatialBlend { get { return m_spatialBlend; } set { m_spatialBlend = value; } }
        public float time { get; set; }
        /// <summary>True from Play until the clip's length has passed (for ever while looping), or Stop.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_playing) return false;
                if (!m_loop && m_clip != null && Time.s_time >= m_endTime) m_playing = false;
                return m_playing && isActiveAndEnabled;
            }
        }
        /// <summary>The clip last given to PlayOneShot.</summary>
        internal AudioClip lastOneShot { get { return m_lastOneShot; } }
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_playing = true; m_endTime = Time.s_time + (m_clip != null ? m_clip.length / Math.Max(0.01f, Math.Abs(m_pitch)) : 0);
        }
        /// <summary>
        /// The delay is ignored and playback starts at once in this stub, unlike Unity, which waits
        /// before starting.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        /// <summary>
        /// In this stub, playback is not resumed from the paused point: the end time set by Play is
        /// kept, so a non-looping clip can already count as finished, unlike Unity.
        /// </summary>
        public void UnPause() { if (m_clip != null) m_playing = true; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            m_lastOneShot = clip;
        }
        /// <summary>
        /// Both overloads do nothing in this stub, unlike Unity, which creates a temporary object
        /// with an AudioSource to play the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    // ---------------- animation
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public sealed class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
        public string name { get; set; }
        public AnimationClip clip { get; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get { return clip != null && clip.length > 0 ? time / clip.length : 0; } set { time = value * (clip != null ? clip.length : 1); } }
        public float length { get { return clip != null ? clip.length : 0; } }
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>Legacy Animation: a state per clip name; Play marks the state playing, for the clip's length (scaled time).</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        AnimationClip m_clip; bool m_playAutomatically = true; WrapMode m_wrapMode;
        [NonSerialized] readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        [NonSerialized] string m_playing; [NonSerialized] double m_end;
        public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }
        public bool playAutomatically { get { return m_playAutomatically; } set { m_playAutomatically = value; } }
        public WrapMode wrapMode { get { return m_wrapMode; } set { m_wrapMode = value; } }
        /// <summary>A state named after any clip asked for: the clips themselves are absent here.</summary>
        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name)
        {
            if (!m_states.TryGetValue(name, out var s))
                m_states[name] = s = new AnimationState(name, m_clip != null && m_clip.name == name ? m_clip : new AnimationClip { name = name });
            return s;
        }
        public bool isPlaying { get { Expire(); return m_playing != null; } }
        public bool IsPlaying(string name) { Expire(); return m_playing == name; }
        void Expire()
        {
            if (m_playing == null) return;
            var s = State(m_playing);
            bool loops = (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || m_wrapMode == WrapMode.Loop || m_wrapMode == WrapMode.PingPong);
            if (!loops && Time.s_time >= m_end) { s.enabled = false; m_playing = null; }
        }
        public bool Play() { return m_clip != null && Play(m_clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// In this stub, any non-empty name plays, because State makes a state for unknown names,
        /// unlike Unity, which returns false when no clip of that name exists.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            if (!isActiveAndEnabled || string.IsNullOrEmpty(animation)) return false;
            if (m_playing != null) State(m_playing).enabled = false;
            var s = State(animation);
            s.enabled = true; s.time = 0;
            m_playing = animation;
            m_end = Time.s_time + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
            return true;
        }
        /// <summary>
        /// In this stub, the animation is dropped if something is still playing, unlike Unity,
        /// which queues it to start after the current one.
        /// </summary>
        public void PlayQueued(string animation) { if (!isPlaying) Play(animation); }
        /// <summary>
        /// The fade is skipped and the animation switches at once in this stub, unlike Unity, which
        /// blends weights over the fade length.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { if (m_playing != null) State(m_playing).enabled = false; m_playing = null; }
        public void Stop(string name) { if (m_playing == name) Stop(); }
        public void Rewind() { foreach (var s in m_states.Values) s.time = 0; }
        public void Sample() { }
        public void AddClip(AnimationClip clip, string newName) { m_states[newName] = new AnimationState(newName, clip); }
        public void RemoveClip(string clipName) { m_states.Remove(clipName); }
        public int GetClipCount() { return m_states.Count; }
        public IEnumerator GetEnumerator() { return m_states.Values.ToList().GetEnumerator(); }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name; internal float m_normalizedTime, m_length, m_speed; internal bool m_loop;
        public bool IsName(string name) { return name == m_name || (m_name != null && name.EndsWith("." + m_name)); }
        /// <summary>
        /// Always false in this stub, unlike Unity, which compares the tag of the current state.
        /// </summary>
        public bool IsTag(string tag) { return false; }
        public float normalizedTime { get { return m_normalizedTime; } }
        public float length { get { return m_length; } }
        public float speed { get { return m_speed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return m_loop; } }
        public int shortNameHash { get { return Animator.StringToHash(m_name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_name ?? "")); } }
    }
    public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } public float weight { get; internal set; } }

    /// <summary>Reports the state last played (per layer) and the parameters set; states last one second of scaled time.</summary>
    public sealed class Animator : Behaviour
    {
        RuntimeAnimatorController m_controller; float m_speed = 1f; bool m_applyRootMotion;
        AnimatorUpdateMode m_updateMode; AnimatorCullingMode m_cullingMode;
        [NonSerialized] readonly Dictionary<int, (string name, double start, float offset)> m_layers = new Dictionary<int, (string, double, float)>();
        [NonSerialized] readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get { return m_controller; } set { m_controller = value; } }
        public float speed { get { return m_speed; } set { m_speed = value; } }
        public bool applyRootMotion { get { return m_applyRootMotion; } set { m_applyRootMotion = value; } }
        public AnimatorUpdateMode updateMode { get { return m_updateMode; } set { m_updateMode = value; } }
        public AnimatorCullingMode cullingMode { get { return m_cullingMode; } set { m_cullingMode = value; } }
        public bool isInitialized { get { return isActiveAndEnabled; } }
        public int layerCount { get { return 1; } }
        public static int StringToHash(string name) { unchecked { int h = 0; foreach (var ch in name) h = h * 31 + ch; return h; } }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var now = m_updateMode == AnimatorUpdateMode.UnscaledTime ? Time.s_unscaledTime : Time.s_time;
            m_layers[layer < 0 ? 0 : layer] = (stateName, now, float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime);
        }
        /// <summary>
        /// The hash is stored as its decimal text in this stub, so IsName with the original state
        /// name does not match afterwards, unlike Unity, which resolves the hash to the state.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateNameHash.ToString(), layer, normalizedTime); }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Play(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!m_layers.TryGetValue(layerIndex, out var st)) return new AnimatorStateInfo { m_name = "", m_length = 1f, m_speed = m_speed };
            var now = m_updateMode == AnimatorUpdateMode.UnscaledTime ? Time.s_unscaledTime : Time.s_time;
            return new AnimatorStateInfo { m_name = st.name, m_length = 1f, m_speed = m_speed, m_normalizedTime = st.offset + (float)(now - st.start) * m_speed };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_name = "" }; }
        /// <summary>
        /// This stub never reports a transition, and the next call gives no clips, unlike Unity.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        /// <summary>
        /// In this stub, a trigger stays set until ResetTrigger and reads as true through GetBool,
        /// unlike Unity, where a transition consumes the trigger.
        /// </summary>
        public void SetTrigger(string name) { m_params[name] = true; }
        public void ResetTrigger(string name) { m_params.Remove(name); }
        public void SetBool(string name, bool value) { m_params[name] = value; }
        public bool GetBool(string name) { return m_params.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { m_params[name] = value; }
        public int GetInteger(string name) { return m_params.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { m_params[name] = value; }
        public float GetFloat(string name) { return m_params.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void Rebind() { m_layers.Clear(); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which advances the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep, Zero, Replace, IncrementSaturate, DecrementSaturate, Invert, IncrementWrap, DecrementWrap }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    [Flags] public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
    public enum BlendMode { Zero, One, DstColor, SrcColor, OneMinusDstColor, SrcAlpha, OneMinusSrcColor, DstAlpha, OneMinusDstAlpha, SrcAlphaSaturate, OneMinusSrcAlpha }
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public class SortingGroup : Behaviour { public int sortingOrder { get; set; } public string sortingLayerName { get; set; } = "Default"; }
}
