// The host's part, as Unity would play it: builds a scene with every SolvoTix component, fills the serialized
// fields before activating the objects, wires the buttons, plays frames and prints what the components show.
using System;
using System.Linq;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

// Creates the object already inactive, so components added to it get no Awake or OnEnable until
// SetActive(true). This gives Host.Add time to fill their serialized fields first.
GameObject Inactive(string pName)
{
	var gameObject = new GameObject(pName);
	gameObject.SetActive(false);
	return gameObject;
}

// The button and the scale animation go onto the same object before CHourBonusButton is added. Its
// fields name the button, the text to write into, a translation id and a 3-second countdown.
var bonusObject = Inactive("HourBonusButton");
var bonusButton = bonusObject.AddComponent<Button>();
var bonusText = new GameObject("HourBonusText").AddComponent<Text>();
bonusObject.AddComponent<CScaleAnimationComponent>();
var bonus = Host.Add<CHourBonusButton>(bonusObject, ("thisButton", bonusButton), ("timeText", bonusText),
	("finalTextId", "hourBonusReady"), ("countdownSeconds", 3));
// A click on the button resets the bonus, but only while the button is interactable, since
// Button.Click checks that first.
bonusButton.onClick.AddListener(bonus.ResetClickAction);
// Activating the object sends Awake and OnEnable, and its fields are already set by then.
bonusObject.SetActive(true);

var counterObject = Inactive("RealTimeCounter");
var counter = Host.Add<CRealTimeCounter>(counterObject, ("key", "exampleCounter"), ("timeToCountdown", 60));
counterObject.SetActive(true);

var switchObject = Inactive("QualitySwitch");
var previous = new GameObject("Previous").AddComponent<Button>();
var next = new GameObject("Next").AddComponent<Button>();
var qualityText = new GameObject("QualityText").AddComponent<Text>();
// The keys array is a string[], which also matches object[] in Host.Fill, so it is copied into an
// array of the field's element type.
Host.Add<CQualitySwitchButton>(switchObject, ("previousButton", previous), ("nextButton", next),
	("currentComponentText", qualityText), ("componentTextKeys", new[] { "qualityLow", "qualityMedium", "qualityHigh" }));
switchObject.SetActive(true);

var system = new GameObject("ParticleSystem").AddComponent<ParticleSystem>();
var source = new GameObject("Coin").AddComponent<Image>();
var from = new GameObject("From").transform;
var to = new GameObject("To").transform;
to.position = new Vector3(400, 300, 0);
var holder = new GameObject("Holder");
// Builds the non-public nested class ParticleType of CUIEffects by name. If its tweenEffect field
// is an enum, Fill parses the string into that enum.
var coin = Host.New(typeof(CUIEffects), "ParticleType", ("sourceImageToPool", source), ("localPoolSize", 3),
	("fromPosition", from), ("toPosition", to), ("particlesHolder", holder), ("tweenEffect", "tweenExplosionThanStraight"),
	("tweenTime", 2f), ("delayTweenParticleType", 0.5f));
var effectsObject = Inactive("UIEffects");
// new[] { coin } is an object[] because coin is typed object; Fill copies it into an array of the
// particleTypes field's element type.
var effects = Host.Add<CUIEffects>(effectsObject, ("playParticleSystem", true), ("particleSystemEffect", system),
	("delayParticleSystem", 0.5f), ("playTweenParticles", true), ("particleTypes", new[] { coin }));
effectsObject.SetActive(true);

var numberText = new GameObject("Number").AddComponent<Text>();
var panel = new GameObject("Panel").AddComponent<RectTransform>();
var typedText = new GameObject("Typed").AddComponent<Text>();
CMenuEffect.AnimateNumberInText(numberText, "Score: ", " pts", 0, 1234567, 5);
CMenuEffect.AnimateSizeDelta(panel, new Vector2(0, 0), new Vector2(300, 200), 4, () => Console.WriteLine("size reached"));
// AnimateText is a coroutine and needs a MonoBehaviour to run it, so effects owns it. Deactivating
// effectsObject would drop it along with that object's other coroutines.
effects.StartCoroutine(CMenuEffect.AnimateText(typedText, "Hello from SolvoTix", 6));

// Each pass plays one second of real frames, then acts on the state reached so far, and then
// prints it. The quality level starts at 0, so the click in second 5 raises it to 1 and the click
// in second 6 lowers it back to 0.
for (var second = 1; second <= 12; second++)
{
	Host.Play(1);
	switch (second)
	{
		case 1: case 8: effects.CallParticleEffect(); break;
		case 4: bonusButton.Click(); break;
		case 5: next.Click(); break;
		case 6: previous.Click(); break;
		// Components that listen to OnLanguageChanged rewrite their texts at once, as the quality
		// test shows.
		case 7: CTranslation.Instance.SetLanguage("cs"); break;
	}
	// This also finds images on inactive objects, so the '*' marks only the particles that are
	// shown.
	var particles = UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.transform.parent == holder.transform).ToArray();
	Console.WriteLine($"{second,2}s bonus '{bonusText.text}' interactable {bonusButton.interactable} | counter "
		+ $"{counter.GetTimeRemaining().TotalSeconds:0} s | quality '{qualityText.text}' level {QualitySettings.GetQualityLevel()}"
		+ $" | particles {string.Join(" ", particles.Select(p => p.transform.position + (p.gameObject.activeSelf ? "*" : "")))}"
		+ $" simulated {system.simulatedTime} shown {system.gameObject.activeSelf}"
		+ $" | '{numberText.text}' size {panel.sizeDelta} '{typedText.text}'");
}
// Quit sends OnApplicationQuit, destroys every object and saves PlayerPrefs. Stored values, such
// as the counter's key, remain in PlayerPrefs.txt for the next run.
Application.Quit();
