// Stand-in for the tween library's DOTweenAnimation: a tween with a duration that DOPlay runs forward
// and DORewind puts back at its start; progress tells how far it has run (0 to 1).
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public float duration = 1;
		public float progress;
		bool playing;

		public void DOPlay() => playing = true;

		public void DORewind()
		{
			playing = false;
			progress = 0;
		}

		void Update()
		{
			if (playing) progress = System.Math.Min(1, progress + Time.deltaTime / duration);
		}
	}
}
