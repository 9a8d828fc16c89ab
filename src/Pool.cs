using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// A prefab and its instances. An active instance is in use; a released one waits, hidden, for reuse.
/// </summary>
public class Pool : MonoBehaviour {

	public GameObject prefab;
	// Marks an effect built from ParticleEmitters, which must be emitted by hand.
	public bool isLegacyParticles;
	public List<GameObject> elements = new List<GameObject>();

	Dictionary<GameObject, float> releaseTimes = new Dictionary<GameObject, float>();

	void Update () {
		foreach (var timed in new List<KeyValuePair<GameObject, float>>(releaseTimes))
			if (timed.Value <= Time.time) ReleaseElement(timed.Key);
	}

	public GameObject GetElement () {
		var element = elements.Find(e => !e.activeSelf);
		if (element == null) {
			element = Instantiate(prefab);
			elements.Add(element);
		}
		element.SetActive(true);
		return element;
	}

	/// <summary>The element goes back to the pool by itself after that many seconds.</summary>
	public GameObject GetElement (float seconds) {
		var element = GetElement();
		releaseTimes[element] = Time.time + seconds;
		return element;
	}

	/// <summary>now false leaves the element out for that many more seconds.</summary>
	public void ReleaseElement (GameObject element, bool now = true, int seconds = -1) {
		if (now || seconds < 0) {
			releaseTimes.Remove(element);
			element.SetActive(false);
		}
		else releaseTimes[element] = Time.time + seconds;
	}

	public bool Contains (GameObject element) {
		return elements.Contains(element);
	}

	public void ReleaseAll () {
		foreach (var element in elements) {
			HOTween.Kill(element.transform);
			ReleaseElement(element);
		}
	}
}
