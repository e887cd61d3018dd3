/*
 * Sends analytics for the burger game through AnalyticsProxy: a score bucket for each level, and
 * the on/off state of music and sound. LogScoresEvent names the event after the level and turns
 * the raw score into a bucket label using the ranges table.
 */
using System.Collections.Generic;

namespace Lanvano.BurgerMaker
{
	public class BurgerAnalytics : SingletonMonoBehaviour<BurgerAnalytics>
	{
		private const string outsideRange = "601+";

		/// <summary>
		/// Buckets are 20 points wide up to 200, then 40 points wide up to 600. They are checked in
		/// order.
		/// </summary>
		private Range[] ranges = new Range[]
		{
			new Range(0, 20),
			new Range(21, 40),
			new Range(41, 60),
			new Range(61, 80),
			new Range(81, 100),
			new Range(101, 120),
			new Range(121, 140),
			new Range(141, 160),
			new Range(161, 180),
			new Range(181, 200),
			new Range(201, 240),
			new Range(241, 280),
			new Range(281, 320),
			new Range(321, 360),
			new Range(361, 400),
			new Range(401, 440),
			new Range(441, 480),
			new Range(481, 520),
			new Range(521, 560),
			new Range(561, 600)
		};

		public AnalyticsEvent eMusic = new AnalyticsEvent("Music"); 
		public AnalyticsEvent eSound = new AnalyticsEvent("Sound");

		public AnalyticsEvent eLevelCompleted = new AnalyticsEvent("Level Completed", false);
		public AnalyticsEvent eLevelFailed = new AnalyticsEvent("Level Failed", false);
		public AnalyticsEvent eGameOver = new AnalyticsEvent("Game Over", false);

		public AnalyticsEvent eTotalBurgers = new AnalyticsEvent("Total Burgers", false);

		public void LogScoresEvent(int level, int scores)
		{
			string eventName = "Scores Level " + level.ToString();
			string parValue = GetPointsRangeParam(scores);

			AnalyticsProxy.LogEvent(eventName, new Dictionary<string, object>
			{
				{ "Scores", parValue }
			});
		}

		
		public void LogMusicAndSoundEvent(bool musicOn, bool soundOn)
		{
			// Each call adds a State parameter to the shared eMusic and eSound objects before
			// sending them.
			eMusic.AddParameter("State", musicOn? "On" : "Off");
			eSound.AddParameter("State", soundOn? "On" : "Off");

			AnalyticsProxy.LogEvent(eMusic);
			AnalyticsProxy.LogEvent(eSound);
		}
		
		/// <summary>
		/// Returns the label of the first range whose FallsWithin accepts the value. A score that
		/// no range accepts, such as 750, gets the "601+" label.
		/// </summary>
		private string GetPointsRangeParam(int points)
		{
			for(int i = 0; i < ranges.Length; i++)
			{
				if(ranges[i].FallsWithin(points))
					return ranges[i].ToString();
			}
			
			return outsideRange;
		}

	}
}
