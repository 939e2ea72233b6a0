// Stand-in for Unity's uGUI (UnityEngine.UI) and UnityEngine.EventSystems: UIBehaviour, Graphic, Text,
// Image, RawImage, Mask, Selectable, Button, Toggle/ToggleGroup, Slider, InputField, ScrollRect,
// Outline/Shadow, and the pointer event interfaces. Values and events behave as in uGUI; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return m_destroyed; }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is ignored and currentInputModule stays null in this stub,
        /// unlike Unity, where it gives that event system's current input module.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { currentInputModule = null; }
        public object currentInputModule { get; }
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public void Reset() { used = false; }
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject rawPointerPress { get; set; }
        public Camera pressEventCamera { get; set; }
        public Camera enterEventCamera { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject m_selected;
        public GameObject currentSelectedGameObject { get { return m_selected; } }
        public GameObject firstSelectedGameObject { get; set; }
        public bool sendNavigationEvents { get; set; } = true;
        /// <summary>
        /// Always false in this stub, whereas Unity reports true while a SetSelectedGameObject call
        /// is under way.
        /// </summary>
        public bool alreadySelecting { get { return false; } }
        /// <summary>
        /// Both overloads only store the object in this stub. Unity's SetSelectedGameObject also
        /// sends OnDeselect to the previously selected object and OnSelect to the new one, so
        /// ISelectHandler and IDeselectHandler are never reached through this stub.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { m_selected = selected; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { m_selected = selected; }
        /// <summary>
        /// Both overloads always give false in this stub, unlike Unity, which asks the current
        /// input module whether the pointer is over an object.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
        protected override void OnEnable() { if (current == null) current = this; }
        protected override void OnDisable() { if (current == this) current = null; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            // An exception thrown by one handler escapes here and stops the remaining handlers,
            // whereas Unity's Execute catches and logs each handler's exception and goes on to the
            // next.
            var hs = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (var h in hs) functor(h, eventData);
            return hs.Count > 0;
        }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown((PointerEventData)e); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp((PointerEventData)e); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }
    }
}

namespace UnityEngine.UI
{
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }
    public interface IMaskable { void RecalculateMasking(); }
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white; bool m_RaycastTarget = true; Material m_Material;
        [NonSerialized] CanvasRenderer m_canvasRenderer;
        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial { get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); } }
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        /// <summary>The material set, or the default UI material when none is.</summary>
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
        public virtual Material materialForRendering { get { var m = material; foreach (var mod in GetComponents<IMaterialModifier>()) m = mod.GetModifiedMaterial(m); return m; } }
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public CanvasRenderer canvasRenderer { get { return m_canvasRenderer ?? (m_canvasRenderer = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>()); } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// Fixed at -1 in this stub. In Unity, depth is the canvas renderer's absolute depth once
        /// the graphic has been drawn.
        /// </summary>
        public int depth { get { return -1; } }
        /// <summary>
        /// These four are empty in this stub, whereas Unity's versions register the graphic for
        /// rebuild with the canvas update registry and raise its dirty callbacks.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
        /// <summary>
        /// The screen point and camera are ignored here, so any active, enabled graphic with
        /// raycastTarget set passes. Unity's Graphic.Raycast also consults ICanvasRaycastFilter
        /// components and CanvasGroups up the hierarchy.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled && m_RaycastTarget; }
        /// <summary>
        /// Both cross-fades apply the target at once and ignore duration and ignoreTimeScale,
        /// whereas Unity tweens the canvas renderer over the duration. CrossFadeColor here also
        /// sets the full color whatever useAlpha is.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { canvasRenderer.SetColor(targetColor); }
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
        public virtual void Rebuild(int update) { }
    }

    public abstract class MaskableGraphic : Graphic, IMaterialModifier, IMaskable
    {
        [NonSerialized] protected bool m_ShouldRecalculateStencil = true;
        [NonSerialized] protected Material m_MaskMaterial;
        [NonSerialized] protected int m_StencilValue;
        bool m_Maskable = true;
        public class CullStateChangedEvent : UnityEvent<bool> { }
        public CullStateChangedEvent onCullStateChanged { get; set; } = new CullStateChangedEvent();
        public bool maskable { get { return m_Maskable; } set { if (value != m_Maskable) { m_Maskable = value; m_ShouldRecalculateStencil = true; } } }
        /// <summary>The material drawn with; nothing is drawn here, so the base material as it is.</summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            // Unity's MaskableGraphic returns a shared stencil material from StencilMaterial.Add
            // when the graphic is maskable and sits under an active Mask. This stub never swaps
            // the material.
            return baseMaterial;
        }
        public virtual void RecalculateMasking() { m_ShouldRecalculateStencil = true; }
        public virtual void RecalculateClipping() { }
        protected override void OnEnable() { base.OnEnable(); m_ShouldRecalculateStencil = true; }
        protected override void OnDisable() { base.OnDisable(); m_ShouldRecalculateStencil = true; StencilMaterial.Remove(m_MaskMaterial); m_MaskMaterial = null; }
    }

    public static class MaskUtilities
    {
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Canvas found = null;
            for (var t = start; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled) { found = c; if (c.overrideSorting) break; }
            }
            return found != null ? found.transform : null;
        }
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter) return depth;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var m = t.GetComponent<Mask>();
                if (m != null && m.MaskEnabled() && m.graphic != null && m.graphic.IsActive()) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
        public static void NotifyStencilStateChanged(Component mask)
        {
            foreach (var m in mask.GetComponentsInChildren<IMaskable>(true)) m.RecalculateMasking();
        }
    }

    /// <summary>uGUI's shared stencil materials: one per (base material, settings), reference counted.</summary>
    public static class StencilMaterial
    {
        sealed class Entry { public Material base_, custom; public int count, stencilId, readMask, writeMask; public StencilOp op; public CompareFunction compare; public ColorWriteMask colorMask; }
        static readonly List<Entry> s_List = new List<Entry>();
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask)
        {
            return Add(baseMat, stencilID, operation, compareFunction, colorWriteMask, 255, 255);
        }
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if ((stencilID <= 0 && colorWriteMask == ColorWriteMask.All) || baseMat == null) return baseMat;
            foreach (var e in s_List)
                if (e.base_ == baseMat && e.stencilId == stencilID && e.op == operation && e.compare == compareFunction && e.readMask == readMask && e.writeMask == writeMask && e.colorMask == colorWriteMask)
                { e.count++; return e.custom; }
            var n = new Entry { base_ = baseMat, stencilId = stencilID, op = operation, compare = compareFunction, readMask = readMask, writeMask = writeMask, colorMask = colorWriteMask, count = 1 };
            n.custom = new Material(baseMat) { name = "Stencil Id:" + stencilID + ", Op:" + operation + ", Comp:" + compareFunction + ", WriteMask:" + writeMask + ", ReadMask:" + readMask + ", ColorMask:" + colorWriteMask + " (" + baseMat.name + ")" };
            n.custom.SetInt("_Stencil", stencilID); n.custom.SetInt("_StencilOp", (int)operation); n.custom.SetInt("_StencilComp", (int)compareFunction);
            n.custom.SetInt("_StencilReadMask", readMask); n.custom.SetInt("_StencilWriteMask", writeMask); n.custom.SetInt("_ColorMask", (int)colorWriteMask);
            s_List.Add(n);
            return n.custom;
        }
        public static void Remove(Material customMat)
        {
            if (customMat == null) return;
            var e = s_List.FirstOrDefault(x => x.custom == customMat);
            if (e == null) return;
            if (--e.count == 0) { Object.DestroyImmediate(e.custom); s_List.Remove(e); }
        }
        /// <summary>
        /// Only empties the list in this stub. Unity's ClearAll also destroys each shared stencil
        /// material it created.
        /// </summary>
        public static void ClearAll() { s_List.Clear(); }
    }

    public class Mask : UIBehaviour, IMaterialModifier, ICanvasRaycastFilter
    {
        bool m_ShowMaskGraphic = true;
        public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
        /// <summary>
        /// Returns the base material unchanged, unlike Unity's Mask, which returns stencil-writing
        /// materials so that children are clipped to it.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        protected override void OnEnable() { base.OnEnable(); MaskUtilities.NotifyStencilStateChanged(this); }
        protected override void OnDisable() { base.OnDisable(); MaskUtilities.NotifyStencilStateChanged(this); }
    }
    /// <summary>
    /// Does no clipping in this stub, whereas Unity's RectMask2D clips child graphics to its
    /// rectangle.
    /// </summary>
    public class RectMask2D : UIBehaviour { public RectTransform rectTransform { get { return transform as RectTransform; } } }

    public class Text : MaskableGraphic
    {
        string m_Text = ""; Font m_Font; int m_FontSize = 14, m_ResizeTextMinSize = 10, m_ResizeTextMaxSize = 40; FontStyle m_FontStyle; TextAnchor m_Alignment;
        bool m_RichText = true, m_BestFit; float m_LineSpacing = 1f; HorizontalWrapMode m_HorizontalOverflow; VerticalWrapMode m_VerticalOverflow;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
        public int resizeTextMinSize { get { return m_ResizeTextMinSize; } set { m_ResizeTextMinSize = value; } }
        public int resizeTextMaxSize { get { return m_ResizeTextMaxSize; } set { m_ResizeTextMaxSize = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }
        public bool alignByGeometry { get; set; }
        // a rough measure: half the font size per character, one line per newline
        public virtual float preferredWidth { get { return m_Text.Split('\n').Max(l => l.Length) * m_FontSize * 0.5f; } }
        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * m_FontSize * m_LineSpacing; } }
        public override string ToString() { return m_Text; }
    }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        Sprite m_Sprite; [NonSerialized] Sprite m_OverrideSprite; Type m_Type; bool m_PreserveAspect, m_FillCenter = true, m_FillClockwise = true, m_UseSpriteMesh;
        FillMethod m_FillMethod = FillMethod.Radial360; float m_FillAmount = 1f; int m_FillOrigin; float m_AlphaHitTestMinimumThreshold; float m_PixelsPerUnitMultiplier = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
        public bool fillCenter { get { return m_FillCenter; } set { m_FillCenter = value; } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
        public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }
        public bool useSpriteMesh { get { return m_UseSpriteMesh; } set { m_UseSpriteMesh = value; } }
        public float alphaHitTestMinimumThreshold { get { return m_AlphaHitTestMinimumThreshold; } set { m_AlphaHitTestMinimumThreshold = value; } }
        public float pixelsPerUnitMultiplier { get { return m_PixelsPerUnitMultiplier; } set { m_PixelsPerUnitMultiplier = value; } }
        /// <summary>
        /// Always false here, whereas Unity's Image reports whether the active sprite has a nonzero
        /// border.
        /// </summary>
        public bool hasBorder { get { return false; } }
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
        public override void SetNativeSize()
        {
            var s = overrideSprite;
            // This stub sizes the rect to the sprite's pixel rect as it is. Unity divides that
            // rect by the image's pixelsPerUnit and marks the graphic dirty.
            if (s != null && rectTransform != null) { rectTransform.anchorMax = rectTransform.anchorMin; rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height); }
        }
        /// <summary>
        /// Always true in this stub. When alphaHitTestMinimumThreshold is above zero, Unity reads
        /// the sprite texture's alpha at the point and rejects hits below the threshold.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
    }

    public class RawImage : MaskableGraphic
    {
        Texture m_Texture; Rect m_UVRect = new Rect(0, 0, 1, 1);
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
        public override Texture mainTexture { get { return m_Texture; } }
    }

    public abstract class BaseMeshEffect : UIBehaviour { public Graphic graphic { get { return GetComponent<Graphic>(); } } }
    /// <summary>
    /// No mesh is changed here. In Unity, Shadow and Outline add offset copies of the graphic's
    /// vertices tinted with effectColor.
    /// </summary>
    public class Shadow : BaseMeshEffect
    {
        Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f); Vector2 m_EffectDistance = new Vector2(1f, -1f); bool m_UseGraphicAlpha = true;
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
        public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } set { m_UseGraphicAlpha = value; } }
    }
    public class Outline : Shadow { }

    // ---------------- selectables
    public enum Transition { None, ColorTint, SpriteSwap, Animation }
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true; Graphic m_TargetGraphic; Transition m_Transition = Transition.ColorTint;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }
        /// <summary>Interactable, and no parent CanvasGroup forbids it.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            }
            return true;
        }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public static Selectable[] allSelectablesArray { get { return Object.FindObjectsOfType<Selectable>(); } }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        // a pointer click or submit reaches onClick only on an active, interactable button, as in uGUI
        void Press() { if (!IsActive() || !IsInteractable()) return; m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None, Fade }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
        }
        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            // The graphic's alpha is set at once whatever toggleTransition is, whereas Unity's
            // Fade transition cross-fades it over a short time.
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }
        protected override void OnEnable() { base.OnEnable(); SetToggleGroup(m_Group, false); }
        protected override void OnDisable() { SetToggleGroup(null, false); base.OnDisable(); }
        void InternalToggle() { if (!IsActive() || !IsInteractable()) return; isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] protected List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }
        protected override void Start() { EnsureValidState(); base.Start(); }
        protected override void OnEnable() { EnsureValidState(); base.OnEnable(); }
        void ValidateToggleIsInGroup(Toggle toggle)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
        }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            ValidateToggleIsInGroup(toggle);
            foreach (var t in m_Toggles.ToList())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void EnsureValidState()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0]);
            }
            var active = ActiveToggles().ToList();
            if (active.Count > 1)
            {
                var first = GetFirstActiveToggle();
                foreach (var t in active) if (t != first) t.isOn = false;
            }
        }
        public bool AnyTogglesOn() { return m_Toggles.Find(x => x.isOn) != null; }
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.Where(x => x.isOn); }
        public Toggle GetFirstActiveToggle() { return ActiveToggles().FirstOrDefault(); }
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var t in m_Toggles.ToList()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
            m_AllowSwitchOff = old;
        }
    }

    /// <summary>
    /// This stub's slider takes no pointer or drag input and never moves fillRect or handleRect.
    /// Unity's Slider handles drags and repositions both rects whenever the value changes.
    /// </summary>
    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        RectTransform m_FillRect, m_HandleRect; Direction m_Direction;
        float m_MinValue, m_MaxValue = 1f, m_Value; bool m_WholeNumbers;
        SliderEvent m_OnValueChanged = new SliderEvent();
        public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; } }
        public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; } }
        public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }
        float Clamp(float input) { var v = Mathf.Clamp(input, m_MinValue, m_MaxValue); return m_WholeNumbers ? Mathf.Round(v) : v; }
        protected virtual void Set(float input, bool sendCallback)
        {
            float n = Clamp(input);
            if (m_Value == n) return;
            m_Value = n;
            if (sendCallback) m_OnValueChanged.Invoke(n);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float m_Value; float m_Size = 0.2f;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value { get { return m_Value; } set { var v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public void SetValueWithoutNotify(float input) { m_Value = Mathf.Clamp01(input); }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum InputType { Standard, AutoCorrect, Password }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class EndEditEvent : UnityEvent<string> { }
        Text m_TextComponent; Graphic m_Placeholder; ContentType m_ContentType; LineType m_LineType; InputType m_InputType;
        int m_CharacterLimit; bool m_ReadOnly; string m_Text = "";
        SubmitEvent m_OnEndEdit = new SubmitEvent(); OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] bool m_focused;
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
        public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
        public InputType inputType { get { return m_InputType; } set { m_InputType = value; } }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, true); } }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public bool isFocused { get { return m_focused; } }
        public bool multiLine { get { return m_LineType != LineType.SingleLine; } }
        public int caretPosition { get; set; }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        [Obsolete] public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
        public string text { get { return m_Text; } set { SetText(value, true); } }
        public void SetTextWithoutNotify(string input) { SetText(input, false); }
        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            // contentType and inputType are not applied to the text here. Unity's InputField
            // validates each character against any non-standard contentType when text is set.
            if (m_LineType == LineType.SingleLine) value = value.Replace("\0", string.Empty).Replace("\n", "").Replace("\r", "");
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = value;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }
        /// <summary>
        /// Focus is taken at once in this stub. Unity defers activation to its next LateUpdate, so
        /// isFocused there stays false until then.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) m_focused = true; }
        public void DeactivateInputField()
        {
            if (!m_focused) return;
            m_focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
        public void ForceLabelUpdate() { if (m_TextComponent != null) m_TextComponent.text = m_Text; }
        protected override void OnDisable() { m_focused = false; base.OnDisable(); }
    }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        RectTransform m_Content, m_Viewport; bool m_Horizontal = true, m_Vertical = true, m_Inertia = true;
        MovementType m_MovementType = MovementType.Elastic; float m_Elasticity = 0.1f, m_DecelerationRate = 0.135f, m_ScrollSensitivity = 1f;
        Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] Vector2 m_Normalized = new Vector2(0, 1); [NonSerialized] Vector2 m_Velocity;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }
        public Vector2 normalizedPosition { get { return m_Normalized; } set { SetNormalized(value); } }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { SetNormalized(new Vector2(value, m_Normalized.y)); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { SetNormalized(new Vector2(m_Normalized.x, value)); } }
        /// <summary>
        /// Only the stored fractions change here and no content is moved. Unity derives normalized
        /// positions from the content bounds against the view and moves the content's anchored
        /// position when one is set.
        /// </summary>
        void SetNormalized(Vector2 v)
        {
            if (m_MovementType == MovementType.Clamped) v = new Vector2(Mathf.Clamp01(v.x), Mathf.Clamp01(v.y));
            if (v == m_Normalized) return;
            m_Normalized = v;
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(v.x);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(v.y);
            m_OnValueChanged.Invoke(v);
        }
        public void StopMovement() { m_Velocity = Vector2.zero; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1; public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1; public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1; public float flexibleHeight { get; set; } = -1;
    }
    public static class LayoutRebuilder
    {
        /// <summary>
        /// Both are empty, so this stub computes no layout, and its layout groups, fitters and
        /// layout elements only hold settings.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }
    public class GraphicRaycaster : UIBehaviour { public bool ignoreReversedGraphics { get; set; } = true; }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}
