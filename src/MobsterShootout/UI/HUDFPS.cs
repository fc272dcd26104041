/*
 * Shows a frame rate averaged over each interval, colored and scaled by speed. Frames are counted
 * against real time, clamped per frame, while the interval runs on scaled time. Awake deactivates
 * and destroys its own GameObject right after the singleton setup.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
	public class HUDFPS : SingletonMonoBehaviour< HUDFPS >
	{
		public GluiText gluiText;
		public float updateInterval = 0.5F;
		public float maxDeltaTime = 1.0F;

		/// <summary>
		/// Start replaces this with updateInterval.
		/// </summary>
		private float timeleft = 0.1f;    // Left time for current interval
		private float accum = 0.0f;    // Time accumulated over the interval
		private int frames = 0;    // Frames drawn over the interval

		private float realtimeSinceStartup_last = 0;

		protected override void Awake()
		{
			base.Awake();
			
			this.gameObject.SetActive(false);
			GameObject.Destroy(this.gameObject);
		}

		private void Start()
		{
			this.timeleft = this.updateInterval;
			this.realtimeSinceStartup_last = Time.realtimeSinceStartup;
		}

		private void Update()
		{
			// The interval uses scaled deltaTime, but accum uses unscaled real time clamped to
			// maxDeltaTime, so a 3 s hitch adds only 1 s.
			this.timeleft -= Time.deltaTime;
			
			float deltaTime = Time.realtimeSinceStartup - realtimeSinceStartup_last;
			// Clamp it in case of a hitch.
			if (deltaTime > maxDeltaTime)
				deltaTime = maxDeltaTime;
  
			this.accum += deltaTime;
			++this.frames;
			
			// Interval ended - update GUI text and start new interval
			if (this.timeleft <= 0.0)
			{
				// Example: 30 frames over 0.5 s gives 60; +0.5 then the cast rounds it. An accum
				// of 0 shows 1. Below 15 is red at full size, 15 to 29 is yellow at half size, and
				// the rest is green at 0.35.
				float fps = accum > 0.0 ? (float)frames / accum : 1;
				int intFPS = (int)(fps + .5f);
				string fpsText = intFPS.ToString("");
				
				Color fpsColor = Color.green;
				float scale = .35f;
				if (intFPS < 15)
				{
					fpsColor = Color.red;
					scale = 1f;
				}
				else if (intFPS < 30)
				{
					fpsColor = Color.yellow;
					scale = 0.50f;
				}
				if (this.gluiText != null)
				{
					this.gluiText.Text = fpsText;
					this.gluiText.Color = fpsColor;
					this.gluiText.GlyphScale = scale;
				}
				this.timeleft = this.updateInterval;
				this.accum = 0.0f;
				this.frames = 0;
			}
			
			// Stamped after the work, so the next delta covers the whole frame.
			realtimeSinceStartup_last = Time.realtimeSinceStartup;
		}

	}
}
