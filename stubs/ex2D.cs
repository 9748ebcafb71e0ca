// Stand-in for ex2D, the sprite plug-in: its components as these scripts call them. They keep
// what they are set to (the sprite chosen, the animation playing, the text and colours) and
// draw nothing.
using System;
using UnityEngine;

// A sheet of sprites, found by name.
public class exAtlas {
	public string[] names;
	public exAtlas(params string[] names) {
		this.names = names;
	}
	public int GetIndexByName(string name) {
		return Array.IndexOf(names, name);
	}
}

public class exSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector2 scale = Vector2.one;
	public exAtlas atlas;
	public int index;
	public void SetSprite(exAtlas atlas, int index, bool offset) {
		this.atlas = atlas;
		this.index = index;
	}
}

public class exSpriteAnimation : MonoBehaviour {
	public string defaultAnimation;
	public string playing;	// null while stopped
	public void Play(string name) {
		playing = name;
	}
	public void PlayDefault() {
		playing = defaultAnimation;
	}
	public void Stop() {
		playing = null;
	}
}

public class exSpriteFont : MonoBehaviour {
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
}
