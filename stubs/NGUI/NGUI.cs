// Stand-in for the NGUI user-interface kit: the widgets keep what the project writes into them.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIDraggablePanel : MonoBehaviour
{
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

public static class NGUITools
{
	/// <summary>The colour as six hex digits, RRGGBB, for a [RRGGBB] tag in label text.</summary>
	public static string EncodeColor(Color c)
	{
		return Channel(c.r) + Channel(c.g) + Channel(c.b);
	}

	private static string Channel(float value)
	{
		return ((int)Math.Round(Math.Clamp(value, 0f, 1f) * 255f)).ToString("X2");
	}
}
