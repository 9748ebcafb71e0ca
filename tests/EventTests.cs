/*
 * Plays one event from start to end: the player touches the event object and the test steps
 * through its script with Jump, Fire1 and Fire2, checking that the player sleeps while
 * Status.Feventwait holds, how text wraps and pages, which sprites the layers show, and when the
 * event can start again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// An event scene: EventMan runs its script through Message and Picture while the player waits.
public class EventTests : GameTest {
	[Fact]
	public void TouchedEventRunsItsScriptWhileThePlayerWaits() {
		Scenes.Sound();
		PlayerController player = Scenes.Player(new Vector3(800, 400, 0));
		Message message = Scenes.Inactive("message", "message").AddComponent<Message>();
		message.mesobj = new[] { new GameObject("text0"), new GameObject("text1") };
		message.mesframeobj = new[] { new GameObject("frame0"), new GameObject("frame1") };
		foreach (GameObject go in message.mesobj) go.AddComponent<GUIText>();
		foreach (GameObject go in message.mesframeobj) go.AddComponent<Renderer>();
		message.gameObject.active = true;
		Picture picture = Scenes.Inactive("picture", "picture").AddComponent<Picture>();
		picture.layerSrc = Scenes.Prefab<exSprite>("layer", "layer");
		picture.atlas = new[] { new exAtlas("clear", "bg"), new exAtlas("kuppa") };
		picture.gameObject.active = true;
		EventMan ev = Thing("event", "event", 900, 400).AddComponent<EventMan>();
		ev.eventObj = new[] { Host.Prefab("star") };
		ev.eventsrc = new TextAsset("%1\n# note\n@label\n*kuppa,2,0.5\n*bg,0\n!0\n「" + new string('あ', 29) + "。い\nfirst\\nsecond\n*hide,2,0.5\n*show,2,0.5\n*clear,0\n*clearall\nlast\n");
		Host.Step();
		GUIText text = message.mesobj[1].GetComponent<GUIText>();
		GameObject[] layers = Tagged("layer");

		Input.SetButton("Jump", true);
		Host.Trigger(player.gameObject, ev.gameObject);
		Assert.True(Status.Feventwait);
		Assert.True(player.rigidbody.IsSleeping());
		Host.Run(0.6f);
		// The 30 characters up to 。 fill the first line; the rest goes on a new line indented by
		// two spaces.
		Assert.Equal("「" + new string('あ', 29) + "。\n  い", text.text);
		Assert.True(text.enabled && message.mesframeobj[1].GetComponent<Renderer>().enabled);
		Assert.Equal("kuppa", SpriteName(layers[2]));
		Assert.True(layers[2].GetComponent<exSprite>().color.a >= 1);
		Assert.Equal("bg", SpriteName(layers[0]));
		Assert.Equal(new Vector3(900, 400, 0), Tagged("Untagged").Single(go => go.name == "star(Clone)").transform.position);
		// Jump held through the event fires no shot.
		Assert.Empty(Tagged("shot"));
		Input.SetButton("Jump", false);
		Host.Run(0.1f);
		Assert.StartsWith("「", text.text);
		// Fire2 hides the text window; a second Fire2 with Jump shows the next page, where the
		// script's \n became a line break.
		Tap("Fire2");
		Host.Step();
		Assert.False(text.enabled);
		Tap("Fire2");
		Tap("Jump");
		Host.Run(0.1f);
		Assert.True(text.enabled);
		Assert.Equal("first\nsecond", text.text);

		// Holding Fire1 runs the rest of the script within 0.5 s: the text is emptied and every
		// layer is back to clear.
		Input.SetButton("Fire1", true);
		Host.Run(0.5f);
		Assert.False(Status.Feventwait);
		Assert.Equal("", text.text);
		Assert.False(text.enabled);
		Assert.All(layers, layer => Assert.Equal("clear", SpriteName(layer)));
		Host.Step();
		Assert.False(player.rigidbody.IsSleeping());
		// Touching again does nothing until an Exit trigger; only then does the next touch start
		// the event over.
		Host.Trigger(player.gameObject, ev.gameObject);
		Assert.False(Status.Feventwait);
		Host.Trigger(player.gameObject, ev.gameObject, "Exit");
		Host.Trigger(player.gameObject, ev.gameObject);
		Assert.True(Status.Feventwait);
	}
}
