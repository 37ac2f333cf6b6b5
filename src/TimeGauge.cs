/*
 * Counts down a remaining time and shows it as a gauge and a percentage. OnEnable refills it.
 * Update drains it by speed per second unless stop is set, clamps it to 0..maxTime, and eases the
 * gauge's x scale toward the matching fraction. AddTime raises the time and shows a fading "+n"
 * label.
 */
using UnityEngine;

public class TimeGauge : MonoBehaviour
{
		[HideInInspector]
		public float restTime;
		public bool stop;
		public GameObject timeLogoPrefab;
		public GameObject timeGaugePrefab;
		Vector3 timeGaugeDefScl;
		public GameObject bgPrefab;
		public UILabel addTimeLabel;
		public UILabel restTimeLabel;
		public float maxTime = 100;
		public float speed = 0.01f;
		public float labelFadeSpeed = 0.5f;
		float addTimeLabelAlpha;
		float addTime;
		Vector3 gaugeScl;
		void Awake()
		{
				timeGaugeDefScl = timeGaugePrefab.transform.localScale;
		}
		void OnEnable()
		{
				restTime = maxTime;
		}
		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
				if (!stop) {
						restTime = restTime - speed * Time.smoothDeltaTime;     
				}

				if (restTime < 0) {
						restTime = 0;
				}
				if (restTime > maxTime) {
						restTime = maxTime;
				}
				if (addTimeLabelAlpha > 0.0f) {
						addTimeLabelAlpha -= labelFadeSpeed * Time.deltaTime;
						addTimeLabel.color = new Color(1, 1, 1, addTimeLabelAlpha);
				} else {
						addTimeLabelAlpha = 0.0f;  
						addTimeLabel.text = string.Empty;           
						addTime = 0;
				}
				gaugeScl = timeGaugePrefab.transform.localScale;           
				// With a starting x scale of 1 and 50 of 100 left, the target is about 0.5.
				float newScl = timeGaugeDefScl.x * (restTime + 0.01f) / maxTime;
				// Each pass closes 10% of the gap, once per sixtieth of a second of frame time, so
				// the easing pace barely depends on frame rate.
				for (int i=0; i<Time.smoothDeltaTime*60; i++) {
						gaugeScl.x = gaugeScl.x + (newScl - gaugeScl.x) * 0.1f;
				}
				timeGaugePrefab.transform.localScale = gaugeScl;
				// Truncates, so 99.9% shows as 99%.
				restTimeLabel.text = string.Empty + (int)(100 * restTime / maxTime) + "%";
		}

		public void AddTime(float time)
		{
				// Amounts below 1 are ignored, and any excess over maxTime is clipped on the next
				// Update.
				if (time >= 1) {
						addTime = time;
						restTime += time;
			if(addTimeLabel!=null)
			{
							addTimeLabel.text = "+" + ((int)addTime).ToString();
							addTimeLabel.color = new Color(1, 1, 1, addTimeLabelAlpha);
			}
						addTimeLabelAlpha = 1.0f;
				}
		}
}
