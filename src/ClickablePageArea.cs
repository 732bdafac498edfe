/*
 * Turns a rectangle on a page into a clickable, hoverable area tagged with a metadata string.
 * InitArea places it and adds a transparent sprite and a matching collider. Mouse events then
 * raise OnAreaClick, OnAreaOver and OnAreaExit and toggle a grey overlay, all only while
 * CaptureEvents is true.
 */
using UnityEngine;
using EduUtils.Events;

public class ClickablePageArea : MonoBehaviour
{
    [SerializeField][ReadOnly] string _metadata;
    public string Metadata { get => _metadata; private set => _metadata = value; }

    public event System.Action<string> OnAreaClick;
    public event System.Action<string> OnAreaOver;
    public event System.Action OnAreaExit;

    SpriteRenderer _areaRenderer;
    Vector4 _overlayColorVector = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);
    public bool CaptureEvents = true;

    public void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnBookAreaClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    public void InitArea(Rect rect, string metadata)
    {
        Metadata = metadata;

        //REPOSITION
        transform.position = rect.center;

        // LOAD AND INIT THE RENDERER

        string renderLayer = "layer5";

        var overlaySprite =
            Sprite.Create(
                Resources.Load<Texture2D>("Draw/rect"),
                new Rect(0, 0, rect.width * 100, rect.height * 100),
                new Vector2(.5f, .5f));

        _areaRenderer = gameObject.AddComponent<SpriteRenderer>();
        _areaRenderer.sprite = overlaySprite;
        _areaRenderer.sortingLayerName = renderLayer;
        _areaRenderer.color = Vector4.zero;

        // ADD THE BOXCOLLIDER
        var col = gameObject.AddComponent<BoxCollider2D>();
        // The collider takes the renderer bounds so its clickable size matches the sprite.
        col.size = _areaRenderer.bounds.size;
    }

    void OnBookAreaClick(GameObject target, MouseEventType type)
    {
        
        if (type == MouseEventType.UP && CaptureEvents)
        {
            OnAreaClick?.Invoke(Metadata);
        }

        if (type == MouseEventType.OVER && CaptureEvents)
        {
            OnAreaOver?.Invoke(Metadata);

            ShowOverlay(true);
        }
        else if (type == MouseEventType.EXIT && CaptureEvents)
        {
            OnAreaExit?.Invoke();

            ShowOverlay(false);
        }
    }

    public void ShowOverlay(bool show)
    {
        // Requires InitArea to have run first, since InitArea creates the renderer. A zero colour
        // makes the area invisible.
        _areaRenderer.color = show ? _overlayColorVector : Vector4.zero;
    }
}
