using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Screen cover kept across scenes. FadeIn, LoadLevel and FadeOut each queue a step; the steps run
/// one after another on unscaled time, so a time scale of 0 does not stall them.
/// </summary>
public class Fader : MonoBehaviour
{
	#region Singleton
	private static Fader instance;

	/// <summary>
	/// Made on first use.
	/// </summary>
	public static Fader Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject cover = new GameObject("Fader");
				DontDestroyOnLoad(cover);
				instance = cover.AddComponent<Fader>();
			}
			return instance;
		}
	}
	#endregion

	#region Variables
	private readonly Queue<IEnumerator> Steps = new Queue<IEnumerator>();
	private bool Running;

	/// <summary>
	/// Opacity of the cover: 0 clear, 1 covered.
	/// </summary>
	private float Alpha;
	#endregion

	#region Functions
	public Fader FadeIn(float duration)
	{
		return QueueStep(Fade(1f, duration));
	}

	public Fader FadeOut(float duration)
	{
		return QueueStep(Fade(0f, duration));
	}

	public Fader LoadLevel(string sceneName)
	{
		return QueueStep(Load(sceneName));
	}

	private Fader QueueStep(IEnumerator step)
	{
		Steps.Enqueue(step);
		if (!Running)
		{
			Running = true;
			StartCoroutine(RunSteps());
		}
		return this;
	}

	private IEnumerator RunSteps()
	{
		while (Steps.Count > 0)
		{
			IEnumerator step = Steps.Dequeue();
			while (step.MoveNext())
			{
				yield return step.Current;
			}
		}
		Running = false;
	}

	private IEnumerator Fade(float target, float duration)
	{
		float start = Alpha;
		float elapsed = 0f;
		while (elapsed < duration)
		{
			elapsed += Time.unscaledDeltaTime;
			Alpha = Mathf.Lerp(start, target, elapsed / duration);
			yield return null;
		}
		Alpha = target;
	}

	private IEnumerator Load(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
		yield return null;
	}
	#endregion
}
