/*
 * Places a widget once at start by setting its local x and y from an alignment, its size and an
 * offset, treating local coordinates as pixels centred on the origin.
 */
using UnityEngine;

public class WidgetPos : MonoBehaviour {

	public float xScale;

	public float yScale;

	public float xOffset;

	public float yOffset;

	public HorizontalPos horizontalPos = HorizontalPos.Center;

	public VerticalPos verticalPos = VerticalPos.Middle;

	private float sWidth;

	// Use this for initialization
	void Start () {
		// When neither size is set, both come from a child named Background, which must then
		// exist.
		if (xScale==0&&yScale==0)
		{
			Transform bg = transform.FindChild("Background");
			xScale = bg.localScale.x;
			yScale = bg.localScale.y;
		}

		// Horizontal extent is capped at 480, while vertical placement uses the full screen
		// height.
		if (Screen.width < 481) {
			sWidth = Screen.width;
		} else {
			sWidth = 480;
		}

		switch (horizontalPos)
		{
		case HorizontalPos.Left:
			// The left edge lands on the left bound: for width 480 and xScale 100, x = -240 + 50 +
			// xOffset = -190 + xOffset.
			float x = -sWidth * 0.5f + xScale * 0.5f + xOffset;
			Vector3 p = transform.localPosition;
			p.x = x;
			transform.localPosition=p;
			break;
		case HorizontalPos.Center:
			float x1 = xOffset;
			Vector3 p1 = transform.localPosition;
			p1.x = x1;
			transform.localPosition=p1;
			break;
		case HorizontalPos.Right:
			float x2 = sWidth * 0.5f - xScale * 0.5f + xOffset;
			Vector3 p2 = transform.localPosition;
			p2.x = x2;
			transform.localPosition=p2;
			break;
		default:
			float x3 = xOffset;
			Vector3 p3 = transform.localPosition;
			p3.x = x3;
			transform.localPosition=p3;
			break;
		}

		switch (verticalPos)
		{
		case VerticalPos.Top:
			float y = Screen.height * 0.5f - yScale * 0.5f + yOffset;
			Vector3 p= transform.localPosition;
			p.y = y;
			transform.localPosition = p;
			break;
		case VerticalPos.Middle:
			float y1 = yOffset;
			Vector3 p1 = transform.localPosition;
			p1.y = y1;
			transform.localPosition=p1;
			break;
		case VerticalPos.Bottom:
			// This mirrors Top: for height 800 and yScale 60, y = -400 + 30 + yOffset.
			float y2 = -Screen.height * 0.5f + yScale * 0.5f + yOffset;
			Vector3 p2 = transform.localPosition;
			p2.y = y2;
			transform.localPosition=p2;
			break;
		default:
			float y3 = yOffset;
			Vector3 p3 = transform.localPosition;
			p3.y = y3;
			transform.localPosition=p3;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
