// Stand-in Unity player (host): the touch screen and display. A touch reaches a widget as NGUI's camera
// delivers it (OnPress, then OnClick); the display is the text of every visible label and input field,
// the name of every picture shown and how full a partly filled sprite is.
using System.Text;
using UnityEngine;

static class Device
{
	static bool Active(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (!t.gameObject.activeSelf) return false;
		return true;
	}

	// Active, and not faded out by its own or any enclosing widget or panel.
	static bool Visible(GameObject go)
	{
		if (!Active(go)) return false;
		float alpha = 1f;
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (UIRect rect in t.GetComponents<UIRect>())
				alpha *= rect.enabled ? rect.alpha : 0f;
		return alpha > 0.01f;
	}

	// What a player would call it: the button (or the touchable figure on the field) it sits on, else its own name.
	static string Name(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<Collider>() != null || t.GetComponent<Collider2D>() != null) return t.name;
		return go.name;
	}

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in EngineHost.AllGameObjects)
		{
			if (!Visible(go)) continue;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				sb.Append('[').Append(Name(go)).Append("] ").Append(label.text.Replace("\n", " / ")).Append('\n');
			// A partly filled sprite (a cooldown running down) shows how full it is.
			UIBasicSprite sprite = go.GetComponent<UIBasicSprite>();
			if (sprite != null && sprite.fillAmount > 0f && sprite.fillAmount < 1f)
				sb.Append('[').Append(Name(go)).Append("] ").Append(go.name).Append(' ').Append((int)System.Math.Ceiling(sprite.fillAmount * 100f)).Append("%\n");
			UITexture picture = go.GetComponent<UITexture>();
			if (picture != null && picture.mainTexture != null && !string.IsNullOrEmpty(picture.mainTexture.name))
				sb.Append('[').Append(Name(go)).Append("] picture: ").Append(picture.mainTexture.name).Append('\n');
			UIInput input = go.GetComponent<UIInput>();
			if (input != null) sb.Append('[').Append(go.name).Append("] input: ").Append(input.value).Append('\n');
		}
		return sb.ToString();
	}

	// A name, or a path whose earlier parts name enclosing objects ("Cell_1/Button_Draw").
	static bool Named(GameObject go, string name)
	{
		string[] parts = name.Split('/');
		if (go.name != parts[parts.Length - 1]) return false;
		Transform t = go.transform.parent;
		for (int i = parts.Length - 2; i >= 0; i--)
		{
			while (t != null && t.name != parts[i]) t = t.parent;
			if (t == null) return false;
			t = t.parent;
		}
		return true;
	}

	// The visible object of that name that a touch would hit: one with an enabled collider first, the latest one.
	static GameObject Find(string name)
	{
		GameObject found = null;
		bool hit = false;
		foreach (GameObject go in EngineHost.AllGameObjects)
		{
			if (!Named(go, name) || !Visible(go)) continue;
			Collider collider = go.GetComponent<Collider>();
			bool h = collider != null && collider.enabled;
			if (h || !hit)
			{
				found = go;
				hit = h;
			}
		}
		return found;
	}

	public static string Click(string name)
	{
		GameObject go = Find(name);
		if (go == null) return "nothing named " + name + " on the screen";
		// A touch does not reach a widget whose collider is switched off (a disabled button).
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return name + " does not respond";
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return null;
	}

	public static string Type(string name, string text)
	{
		GameObject go = Find(name);
		UIInput input = go == null ? null : go.GetComponentInChildren<UIInput>();
		if (input == null) return "no input field named " + name + " on the screen";
		input.value = text;
		return null;
	}

	public static string Slide(string name, float value)
	{
		GameObject go = Find(name);
		UISlider slider = go == null ? null : go.GetComponentInChildren<UISlider>();
		if (slider == null) return "no slider named " + name + " on the screen";
		slider.value = value;
		return null;
	}
}
