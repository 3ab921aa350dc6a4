/*
 * Runs a zoom-in dialog: a second camera grows from a point over m_origin to a centered screen
 * rectangle while a frame scales up and moves to the world origin, then both shrink back on close.
 * Awake hides the camera and frame, scales the camera and root by m_scalingFactor, and works out
 * the open rectangle. Open and Close are coroutines that toggle the blocker, move the hierarchy
 * under m_root between zoomup and normal layers, and broadcast messages into it. The static
 * Current is set only once opening finishes and is cleared as closing starts; ZoomupBlocker reads
 * it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Zoomup/Zoomup")]
public class Zoomup : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances, and each Awake overwrites it with the same value: the design ratio
    /// when letterboxed, otherwise the screen's width over its height.
    /// </summary>
    protected static float m_zoomupAspect;

	public Transform m_origin;
	public Transform m_root;
	public float m_zoomTime = .5f;
	public GameObject m_blocker;
	public Transform m_frame;
    public float m_scalingFactor = 1f;

    /// <summary>
    /// Open rectangle in screen pixels. Awake builds it, and it is the end of the open tween and
    /// the start of the close tween.
    /// </summary>
    private Rect m_openRect;
	protected bool m_transitioning = false;
	public static Zoomup Current {get; private set;}

	public bool Transitioning
	{
		get {return m_transitioning;}
	}

	[ContextMenu("Copy Open Rect to Camera")]
	public void CopyOpenRect()
	{
		// Divides each part of the open rectangle by the design resolution to get a normalized
		// camera rect.
		camera.rect = new Rect(
			m_openRect.x / SystemGUI.DesignResolution.x,
			m_openRect.y / SystemGUI.DesignResolution.y,
			m_openRect.width / SystemGUI.DesignResolution.x,
			m_openRect.height / SystemGUI.DesignResolution.y);
	}

	protected void Awake()
	{
        // I want scaled Zooms to look the same but bigger, not just stretch things out.
        camera.orthographicSize *= m_scalingFactor;
        // Vector3.Scale multiplies per component, so the root's x and y grow by m_scalingFactor
        // while z is unchanged.
        Vector3 v = m_root.localScale;
        v.Scale(new Vector3(m_scalingFactor, m_scalingFactor, 1f));
        m_root.localScale = v;
		camera.enabled = false;
		foreach(var r in m_frame.GetComponentsInChildren<MeshRenderer>())
		{
			r.enabled = false;
		}
		// The blocker and the root hierarchy start on their closed layers, the same state _Close
		// leaves them in.
		m_blocker.layer = Layer.Inventory;
		SwitchFromZoomupLayer(m_root);
        if(SystemInfox.IsD3D) // Hurray for the "Half-texel"
            transform.Translate(new Vector3(0.5f, 0.5f, 0f));

        m_zoomupAspect = SystemGUI.ScreenLetterboxed ? SystemGUI.DesignAspectRatio : ((float)Screen.width/Screen.height);

        // A Zoomup dialog should cover the center of the screen.
        float totalHeight = Screen.height/1.6f*m_scalingFactor;
        // With a 1600 pixel high screen and scaling 1, the height is 1000. At aspect 1.6 the width
        // is 1600, so on a 1920 wide screen x is 160 and y is 300, which centers the rect.
        float totalWidth = (SystemGUI.ScreenLetterboxed ? SystemGUI.DesignAspectRatio : ((float)Screen.width/Screen.height))*totalHeight;
        float x = (Screen.width-totalWidth)/2;
        float y = (Screen.height-totalHeight)/2;

		m_openRect = new Rect(x, y, totalWidth, totalHeight);
	}

	protected void SetBlockerZ(float newZ)
	{
		Vector3 v = m_blocker.transform.position;
		v.z = newZ;
		m_blocker.transform.position = v;
	}

	public void Open()
	{
		StartCoroutine(_Open());
	}

	protected IEnumerator _Open()
	{
		m_transitioning = true;
		SwitchToZoomupLayer(m_root);
		m_root.BroadcastMessage("OnZoomupBeganOpening", null, SendMessageOptions.DontRequireReceiver);
		m_blocker.layer = Layer.Default;
		// The blocker sits at z -2000 during a transition and moves to -1000 once opening has
		// finished.
		SetBlockerZ(-2000);
		foreach(var r in m_frame.GetComponentsInChildren<MeshRenderer>())
		{
			r.enabled = true;
		}
		camera.enabled = true;
		float startTime = Time.time;
		// The tween starts from a 2 by 2 pixel rect at m_origin's position on the main camera's
		// screen, so the dialog seems to grow out of that point.
		Vector2 screenPosition = Camera.main.WorldToScreenPoint(m_origin.position);
		Rect originRect = new Rect(screenPosition.x, screenPosition.y, 2, 2);
		Vector3 frameOriginPosition = new Vector3(m_origin.position.x, m_origin.position.y, m_frame.position.z);
		Vector3 frameOpenPosition = new Vector3(0, 0, m_frame.position.z);
		while(Time.time-startTime<m_zoomTime)
		{
			// t runs from 0 toward 1 and is smoothed before it drives the rect, the frame's
			// position and the frame's scale. The loop stops once m_zoomTime seconds pass, so the
			// lines after it snap every value to its end.
			float t = (Time.time-startTime)/m_zoomTime;
			t = Mathfx.SmoothStep01(t);
			camera.pixelRect = Mathfx.Lerp(originRect, m_openRect, t);
			// Fixes the projection aspect to m_zoomupAspect rather than letting it follow the
			// shape of the growing rect.
			camera.aspect = m_zoomupAspect;
			m_frame.position = Vector3.Lerp(frameOriginPosition, frameOpenPosition, t);
			m_frame.transform.localScale = Vector3.one*t*m_scalingFactor;
			yield return 0;
		}
		camera.pixelRect = m_openRect;
		camera.aspect = m_zoomupAspect;
		m_frame.position = frameOpenPosition;
		m_frame.transform.localScale = Vector3.one*m_scalingFactor;
		// Current is published only after the open finishes, so the blocker cannot close a dialog
		// that is still opening.
		Current = this;
		m_root.BroadcastMessage("OnZoomupFinishedOpening", null, SendMessageOptions.DontRequireReceiver);
		m_transitioning = false;
		SetBlockerZ(-1000);
	}

	/// <summary>
	/// Recursively moves every object under parent to a zoomup layer: objects on either wide layer
	/// go to WideBack, and all others go to ZoomupBack.
	/// </summary>
	protected void SwitchToZoomupLayer(Transform parent)
	{
		if(parent.gameObject.layer == Layer.WideBack || parent.gameObject.layer == Layer.WideFront)
		{
			parent.gameObject.layer = Layer.WideBack;
		}
		else
		{
			parent.gameObject.layer = Layer.ZoomupBack;
		}
		foreach(Transform child in parent)
			SwitchToZoomupLayer(child);
	}

	/// <summary>
	/// Returns the Coroutine so callers can yield until the close finishes.
	/// </summary>
	public Coroutine Close()
	{
		return StartCoroutine(_Close());
	}

	protected IEnumerator _Close()
	{
		SetBlockerZ(-2000);
		m_transitioning = true;
		// Current is cleared first, so blocker input cannot start a second close while this one
		// runs.
		Current = null;
		float startTime = Time.time;
		Vector2 screenPosition = Camera.main.WorldToScreenPoint(m_origin.position);
		Rect originRect = new Rect(screenPosition.x, screenPosition.y, 2f, 2f);
		Vector3 frameOriginPosition = new Vector3(m_origin.position.x, m_origin.position.y, m_frame.position.z);
		Vector3 frameOpenPosition = new Vector3(0, 0, m_frame.position.z);
		while(Time.time-startTime<m_zoomTime)
		{
			float t = (Time.time-startTime)/m_zoomTime;
			t = Mathfx.SmoothStep01(t);
			camera.pixelRect = Mathfx.Lerp(m_openRect, originRect, t);
			camera.aspect = m_zoomupAspect;
			m_frame.position = Vector3.Lerp(frameOpenPosition, frameOriginPosition, t);
			m_frame.localScale = Vector3.one*(1f-t);
			m_frame.transform.localScale = Vector3.one*(1f - t)*m_scalingFactor;
			yield return 0;
		}
		camera.pixelRect = originRect;
		camera.aspect = m_zoomupAspect;
		m_frame.position = frameOriginPosition;
		m_frame.localScale = Vector3.zero;
		foreach(var r in m_frame.GetComponentsInChildren<MeshRenderer>())
		{
			r.enabled = false;
		}
		camera.enabled = false;
		// Restores the closed state Awake set up: frame renderers and camera off, the blocker back
		// on Inventory, and the root hierarchy moved off the zoomup layers.
		m_blocker.layer = Layer.Inventory;
		SwitchFromZoomupLayer(m_root);
		m_root.BroadcastMessage("OnZoomupFinishedClosing", null, SendMessageOptions.DontRequireReceiver);
		m_transitioning = false;
	}

	/// <summary>
	/// Reverses SwitchToZoomupLayer: wide-layer objects go to WideFront and everything else goes to
	/// Scroll. Objects that sat on some other layer before opening therefore come back on Scroll.
	/// </summary>
	protected void SwitchFromZoomupLayer(Transform parent)
	{
		if(parent.gameObject.layer == Layer.WideBack || parent.gameObject.layer == Layer.WideFront)
		{
			parent.gameObject.layer = Layer.WideFront;
		}
		else
		{
			parent.gameObject.layer = Layer.Scroll;
		}
		foreach(Transform child in parent)
			SwitchFromZoomupLayer(child);
	}
}
